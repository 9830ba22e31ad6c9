/*
 * Builds SpriteStructure objects for the two sprite kinds. Single images share one private builder
 * that fills the image fields, assigns the painter and loads the texture; the public variants then
 * add stretching or scaling on top. Slide shows start empty and are filled in order: sprite sheets
 * are added, frames are defined from sheet cells and return ids, those ids are placed as slides in
 * a named show, and finally the show is played.
 */
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using GuiControls.SpriteStructures;

namespace GameFacade.Facades.SpriteCommons
{
    /// <summary>
    /// Makes sprites: one image (stretched or scaled), or a slide show of frames cut from sprite sheets.
    /// </summary>
    public static class SpriteHelper
    {
        public static SpriteStructure SingleImageFromStretchedTexture(string id, string cmName, string textureId, Rectangle sourceRectangle,
            int left, int top, int width, int height, int zIndex)
        {
            // The texture is already loaded by SingleImage before the stretch target is set; the
            // image is then drawn at width by height rather than at the source rectangle's size.
            var sprite = SingleImage(id, cmName, textureId, sourceRectangle, left, top, zIndex);
            sprite.SingleImage.IsStretch = true;
            sprite.SingleImage.StretchToWidth = width;
            sprite.SingleImage.StretchToHeight = height;
            return sprite;
        }

        public static SpriteStructure FromScaledTexture(string id, string cmName, string textureId, Rectangle sourceRectangle,
            int left, int top, float scale, int zIndex)
        {
            var sprite = SingleImage(id, cmName, textureId, sourceRectangle, left, top, zIndex);
            sprite.SingleImage.Scale = scale;
            return sprite;
        }

        /// <summary>
        /// Assigns the painter before loading the content; every single-image sprite built here
        /// starts visible.
        /// </summary>
        private static SpriteStructure SingleImage(string id, string cmName, string textureId, Rectangle sourceRectangle, int left, int top, int zIndex)
        {
            var sprite = new SpriteStructure
            {
                Id = id,
                ZIndex = zIndex,
                Visible = true,
                SpriteType = ESpriteType.SingleImage
            };
            sprite.SingleImage.CMName = cmName;
            sprite.SingleImage.TextureId = textureId;
            sprite.SingleImage.SourceRectangle = sourceRectangle;
            sprite.SingleImage.Left = left;
            sprite.SingleImage.Top = top;
            sprite.SetPainter();
            sprite.SingleImage.LoadContent();
            return sprite;
        }

        /// <summary>
        /// Takes top before left, unlike the single-image builders; the sprite has no sheets,
        /// frames or slides until AddSpriteSheet, DefineFrame and AddSlide are called.
        /// </summary>
        public static SpriteStructure CreateSlideShowSprite(string id, int top, int left, float scale, int zIndex)
        {
            var sprite = new SpriteStructure
            {
                Id = id,
                ZIndex = zIndex,
                Visible = true,
                SpriteType = ESpriteType.SlideShow
            };
            sprite.SlideShow.Top = top;
            sprite.SlideShow.Left = left;
            sprite.SlideShow.Scale = scale;
            return sprite;
        }

        public static void AddSpriteSheet(SpriteStructure sprite, string spriteSheetId, string cmName, string textureId, int textureRows, int textureColumns)
        {
            sprite.SlideShow.AddSpriteSheet(spriteSheetId, cmName, textureId, textureRows, textureColumns);
        }

        /// <summary>
        /// Returns the frame id that AddSlide takes; spriteNo picks a cell of the sheet added
        /// earlier under spriteSheetId.
        /// </summary>
        public static int DefineFrame(SpriteStructure sprite, string spriteSheetId, int spriteNo, int duration)
        {
            return sprite.SlideShow.DefineFrame(spriteSheetId, spriteNo, duration);
        }

        public static void AddSlide(SpriteStructure sprite, string slideShowId, int frameId)
        {
            sprite.SlideShow.AddSlide(slideShowId, frameId);
        }

        public static void PlaySlideShow(SpriteStructure sprite, string slideShowId, string linkedAction, int fullLoops, int extraFrames, int speed, bool hideWhenDone)
        {
            // Visible is forced on after the show starts, so a sprite hidden earlier appears for
            // the new show.
            sprite.SlideShow.PlaySlideShow(slideShowId, linkedAction, fullLoops, extraFrames, speed, hideWhenDone);
            sprite.Visible = true;
        }

        /// <summary>
        /// Same as the overload above, with the linked action given as a LinkedAction object
        /// instead of a script string.
        /// </summary>
        public static void PlaySlideShow(SpriteStructure sprite, string slideShowId, LinkedAction linkedAction, int fullLoops, int extraFrames, int speed, bool hideWhenDone)
        {
            sprite.SlideShow.PlaySlideShow(slideShowId, linkedAction, fullLoops, extraFrames, speed, hideWhenDone);
            sprite.Visible = true;
        }
    }
}
