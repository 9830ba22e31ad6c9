/*
 * A full-screen, mostly opaque black button with OupsContent that turns the cursor layer's clicker
 * on when the mouse is over it and off when it leaves. The cursor layer comes from the constructor
 * or, if that is null, is looked up once from the active screen on first use. The three-argument
 * constructor also sets the click and tooltip sink targets and fixes the control at the top-left
 * corner with a size of 1920x1080.
 */
namespace GameControls.Controls.CommonGui
{
    using GameControls.Content;
    using GuiCommons.Types;
    using GuiCommons.Types.LayerTypes;
    using GuiControls;
    using GuiControls.Controls;
    using GuiCommons.Exceptions;
    using GuiCommons.LinkableAction;
    using GuiCommons.Messaging;
    using GuiCommons.Serialization;


    public class OupsControl : Button
    {
        #region Public Methods and Operators

        /// <summary>
        /// Sets no layout, content or sinks; the cursor layer is resolved lazily when first needed.
        /// </summary>
        public OupsControl()
        {
        }

        public OupsControl(
            string sink_Click,
            string sink_TooltipAvailable,
            ICursorAndTooltipLayer cursorLayer)
        {
            Sink_Click_Trg = sink_Click;
            Sink_TooltipAvailable_Trg = sink_TooltipAvailable;
            _cursorLayer = cursorLayer;


            Name = "Autoadvancer";
            Enabled = true;
            Border = new Sides(0);
            Padding = new Sides(0);
            AnchorType = EAnchorType.LeftTop;
            AnchorX = 0;
            AnchorY = 0;
            LockHeight(1080);
            LockWidth(1920);
            FrameDrawingMethod = EFrameDrawingMethod.UseSideColors;
            FrameColor = SysConfig.Gui.Common.ColorBlack;
            FaceBuiltInColor = SysConfig.Gui.Common.ColorBlack;

            // With a black face and frame, a value of 0.9 covers almost everything beneath.
            Transparency = 0.9f;

            Content = new OupsContent();
            // No tooltip is shown for this control.
            Tooltip = null;
        }

        private ICursorAndTooltipLayer _cursorLayer;

        private ICursorAndTooltipLayer CursorLayer
        {
            get
            {
                // The lookup goes to whichever screen is active at first use, and the result is
                // cached for the life of the control.
                if (_cursorLayer == null)
                {
                    _cursorLayer = ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetCursorAndTooltipLayer();
                }
                return _cursorLayer;
            }
        }
        protected override void FireMouseNotOver()
        {
            CursorLayer.ShowClicker(false);
        }
        protected override void FireMouseOver()
        {
            CursorLayer.ShowClicker(true);
        }
        #endregion
    }
}
