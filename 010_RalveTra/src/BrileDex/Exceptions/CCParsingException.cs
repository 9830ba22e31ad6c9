/*
 * Its own type lets callers catch it apart from other exceptions.
 */
using System;

namespace BrileDex.Exceptions
{
    public class CCParsingException : Exception
    {
        public CCParsingException(string message) : base(message)
        {
        }
    }
}
