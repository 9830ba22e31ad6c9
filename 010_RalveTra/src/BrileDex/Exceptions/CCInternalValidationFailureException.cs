/*
 * An Exception subtype whose parameterless constructor supplies a fixed default message; the other
 * takes the caller's.
 */
using System;

namespace BrileDex.Exceptions
{
    public class CCInternalValidationFailureException : Exception
    {
        public CCInternalValidationFailureException() : base("Internal validation failure!")
        {
        }

        public CCInternalValidationFailureException(string message) : base(message)
        {
        }
    }
}
