/*
 * Turns mouse-down, drag and true mouse-up into drag start, drag and drag stop actions. Each
 * handler first sends its string action, if non-empty, as an external call through the shared
 * Pipeline. It then evaluates the matching LinkedAction, so when both are set both run, the string
 * one first.
 */
using GuiCommons.Messaging;
using System;
using GuiCommons.LinkableAction;

namespace GuiControls.Controls {
    public class DragableButton : Button {
        public string MouseDragAction { get; set; }
        public string MouseDragSart { get; set; }
        public string MouseDragStop { get; set; }

        public LinkedAction MouseDragActionAlt { get; set; }
        public LinkedAction MouseDragSartAlt { get; set; }
        public LinkedAction MouseDragStopAlt { get; set; }

        protected override void FireMouseDrag() {
            string xDragL = MouseDragAction;
            if (!String.IsNullOrEmpty(xDragL)) {
                MakeExternalCallEventArgs xArgs = new MakeExternalCallEventArgs() {ExternalCall = xDragL};
                Pipeline.Instance.FirerMakeExternalCall(this, xArgs);
            }

            // Evaluated whether or not the string action was empty or already sent; a null
            // LinkedAction is left to LinkedAction.Evaluate to handle.
            GuiCommons.LinkableAction.LinkedAction.Evaluate(MouseDragActionAlt);
        }

        protected override void FireTrueMouseUp() {
            string xDragL = MouseDragStop;
            if (!String.IsNullOrEmpty(xDragL)) {
                MakeExternalCallEventArgs xArgs = new MakeExternalCallEventArgs() {ExternalCall = xDragL};
                Pipeline.Instance.FirerMakeExternalCall(this, xArgs);
            }

            GuiCommons.LinkableAction.LinkedAction.Evaluate(MouseDragStopAlt);
        }

        protected override void FireTrueMouseDown() {
            string xDragL = MouseDragSart;
            if (!String.IsNullOrEmpty(xDragL)) {
                MakeExternalCallEventArgs xArgs = new MakeExternalCallEventArgs() {ExternalCall = xDragL};
                Pipeline.Instance.FirerMakeExternalCall(this, xArgs);
            }

            GuiCommons.LinkableAction.LinkedAction.Evaluate(MouseDragSartAlt);
        }
    }
}
