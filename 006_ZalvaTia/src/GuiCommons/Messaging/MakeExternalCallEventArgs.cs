/*
 * Event arguments carrying one string, ExternalCall, which the second constructor sets and the
 * parameterless one leaves null.
 */
namespace GuiCommons.Messaging
{
    using System;

    public class MakeExternalCallEventArgs : EventArgs
    {
        public MakeExternalCallEventArgs()
        {
        }

        public MakeExternalCallEventArgs(string externalCall)
        {
            this.ExternalCall = externalCall;
        }
        public string ExternalCall { get; set; }
    }
}
