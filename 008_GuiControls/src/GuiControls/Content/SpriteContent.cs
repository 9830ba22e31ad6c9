using System;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;
using GuiCommons.Types.GUI;
using GuiControls.Controls;
using GuiControls.SpriteStructures;

namespace GuiControls.Content
{
    /// <summary>
    /// A registered sprite (ScreenData's AllSprites) drawn at the client area's top left moved by OffsetX/Y and scaled by ScaleW/H,
    /// clipped as ConstraintLevel says. It takes no room of its own.
    /// </summary>
    public class SpriteContent : IGuestContent, IConstrainedContent
    {
        public string SpriteId { get; set; }

        public float ScaleW { get; set; } = 1f;

        public float ScaleH { get; set; } = 1f;

        public int OffsetX { get; set; }

        public int OffsetY { get; set; }

        public float Transparency { get; set; }

        public Color TintColor { get; set; } = Color.White;

        /// <summary>
        /// Unconstrained: clipped to the screen; Control: to the client area; Parent, GrandParent: to the host's viewport.
        /// </summary>
        public ESpriteConstraintLevel ConstraintLevel { get; set; } = ESpriteConstraintLevel.Parent;

        public ContainerViewport ContainerViewport { get; set; }

        public ContainerViewport ParentContainerViewport { get; set; }

        public bool IsDisposed { get; private set; }

        public void Init()
        {
        }

        public void MarkAsChanged()
        {
        }

        public Size Measure(Size maxSize)
        {
            return new Size(0, 0);
        }

        /// <summary>
        /// The viewport the sprite is clipped to; all of them slide as the host's does.
        /// </summary>
        private ContainerViewport Clip(Rectangle rectangle)
        {
            var parent = ParentContainerViewport;
            switch (ConstraintLevel)
            {
                case ESpriteConstraintLevel.Unconstrained:
                    return Slid(new Rectangle(0, 0, SimpleControl.SCREEN_WIDTH, SimpleControl.SCREEN_HEIGHT), parent);
                case ESpriteConstraintLevel.Control:
                    return Slid(new Rectangle(rectangle.X + parent.XSlide, rectangle.Y + parent.YSlide, rectangle.Width, rectangle.Height), parent);
                default:
                    return parent;
            }
        }

        private static ContainerViewport Slid(Rectangle viewport, ContainerViewport parent)
        {
            return new ContainerViewport { Viewport = viewport, XSlide = parent.XSlide, YSlide = parent.YSlide };
        }

        /// <summary>
        /// Draws the sprite with this content's place, scale, transparency and tint, then gives the sprite its own back.
        /// </summary>
        public void Draw(Rectangle rectangle, float transparency)
        {
            var sprite = ScreenData.Instance.AllSprites.Sprites[SpriteId];
            int originX = sprite.OriginX, originY = sprite.OriginY;
            var transformation = sprite.Transformation;
            sprite.OriginX = rectangle.X + OffsetX;
            sprite.OriginY = rectangle.Y + OffsetY;
            sprite.Transformation = new SpriteTransformation
            {
                ScaleW = ScaleW,
                ScaleH = ScaleH,
                Rotation = transformation.Rotation,
                Transparency = Math.Max(transparency, Transparency),
                TintColor = TintColor
            };
            sprite.Draw(Clip(rectangle));
            sprite.OriginX = originX;
            sprite.OriginY = originY;
            sprite.Transformation = transformation;
        }

        public SaveBlock Serialize()
        {
            var block = new SaveBlock();
            block.Childs.Add(SpriteId.ToBlock());
            block.Childs.Add(ScaleW.ToBlock());
            block.Childs.Add(ScaleH.ToBlock());
            block.Childs.Add(OffsetX.ToBlock());
            block.Childs.Add(OffsetY.ToBlock());
            block.Childs.Add(Transparency.ToBlock());
            block.Childs.Add(TintColor.ToBlock());
            block.Childs.Add(((int)ConstraintLevel).ToBlock());
            return block;
        }

        public int Deserialize(SaveBlock saveBlock)
        {
            SpriteId = saveBlock.Childs[0].ToStr();
            ScaleW = saveBlock.Childs[1].ToFloat();
            ScaleH = saveBlock.Childs[2].ToFloat();
            OffsetX = saveBlock.Childs[3].ToInt();
            OffsetY = saveBlock.Childs[4].ToInt();
            Transparency = saveBlock.Childs[5].ToFloat();
            TintColor = saveBlock.Childs[6].ToColor();
            ConstraintLevel = (ESpriteConstraintLevel)saveBlock.Childs[7].ToInt();
            return 8;
        }

        public void RestoreReferences()
        {
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
