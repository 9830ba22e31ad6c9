/*
 * Keeps child controls in a dictionary keyed by control Id, draws an optional translucent fill
 * over its own rectangle and passes every draw, input and update pass on to those children.
 * UpdateBeforeInput hands each visible child this control's viewport, updates it, and records the
 * furthest right and bottom child edges as VirtualWidth and VirtualHeight. ProcessInput lets the
 * children handle input before the base class, then marks mouse input handled whenever the pointer
 * is over the rectangle. Serialize appends the children, the virtual size and the fill flag after
 * the base blocks, and Deserialize reads them back at the same offsets.
 */
using Engine3DProxy.Helpers.Drawing;
using GuiCommons;
using GuiCommons.Input;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;
using Rectangle = GuiCommons.Types.Rectangle;
using System.Collections.Generic;
using System.Linq;

namespace GuiControls.Controls
{
    public class ModalBackground : SimpleControl
    {

        /// <summary>
        /// Set by UpdateBeforeInput to the largest right edge among visible children, or 0 when
        /// none is visible.
        /// </summary>
        public int VirtualWidth { get; set; }

        public int VirtualHeight { get; set; }

        public Dictionary<string, IGuiControl> Controls { get; set; }

        public bool DrawBackground { get; set; }

        public ModalBackground()
        {
            // Draw passes this value to the background fill.
            Transparency = 0.75f;
            Controls = new Dictionary<string, IGuiControl>();
        }

        public override SaveBlock Serialize()
        {
            var x = base.Serialize();
            // These four blocks must stay in the order that Deserialize reads them.
            x.Childs.Add(Controls.ToBlock());
            x.Childs.Add(VirtualWidth.ToBlock());
            x.Childs.Add(VirtualHeight.ToBlock());
            x.Childs.Add(DrawBackground.ToBlock());
            return x;
        }

        public override int Deserialize(SaveBlock block)
        {
            var x = base.Deserialize(block);
            // base.Deserialize returns the index of the first block after its own, so the four
            // blocks follow from there.
            Controls = block.Childs[x].ToIBlockSerializableStringsDictionary<IGuiControl>();
            VirtualWidth = block.Childs[x + 1].ToInt();
            VirtualHeight = block.Childs[x + 2].ToInt();
            DrawBackground = block.Childs[x + 3].ToBool();
            // If the base consumed blocks 0 to 4 and returned 5, this reads blocks 5 to 8 and
            // returns 9, so a subclass can carry on from there.
            return x + 3 + 1; //Controls + VirtualWidth + VirtualHeight + DrawBackground
        }

        public override void RestoreReferences()
        {
            base.RestoreReferences();

            if (Controls != null)
            {
                // The loop runs over a copy of the keys, so a change to Controls made during a
                // child's call does not break the enumeration.
                foreach (var key in Controls.Keys.ToArray())
                {
                    var temp = Controls[key]; 
                    temp.RestoreReferences();
                }
            }

        }

        public override void RegisterSinks()
        {
            base.RegisterSinks();

            if (Controls != null)
            {
                foreach (var key in Controls.Keys.ToArray())
                {
                    var temp = Controls[key]; 
                    temp.RegisterSinks();
                }
            }
        }

        public override void UnregisterSinks()
        {
            base.UnregisterSinks();

            if (Controls != null)
            {
                foreach (var key in Controls.Keys.ToArray())
                {
                    var temp = Controls[key];
                    temp.UnregisterSinks();
                }
            }
        }

        /// <summary>
        /// Running one update here sets the children's viewport and the virtual size before the
        /// first draw.
        /// </summary>
        public override void Init()
        {
            UpdateBeforeInput();
        }

        /// <summary>
        /// When offset is true, the client rectangle's left and top are passed to the child's
        /// Offset before the child is stored. Dictionary.Add throws if another child already uses
        /// the same Id.
        /// </summary>
        public void AddControl(IGuiControl control, bool offset = true)
        {
            if (offset)
            {
                control.Offset(_clientRectangle.Left, _clientRectangle.Top);
            }
            Controls.Add(control.Id, control);
        }

        public void ClearControls()
        {
            Controls.Clear();
        }

        public override void Draw()
        {
            if (DrawBackground)
            {
                // The configured colour is drawn at Transparency over Rectangle within
                // ParentViewport.
                Face.DrawBuildInColor(SysConfig.Gui.ModalBackground.BuiltInGuiColor, Transparency, Rectangle, ParentViewport);
            }

            foreach (var control in Controls.Values)
            {
                control.Draw();
            }
        }

        public override void DrawToTexture()
        {
            base.DrawToTexture();
            foreach (var control in Controls.Values)
            {
                control.DrawToTexture();
            }
        }

        public override void UpdateBeforeInput()
        {
            base.UpdateBeforeInput();
            // Two visible children at Left 10 with Width 100 and at Left 50 with Width 20 give a
            // VirtualWidth of 110.
            var virtualWidth = 0;
            var virtualHeight = 0;

            foreach (var c in Controls.Values)
            {
                //Calculate virtual height and width
                if (c.Visible)
                {
                    // Hidden children are skipped here, so they keep their old viewport and get no
                    // update.
                    c.ParentViewport = ParentViewport;
                    c.UpdateBeforeInput();
                    if (virtualWidth < (c.Rectangle.Left + c.Rectangle.Width))
                    {
                        virtualWidth = (c.Rectangle.Left + c.Rectangle.Width);
                    }

                    if (virtualHeight < (c.Rectangle.Top + c.Rectangle.Height))
                    {
                        virtualHeight = (c.Rectangle.Top + c.Rectangle.Height);
                    }
                }
            }
            VirtualWidth = virtualWidth;
            VirtualHeight = virtualHeight;

            base.UpdateBeforeInput();
        }

        public override void ProcessInput()
        {
            if (Visible)
            {
                foreach (var control in Controls.Values)
                {
                    control.ProcessInput();
                }

                // The children receive input before the base class does.
                base.ProcessInput();

                var mousestate = Singleton.Instance.UserInputState.MouseState;
                // The rectangle is shifted by the viewport's slide and origin into screen
                // coordinates. With Left 20, XSlide -5 and Viewport.Left 100, the test area starts
                // at x 115.
                if (new Rectangle(Rectangle.Left + ParentViewport.XSlide + ParentViewport.Viewport.Left, Rectangle.Top + ParentViewport.YSlide + ParentViewport.Viewport.Top, Rectangle.Width, Rectangle.Height).Contains(new Point(mousestate.Position.X, mousestate.Position.Y)))
                {
                    // This is set whenever the pointer is over the background, whether or not a
                    // child used the input.
                    Singleton.Instance.UserInputState.MouseInputHandled = true;
                }
            }
        }

        public override void UpdateAfterInput()
        {
            // The children update before the base class does, which matches the order in
            // ProcessInput.
            foreach (var control in Controls.Values)
            {
                control.UpdateAfterInput();
            }
            base.UpdateAfterInput();
        }
    }
}
