/*
 * Implements a button whose click sends its integer WindoMessage to an attached modal dialog,
 * replacing the base click handling.
 */
using GuiCommons.Messaging;
using GuiCommons.Serialization;
using GuiCommons.Types;

namespace GuiControls.Controls
{
   public class MessageButton: Button
   {
      //--------------------------
      protected IModalDialog _dialog;
      public IModalDialog Dialog
      {
         get { return _dialog; }
         set
         {
            _dialog = value;
            _changed = true;
         }
      }

      public int WindoMessage { get; set; }

      /// <summary>
      /// The getter ignores the base value: the button counts as having an action only when the
      /// message is nonzero.
      /// </summary>
      public override bool HasAction
      {
         get { return WindoMessage != 0; }
         set { base.HasAction = value; }
      }
      //--------------------------

      protected override void DoFireClick(object sender)
      {
         _dialog?.ProcessMessage(WindoMessage);
      }
   }
}
