/*
 * An Exception subtype carrying only the given message, nothing more.
 */
using System;

namespace BrileDex.Exceptions
{
    public class CCEvaluationException : Exception
    {
        public CCEvaluationException(string message) : base(message)
        {
        }
    }
}
