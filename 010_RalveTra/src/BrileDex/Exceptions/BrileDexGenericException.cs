/*
 * An Exception subtype that carries only the given message.
 */
using System;

namespace BrileDex.Exceptions
{
    public class BrileDexGenericException : Exception
    {
        public BrileDexGenericException(string message) : base(message)
        {
        }
    }
}
