/*
 * Adds small 12×12 marker controls at chosen values along a progress bar. Each marker's x position
 * comes from the bar's content, and it starts disabled. Markers are kept in a private list that is
 * serialized after the bar's own data. Every offset, update and draw pass is forwarded to the
 * markers after the bar, and input is forwarded to them before the bar. On each update a marker is
 * enabled only when its AnchorX lies at or left of the x that PBContent gives for GetTotal(),
 * shifted by the client left edge.
 */
using System.Collections.Generic;
using Engine3DProxy.Helpers.Drawing;
using GuiCommons;
using GuiCommons.Input;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;
using Rectangle = GuiCommons.Types.Rectangle;

namespace GuiControls.Controls
{
    public class MilestonedProgressBar : ProgressBar
    {
        /// <summary>
        /// Markers in the order they were added; Deserialize and ClearMilestones replace the whole
        /// list.
        /// </summary>
        private List<Highlightable> _buttons = new List<Highlightable>();

        public override SaveBlock Serialize()
        {
            var x = base.Serialize();
            // Appended after the base children, so Deserialize finds the list at the index
            // returned by base.Deserialize.
            x.Childs.Add(_buttons.ToBlock());
            return x;
        }

        public override int Deserialize(SaveBlock block)
        {
            var x = base.Deserialize(block);
            // base.Deserialize returns the index of the first unread child; returning x + 1 tells
            // a subclass where its own data starts.
            _buttons = block.Childs[x].ToIBlockSerializableList<Highlightable>();
            RegisterSinks();
            return x + 1;
        }

        public void AddMilestone(string name, int value, IGuestContent tooltip)
        {
            // AnchorX comes from GetXForValue against ClientRectangle and is centred vertically on
            // the bar; the marker shares the bar's tooltip sink.
            var lblHighlitable = new Highlightable
            {
                AnchorX = PBContent.GetXForValue(ClientRectangle, value),
                AnchorY = ClientRectangle.Height / 2,
                AnchorType = EAnchorType.Middle,
                Enabled = false,
                Border = new Sides(SysConfig.Gui.Millestone.Border),
                Tooltip = tooltip,
                FrameDrawingMethod = EFrameDrawingMethod.Box,
                Sink_TooltipAvailable_Trg = Sink_TooltipAvailable_Trg
            };
            // Size is locked before Init so that Init and the first update lay the marker out at
            // 12×12.
            lblHighlitable.LockHeight(12);
            lblHighlitable.LockWidth(12);
            lblHighlitable.Init();
            lblHighlitable.UpdateBeforeInput();
            // Shifts the marker by the client rectangle's top-left, the same way containers place
            // their children.
            lblHighlitable.Offset(_clientRectangle.Left, _clientRectangle.Top);
            _buttons.Add(lblHighlitable);
        }

        public void ClearMilestones()
        {
            _buttons = new List<Highlightable>();
        }

        public override void Draw()
        {
            base.Draw();
            foreach (var button in _buttons)
            {
                // The viewport is reassigned every frame so markers always draw in the bar's
                // current viewport.
                button.ParentViewport = ParentViewport;
                button.Draw();
            }
        }

        public override void DrawToTexture()
        {
            base.DrawToTexture();
            foreach (var button in _buttons)
            {
                button.ParentViewport = ParentViewport;
                button.DrawToTexture();
            }
        }

        public override void Offset(int x, int y)
        {
            // Markers are moved by the same amount so they stay aligned with the bar.
            base.Offset(x, y);
            foreach (var button in _buttons)
            {
                button.Offset(x, y);
            }
        }

        public override void UpdateBeforeInput()
        {
            base.UpdateBeforeInput();
            foreach (var button in _buttons)
            {
                button.UpdateBeforeInput();
                // Example: with client left 100 and GetXForValue returning 60, areaLen is 160. A
                // marker at AnchorX 150 is enabled, and one at 170 is disabled.
                var areaLen = PBContent.GetXForValue(ClientRectangle, PBContent.GetTotal());
                areaLen = areaLen + _clientRectangle.Left;
                if (button.AnchorX <= areaLen)
                {
                    button.Enabled = true;
                    // Updated again after Enabled changes, so the new state is applied in this
                    // same frame.
                    button.UpdateBeforeInput();
                }
                else
                {
                    button.Enabled = false;
                    button.UpdateBeforeInput();
                }
            }
        }

        public override void ProcessInput()
        {
            // Markers see input before the bar's own base handling.
            foreach (var button in _buttons)
            {
                button.ProcessInput();
            }
            base.ProcessInput();
        }

        public override void UpdateAfterInput()
        {
            base.UpdateAfterInput();
            foreach (var button in _buttons)
            {
                button.UpdateAfterInput();
            }
        }
    }
}
