using GuiControls.Content;
using System;
using System.Collections.Concurrent;
using GuiCommons.Types;
using GuiCommons.Input;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;

namespace GuiControls.Controls {
    /// <summary>
    /// Standard dialog with header area and scroll area
    /// </summary>
    public class Dialog : Panel {

        private string _contentAreaId;

        public ScrollablePanel ContentArea { get; set; }

        /// <summary>
        /// Gets the dictionary of all guests which are not controls (like scroll bars) along with the guests of the content area
        /// </summary>
        public override ConcurrentDictionary<string, IGuiControl> ApparentGuestContentDictionary => ContentArea.GuestContentDictionary;

        public override Rectangle GuestArea => ContentArea.GuestArea;

        public Dialog() {
        }

        public Dialog(int innerWidth, int innerHeight, string title) {
            InitMe(innerWidth, innerHeight, title);
        }

        /// <summary>
        /// The content area id is written as the last child block, after the base blocks.
        /// Deserialize reads it back at that same index, so the order of the two must stay matched.
        /// </summary>
        public override SaveBlock Serialize() {
            _contentAreaId = ContentArea.Id;
            SaveBlock xResult = base.Serialize();
            xResult.Childs.Add(_contentAreaId.ToBlock());
            return xResult;
        }

        /// <summary>
        /// Returns the number of blocks consumed, so a subclass can go on reading at the next
        /// index.
        /// </summary>
        public override int Deserialize(SaveBlock block) {
            int xRead = base.Deserialize(block);
            _contentAreaId = block.Childs[xRead].ToStr();

            return xRead + 1;
        }

        /// <summary>
        /// After Deserialize, ContentArea exists only as an id. It is resolved here from this
        /// dialog's own guest dictionary, so the content area must have been saved as a guest of
        /// the dialog.
        /// </summary>
        public override void RestoreReferences() {
            base.RestoreReferences();
            ContentArea = (ScrollablePanel)GuestContentDictionary[_contentAreaId];
        }

        /// <summary>
        /// The dialog is first locked to the inner size and initialised so ClientRectangle exists
        /// for the content anchor. It is then resized to the outer size and initialised again.
        /// </summary>
        protected virtual void InitMe(int innerWidth, int innerHeight, string title) {
            int xBorder = SysConfig.Gui.ClassicWindow.Border;
            // A null or empty title only affects the control names; the title text itself gets the
            // raw title.
            string xCrtTitle = (String.IsNullOrEmpty(title) ? "no name" : title);
            this.Name = "dialog window - " + xCrtTitle;
            this.LockHeight(innerHeight);
            this.LockWidth(innerWidth);

            this.Border = new Sides(xBorder);
            this.Padding = new Sides(0);

            this.FrameDrawingMethod = EFrameDrawingMethod.Rectangle;
            this.FaceDrawingMethod = EFaceDrawingMethod.ScaleHeight; // dialogul e mare si merge intins la maxim.
            this.FaceTrueColor = SysConfig.Gui.ClassicWindow.TrueColor;
            this.FaceTintColor = SysConfig.Gui.ClassicWindow.FaceTint;
            this.BorderTintColor = SysConfig.Gui.ClassicWindow.BorderTint;

            base.Init(); // ierarhie

            UpdateBeforeInput(); // il folosim ca sanity check, mare pacat ca e inutil, si am pierdut mult timp

            SimpleControl xTitle = new SimpleControl() {
                    Name = "dialog window title - " + xCrtTitle, AnchorType = EAnchorType.TopLeft, AnchorX = 0, AnchorY = 0, Enabled = false, Border = new Sides(xBorder), Padding = new Sides(0), FrameDrawingMethod = EFrameDrawingMethod.Rectangle, FaceDrawingMethod = EFaceDrawingMethod.WhiteFill
            };

            // The title height is left free so it follows the text content; its height is read
            // below for the layout.
            xTitle.UnlockHeight(0, Int32.MaxValue);
            xTitle.Name = "Title as Simple Control";
            xTitle.LockWidth(innerWidth);

            TextContent xContent = new TextContent() {Font = SysConfig.Gui.DialogTitle.Font, Text = title, TextColor = SysConfig.Gui.DialogTitle.TextColor, Margins = new Sides(SysConfig.Gui.ClassicWindow.Margins), VAlign = EVerticalAlignment.Center, HAlign = EHorizontalAlignment.Center};
            xContent.Init(); // nu e necesar, ca e continut in controlul padre
            xTitle.Content = xContent;

            xTitle.Init();
            xTitle.UpdateBeforeInput(); // sanity check

            // Horizontal centre is the border plus half the client width; the top sits just under
            // the title.
            ContentArea = new ScrollablePanel() {
                    Name = "dialog window content area - " + xCrtTitle, AnchorType = EAnchorType.TopCenter, AnchorX = xBorder + (ClientRectangle.Width / 2), AnchorY = xTitle.Height,
                    Border = new Sides(0)
            };

            ContentArea.LockHeight(innerHeight);
            ContentArea.LockWidth(innerWidth);
            ContentArea.Init();
            ContentArea.UpdateBeforeInput(); // sanity check

            // Example: inner 400x300, border 4, title height 30 gives an outer size of 408x338.
            int xWidth = innerWidth + (2 * xBorder);
            int xHeight = innerHeight + xTitle.Height + (2 * xBorder);
            // Centres the dialog on a 1920x1080 area: (1920-408)/2 = 756, (1080-338)/2 = 371. A
            // dialog larger than that gets a negative anchor.
            this.Anchor((1920 - xWidth) / 2, (1080 - xHeight) / 2, EAnchorType.TopLeft);
            this.LockHeight(xHeight);
            this.LockWidth(xWidth);

            Init(); // pentru ca s-a modificat ancore client, pp si dimensiuni

            // dimensiunile si initiaile de ex sunt OK, dar continutul nu mai e componit corect, pentru ca nu s-a recalculat
            xTitle.Offset(_clientRectangle.Left, _clientRectangle.Top);
            GuestContentDictionary.TryAdd(xTitle.Id, xTitle);

            ContentArea.Offset(_clientRectangle.Left, _clientRectangle.Top);
            GuestContentDictionary.TryAdd(ContentArea.Id, ContentArea);
        }

        // copy ad hoc -  metode toate apelate de implementarea prezentata de GuiControle principal

        public override void Init() {
            // ContentArea must be set first: the parameterless constructor leaves it null until
            // RestoreReferences runs.
            base.Init();
            ContentArea.Init();
        }

        /// <summary>
        /// Adds a gues to the dialog content area
        /// </summary>
        /// <param name="control">The gues control</param>
        public override void AddGuestControl(IGuiControl control) {
            // Guests go to the content area's dictionary; only the title and the content area live
            // in the dialog's own.
            ContentArea.AddGuestControl(control);
        }

        /// <summary>
        /// Removes a gues from the dialog content area
        /// </summary>
        /// <param name="control">The gues control</param>
        public override void RemoveGuestControl(IGuiControl control) {
            ContentArea.RemoveGuestControl(control);
        }

        /// <summary>
        /// Clears all guest controls from the content area
        /// </summary>
        public override void ClearGuestControls() {
            ContentArea.ClearGuestControls();
        }

        /// <summary>
        /// Gets a guest control from the content area by its name
        /// </summary>
        /// <param name="guestName">The name of the requested guest</param>
        /// <returns>The requested guest, or null of no guest with that name exists</returns>
        public override IGuiControl GetGuestByName(string guestName) {
            return ContentArea.GetGuestByName(guestName);
        }

        /// <summary>
        /// Gets a guest control from the content area by its unique identifier
        /// </summary>
        /// <param name="guestId">The unique identifier of the requested guest</param>
        /// <returns>The requested guest, or null of no guest with that identifier exists</returns>
        public override IGuiControl GetGuestById(string guestId) {
            return ContentArea.GetGuestById(guestId);
        }

        /// <summary>
        /// Finds a control with a unique identifier
        /// </summary>
        /// <param name="id">The unique identifier</param>
        /// <returns>The requested control, or null of none was found</returns>
        public override IGuiControl FindById(string id) {
            return ContentArea.FindById(id);
        }
    }
}
