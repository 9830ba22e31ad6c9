/*
 * Modal dialog with two empty panels, a content area on top and a buttons area below, which
 * callers fill through Add2Content and Add2Buttons. CreateMe computes the layout, creates both
 * panels, records their ids, and wraps them in a Dialog. The form keeps and serializes only the
 * panel ids. The add and remove methods find the panels again through Dialog.GetGuestById.
 * Deserialize reads the two ids in the same order Serialize writes them.
 */
using System;
using GameControls.UFactory.Content;
using GameControls.UFactory.LItem;
using GuiCommons;
using GuiCommons.LinkableAction;
using GuiCommons.Messaging;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;
using GuiCommons.Types.LayerTypes;
using GuiControls.Controls;
using GuiControls;
using Math = System.Math;

namespace GameControls.Modules2.Msgbox
{
    public class GenericForm : ModalDialog
    {
        /// <summary>
        /// Id of the content panel, used to look the panel up inside the Dialog instead of holding
        /// a reference to it.
        /// </summary>
        protected string _panelContent_Id;
        
        protected string _panelButtons_Id;

        /// <summary>
        /// Appends the two ids after the base blocks. This order must match the reads in
        /// Deserialize.
        /// </summary>
        public override SaveBlock Serialize()
        {
            SaveBlock result = base.Serialize();

            result.Childs.Add(_panelContent_Id.ToBlock());
            result.Childs.Add(_panelButtons_Id.ToBlock());

            return result;
        }

        /// <summary>
        /// The base call returns the index of the first child it did not read. Two ids are read
        /// from that index, and the index after them is returned so a subclass can continue
        /// reading.
        /// </summary>
        public override int Deserialize(SaveBlock block)
        {
            int result = base.Deserialize(block);

            _panelContent_Id = block.Childs[result].ToStr();
            _panelButtons_Id = block.Childs[result + 1].ToStr();

            return result + 2;
        }

        public GenericForm()
        {

        }

        public GenericForm(
            bool invokedByDeserializer,
            string title,
            int width,
            int height,
            int buttonsAreaHeight)
            : this()
        {
            CreateMe(width, height, title, buttonsAreaHeight);
        }



        /// <summary>
        /// Worked example with margin 10, a 600 by 400 dialog and a buttons area of 50: the inner
        /// width is 580, the content height is 400 - 30 - 50 = 320, and the buttons panel starts at
        /// y 340.
        /// </summary>
        private void CreateMe(int dialogWidth, int dialogHeight, string title, int buttonsAreaHeight)
        {
            int buttonsHeight = buttonsAreaHeight;
            int margin = SysConfig.Gui.Common.ControlSpacing;

            int dialogInnerWidth = dialogWidth - (2 * margin);
            int contentHeight = dialogHeight - (3 * margin) - buttonsHeight;
            int scrollablePanelHeight;

            Panel panelContent = new Panel()
            {
                AnchorX = margin,
                AnchorY = margin,
                FaceDrawingMethod = EFaceDrawingMethod.TRANSPARENT,
                FaceBuiltInColor = "texturered"
            };
            panelContent.LockWidth(dialogInnerWidth);
            panelContent.LockHeight(contentHeight);
            panelContent.Init();
            this._panelContent_Id = panelContent.Id;

            Panel panelButtons = new Panel()
            {
                AnchorX = margin,
                AnchorY = contentHeight + (2 * margin),
                FaceDrawingMethod = EFaceDrawingMethod.TRANSPARENT,
                FaceBuiltInColor = "colorred"
            };
            panelButtons.LockWidth(dialogInnerWidth);
            panelButtons.LockHeight(buttonsAreaHeight); 
            panelButtons.Init();
            this._panelButtons_Id = panelButtons.Id;

            // contentHeight is never trimmed here, so this value works out to the requested
            // dialogHeight. In the example it is 320 + 30 + 50 = 400.
            scrollablePanelHeight = contentHeight + (3 * margin) + buttonsHeight;

            panelContent.LockHeight(contentHeight);
            panelContent.Refresh();

            Dialog dialog = new Dialog(dialogWidth, scrollablePanelHeight, title);
            dialog.Init();
            dialog.AddGuestControl(panelContent);
            panelContent.Refresh();
            dialog.AddGuestControl(panelButtons);
            panelButtons.Refresh();

            Dialog = dialog;
            // The form itself is anchored at the origin with a fixed 1920 by 1080 size, and the
            // Dialog is added inside it as a child.
            this.Anchor(0, 0, EAnchorType.RELATIVE);
            this.LockHeight(1080);
            this.LockWidth(1920);
            this.Init();
            this.UpdateBeforeInput();
            AddControl(Dialog);
            Name = title + " Window";
        }

        /// <summary>
        /// Looks up the buttons panel by id, initializes the control, adds it, then refreshes the
        /// control and the panel. The caller's anchor values set where the control sits, and the
        /// control must also implement IDrawableItem and IGuiControl for the casts to succeed.
        /// </summary>
        public void Add2Buttons(IFrameControl control)
        {
            IPanel panelButtons = (IPanel)Dialog.GetGuestById(_panelButtons_Id);
            ((IDrawableItem)control).Init();
            panelButtons.AddGuestControl((IGuiControl)control);
            control.Refresh();
            ((IFrameControl)panelButtons).Refresh();
        }

        public void Add2Content(IFrameControl control)
        {
            IPanel panelContent = (IPanel)Dialog.GetGuestById(_panelContent_Id);
            ((IDrawableItem)control).Init();
            panelContent.AddGuestControl((IGuiControl)control);
            control.Refresh();
            ((IFrameControl)panelContent).Refresh();
        }

        /// <summary>
        /// Looks up the content panel by id, removes the control from it, then refreshes the
        /// control and the panel.
        /// </summary>
        public void RemFromContent(IFrameControl control)
        {
            IPanel panelContent = (IPanel)Dialog.GetGuestById(_panelContent_Id);
            ((IDrawableItem)control).Init();
            panelContent.RemoveGuestControl((IGuiControl)control);
            control.Refresh();
            ((IFrameControl)panelContent).Refresh();
        }
    }
}
