/*
 * Defines an exception with a fixed message for a legacy method that should not be used.
 */
using System;

namespace GuiCommons.Exceptions
{
    public class ThisLegacyMethodShouldNotBeUsedException : Exception
    {
        public ThisLegacyMethodShouldNotBeUsedException() : base("This legacy method should not be used!")
        {
        }
    }
}
