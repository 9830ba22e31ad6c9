/*
 * Uses the same polygon hit test and hover tint as ScreenTexture, but the tint is the only hover
 * effect. IsMouseOver switches between HoverTintColor and white, UpdateBeforeInput resets the tint
 * to white, and HoverTintColor is saved after the polygon. Content must be a TextureContent.
 */
using GuiCommons.Input;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;
using GuiControls.Content;
using GuiControls.Controls;

namespace GuiControls.ControlsEx
{
    public class ScreenTextureNoGradient : ScreenRegion
    {
        public Color HoverTintColor { get; set; } = Color.Black;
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
        public override void UpdateBeforeInput()
        {
            ((TextureContent)Content).TintColor = Color.White;
            base.UpdateBeforeInput();
        }
        protected override bool IsMouseOver(MouseState mouseState)
        {
            var b = base.IsMouseOver(mouseState);
            ((TextureContent)Content).TintColor = b ? HoverTintColor : Color.White;
            return b;
        }
    }
}
