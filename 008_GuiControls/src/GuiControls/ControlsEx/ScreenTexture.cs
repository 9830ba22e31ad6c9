/*
 * Shows a texture in a polygon region; the texture is tinted with HoverTintColor while the mouse
 * is over it, and its transparency then pulses. IsMouseOver sets the tint each time it is called
 * and resets the pulse when the mouse is away. Draw detects the hover by comparing the tint with
 * HoverTintColor. Content must be a TextureContent, since several methods cast it.
 */
using GuiCommons.Input;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;
using GuiControls.Content;

namespace GuiControls.ControlsEx
{
    public class ScreenTexture : ScreenRegion
    {
        public Color HoverTintColor { get; set; } = Color.Black;
        public float TargetTransparency { get; set; }
        private bool up;
        public override SaveBlock Serialize()
        {
            var block = base.Serialize();
            block.Childs.Add(HoverTintColor.ToBlock());
            return block;
        }
        public override int Deserialize(SaveBlock block)
        {
            int pos = base.Deserialize(block);
            HoverTintColor = block.Childs[pos].ToColor();
            return pos + 1;
        }
        /// <summary>
        /// Resets the tint to white before the base update; IsMouseOver sets it again if the mouse
        /// is over.
        /// </summary>
        public override void UpdateBeforeInput()
        {
            ((TextureContent)Content).TintColor = Color.White;
            base.UpdateBeforeInput();
        }
        protected override bool IsMouseOver(MouseState mouseState)
        {
            var b = base.IsMouseOver(mouseState);
            ((TextureContent)Content).TintColor = b ? HoverTintColor : Color.White;
            // Leaving the region resets the pulse to 0.8, heading downward, so the next hover
            // starts from there.
            if (!b)
            {
                TargetTransparency = 0.8f;
                up = true;
            }
            return b;
        }
        public override void Draw()
        {
            var c = (TextureContent)Content;
            if (c.TintColor.Value == HoverTintColor.Value)
            {
                // Moves 0.0075 per draw, downward while up is true and upward otherwise, reversing
                // at 0.02 and 0.98. Starting from 0.8, it takes about 104 draws to reach the lower
                // bound, and values outside the bounds are not applied.
                TargetTransparency += 0.0075f * (!up ? 1 : -1);
                if (TargetTransparency <= 0.02)
                {
                    up = false;
                }
                if(TargetTransparency >= 0.98)
                {
                    up = true;
                }
                if(TargetTransparency >= 0.02f && TargetTransparency <= 0.98f)
                {
                    c.Transparency = TargetTransparency;
                }
            }
            else
            {
                // Without hover, the texture transparency is set to 0.
                c.Transparency = 0;
            }
            base.Draw();
        }
    }
}
