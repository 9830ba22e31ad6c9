/*
 * Defines an exception thrown to refuse an operation, with a message saying why.
 */
using System;

namespace GuiCommons.Exceptions
{
    public class OperationNotPermitedException : Exception
    {
        public OperationNotPermitedException(string message) : base(message)
        {
        }
    }
}
