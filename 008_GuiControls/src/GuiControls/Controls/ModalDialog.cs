/*
 * A modal background that wraps one Dialog, stored in Controls under the dialog's Id. Only that Id
 * and LayerName are serialized. RestoreReferences looks the dialog up again in the restored
 * Controls. The dialog constructor covers a fixed 1920×1080 area from the top-left.
 */
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;

namespace GuiControls.Controls
{
    public class ModalDialog : ModalBackground, IModalDialog
    {
        public string LayerName { get; set; }

        public Dialog Dialog { get; set; }



        private string _diloagId;


        public override SaveBlock Serialize()
        {
            // Id captured before base.Serialize; Dialog must be set at this point.
            _diloagId = Dialog.Id;
            var x = base.Serialize();
            x.Childs.Add(LayerName.ToBlock());
            x.Childs.Add(_diloagId.ToBlock());
            return x;
        }

        public override int Deserialize(SaveBlock block)
        {
            var x = base.Deserialize(block);
            LayerName = block.Childs[x].ToStr();
            _diloagId = block.Childs[x + 1].ToStr();

            return x + 1 + 1;
        }

        public override void RestoreReferences()
        {
            base.RestoreReferences();
            // Relies on Controls having been restored first; throws KeyNotFoundException if the
            // saved Id is absent.
            Dialog = (Dialog)Controls[_diloagId];
            Dialog.RestoreReferences();

        }



        public ModalDialog()
        {

        }

        public ModalDialog(Dialog dialog)
        {
            Anchor(0, 0, EAnchorType.TopLeft);
            LockHeight(1080);
            LockWidth(1920);
            Name = "modal background";
            Init();
            UpdateBeforeInput();

            Dialog = dialog;
            // offset false keeps the dialog at its own coordinates instead of shifting it by the
            // client origin.
            AddControl(Dialog, false);
        }


        public void NotifyClosing()
        {
            OnNotifyClosing();
        }

        protected virtual void OnNotifyClosing()
        {
            // Closing unregisters sinks; overrides that skip base lose this.
            UnregisterSinks();
        }

        public virtual bool ProcessMessage(int message)
        {
            // By default no message is handled.
            return false;
        }
    }
}
