/*
 * Defines an exception for an unexpected condition, carrying either the default message or one
 * passed in.
 */
using System;

namespace GuiCommons.Exceptions
{
    public class UnexpectedConditionException : Exception
    {
        public UnexpectedConditionException() : base("Unexpected condition!")
        {
        }

        public UnexpectedConditionException(string message) : base(message)
        {
        }
    }
}
