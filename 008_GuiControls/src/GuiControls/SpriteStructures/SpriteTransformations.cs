/*
 * Plain value holders for sprite transformations. SpriteTransformationBase carries offsets, scale,
 * rotation, transparency and tint deltas, and SpriteTransformation adds a base tint colour and a
 * rotation centre.
 */
using GuiCommons.Types;

namespace GuiControls.SpriteStructures
{
    public class SpriteTransformation : SpriteTransformationBase
    {
        public int RotationCenterX { get; set; }
        public int RotationCenterY { get; set; }
        public Color TintColor { get; set; }
        public SpriteTransformation()
        {
            TintColor = Color.White;
        }
    }

    public class SpriteTransformationBase
    {
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        /// <summary>
        /// Scale defaults to 1 so a new instance leaves size unchanged; every other field starts at
        /// 0.
        /// </summary>
        public float ScaleW { get; set; } = 1;
        public float ScaleH { get; set; } = 1;
        public float Rotation { get; set; }
        public float Transparency { get; set; }
        public float TintRed { get; set; }
        public float TintBlue { get; set; }
        public float TintGreen { get; set; }
        public float TintHue { get; set; }
        public float TintSaturation { get; set; }
        public float TintValue { get; set; }
    }
}
