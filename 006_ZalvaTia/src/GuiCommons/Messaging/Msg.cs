/*
 * Wraps an event so that it keeps at most the handler set last. SetHandler drops earlier
 * subscribers before adding the new one, and Fire invokes it if there is one.
 */
namespace GuiCommons.Messaging
{
    using System;

    public class Msg
    {
        public event EventHandler<EventArgs> Cucu;

        public string ReceiverId;

        public void Fire(object sender, EventArgs e)
        {
            this.Cucu?.Invoke(sender, e);
        }

        public void SetHandler(EventHandler<EventArgs> action)
        {
            this.Cucu = null;
            this.Cucu += action;
        }

        public void ClearHandler()
        {
            this.Cucu = null;
        }

        public bool HasHandler()
        {
            return this.Cucu != null;
        }

        public override string ToString()
        {
            // The result reads like "True - GuiCommons.Messaging.Msg" when a handler is set.
            return this.HasHandler() + " - " + base.ToString();
        }
    }
}
