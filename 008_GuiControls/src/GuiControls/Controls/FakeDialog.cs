using System.Collections.Concurrent;
using GuiCommons.Types;
using GuiCommons.Serialization;
using GuiControls.Controls;

namespace GuiControls.Controls {
    /// <summary>
    /// A dialog with no title and no border: the outer size equals the inner size, and the content
    /// area fills it.
    /// </summary>
    public class FakeDialog : Dialog {
        // optional structura dialog nu e tranmisa

        public FakeDialog() {
        }

        /// <summary>
        /// The empty title is passed on but never read, since InitMe is overridden.
        /// </summary>
        public FakeDialog(int innerWidth, int innerHeight)
            : base(innerWidth, innerHeight, string.Empty) {
        }

        protected override void InitMe(int innerWidth, int innerHeight, string title) {
            Name = "fake dialog window";
            LockHeight(innerHeight);
            LockWidth(innerWidth);

            Border = new Sides(0);
            Padding = new Sides(0);

            FrameDrawingMethod = EFrameDrawingMethod.Rectangle;
            FaceDrawingMethod = EFaceDrawingMethod.ScaleHeight; // dialogul e mare si merge intins la maxim.
            FaceTrueColor = SysConfig.Gui.Common.TrueColor;
            FaceTintColor = SysConfig.Gui.Common.FaceTint;
            BorderTintColor = SysConfig.Gui.Common.BorderTint;

            // Centres the inner size on 1920x1080. Example: 600 wide gives (1920-600)/2 = 660.
            Anchor((1920 - innerWidth) / 2, (1080 - innerHeight) / 2, EAnchorType.TopLeft);
            LockHeight(innerHeight);
            LockWidth(innerWidth);

            ContentArea = new ScrollablePanel() {
                    Name = "fake dialog window content area", AnchorType = EAnchorType.TopCenter, AnchorX = (innerWidth) / 2, AnchorY = 0,
                    Border = new Sides(0)
            };

            ContentArea.LockHeight(innerHeight); // se opreste pana la prima ierarhie sub ea in container (inclsiv, daca nu e ancorata, trece mai departe) - o vezi locala la ea, dar nu si mai sus 
            ContentArea.LockWidth(innerWidth);
            ContentArea.Init();
            ContentArea.UpdateBeforeInput(); // sanity check

            ContentArea.Offset(_clientRectangle.Left, _clientRectangle.Top);
            GuestContentDictionary.TryAdd(ContentArea.Id, ContentArea);

            // Init and the update run last here, after the content area is added, unlike in
            // Dialog.
            Init();
            UpdateBeforeInput();
        }
    }
}
