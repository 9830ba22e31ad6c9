/*
 * Clips sprites and lines to a container viewport and then hands them to TruePainter. Most entry
 * points follow the same path. They reject an empty target, shift it by the viewport's XSlide and
 * YSlide, and clip target and source against the viewport with AdjustDrawingRectangles. They then
 * reject the result if clipping left it empty, and finally convert GuiCommons colours and
 * rectangles to their XNA types. Clipping shrinks the source in proportion to the target, so the
 * visible part of the texture stays where it would be without clipping. Textures come from the
 * singleton content manager, either by content manager and id or as the pixel texture.
 */
using System;
using System.Linq;
using Engine3DMono;
using Color = Microsoft.Xna.Framework.Color;
using Texture2D = Microsoft.Xna.Framework.Graphics.Texture2D;

namespace Engine3DMono.Helpers.Drawing
{
    public static class General
    {

        public static void DrawSprite(string contentManager,
            string textureId,
            GuiCommons.Types.Rectangle destinationRectangle,
            GuiCommons.Types.Rectangle sourceRectangle,
            GuiCommons.Types.Color tintColor,
            float transparency,
            float rotationRadians,
            int rotationCenterX,
            int rotationCenterY,
            int spriteEffects,
            float layerDepth,
            GuiCommons.Types.ContainerViewport containerViewport)
        {

            // Unlike the other overloads, this one accepts a null viewport: the sprite is then
            // drawn without clipping or sliding, and with no check for an empty target.
            var tc = new Color(tintColor.R, tintColor.G, tintColor.B, tintColor.A);
            var texture = Singleton.Instance.ContentManager.GetTexture(contentManager, textureId);

            if (containerViewport != null)
            {
                if (destinationRectangle.Width <= 0 || destinationRectangle.Height <= 0)
                {
                    return;
                }
                SlideTarget(ref destinationRectangle, containerViewport);
                AdjustDrawingRectangles(ref destinationRectangle, ref sourceRectangle, containerViewport);

                if (destinationRectangle.Width <= 0 || destinationRectangle.Height <= 0)
                {
                    return;
                }

            }


            // spriteEffects is cast straight to the XNA SpriteEffects flags, and in this class
            // only this path passes rotation, rotation centre and layer depth through.
            TruePainter.DrawSprite(texture,
                FromCommonRectangle(destinationRectangle),
                FromCommonRectangle(sourceRectangle),
                tc, transparency,
                rotationRadians,
                rotationCenterX,
                rotationCenterY,
                (Microsoft.Xna.Framework.Graphics.SpriteEffects)spriteEffects, layerDepth);
        }

        /// <summary>
        /// Draws with a white tint, which leaves texture colours unchanged apart from transparency.
        /// </summary>
        internal static void DrawSprite(Texture2D texture,
            float transparency,
            GuiCommons.Types.Rectangle target,
            GuiCommons.Types.Rectangle source,
            GuiCommons.Types.ContainerViewport containerViewport) {
            DrawSprite(texture, transparency, target, source, containerViewport, Color.White);
            
        }

        /// <summary>
        /// Converts the tint to an XNA colour; the call below then resolves to the private overload
        /// because that argument is now an XNA Color.
        /// </summary>
        internal static void DrawSprite(Texture2D texture,
            float transparency,
            GuiCommons.Types.Rectangle target,
            GuiCommons.Types.Rectangle source,
            GuiCommons.Types.ContainerViewport containerViewport,
            GuiCommons.Types.Color tintColor
            )
        {
            var tc = new Color(tintColor.R, tintColor.G, tintColor.B, tintColor.A);
            DrawSprite(texture, transparency, target, source, containerViewport, tc);
        }

        /// <summary>
        /// Shared body of the internal overloads. containerViewport must not be null because
        /// SlideTarget reads its slide values.
        /// </summary>
        private static void DrawSprite(Texture2D texture,
            float transparency,
            GuiCommons.Types.Rectangle target,
            GuiCommons.Types.Rectangle source,
            GuiCommons.Types.ContainerViewport containerViewport,
            Color tintColor)
        {
            // The first check skips zero or negative sizes before any clipping. The second catches
            // targets that clipping emptied, including those fully outside the viewport, which
            // AdjustDrawingRectangles sets to all zeros.
            if (target.Width <= 0 || target.Height <= 0) {
                return;
            }
            SlideTarget(ref target, containerViewport);
            AdjustDrawingRectangles(ref target, ref source, containerViewport);

            if (target.Width <= 0 || target.Height <= 0) {
                return;
            }

            TruePainter.DrawSprite(texture,
                FromCommonRectangle(target),
                FromCommonRectangle(source),
                tintColor, transparency
            );
        }

        public static void DrawSprite(string contentManager,
            string textureId,
            GuiCommons.Types.Color tintColor,
            float transparency,
            GuiCommons.Types.Rectangle target,
            GuiCommons.Types.Rectangle source,
            GuiCommons.Types.ContainerViewport containerViewport)
        {

            if (target.Width <= 0 || target.Height <= 0) { 
                return;
            }
            SlideTarget(ref target, containerViewport);

            AdjustDrawingRectangles(ref target, ref source, containerViewport);

            if (target.Width <= 0 || target.Height <= 0)
            {
                return;
            }

            // The texture is looked up only after the clipped target is known to be visible.
            var texture = Singleton.Instance.ContentManager.GetTexture(contentManager, textureId);
            var tc = new Color(tintColor.R, tintColor.G, tintColor.B, tintColor.A);

            TruePainter.DrawSprite(texture, 
                FromCommonRectangle(target), 
                FromCommonRectangle(source),
                tc, transparency
            );
        }

        /// <summary>
        /// texture2d is cast to Texture2D only after clipping, so a wrong type throws
        /// InvalidCastException only when the sprite is at least partly visible.
        /// </summary>
        public static void DrawSprite(object texture2d,
            GuiCommons.Types.Color tintColor,
            float transparency,
            GuiCommons.Types.Rectangle target,
            GuiCommons.Types.Rectangle source,
            GuiCommons.Types.ContainerViewport containerViewport)
        {

            if (target.Width <= 0 || target.Height <= 0)
            {
                return;
            }
            SlideTarget(ref target, containerViewport);

            AdjustDrawingRectangles(ref target, ref source, containerViewport);

            if (target.Width <= 0 || target.Height <= 0)
            {
                return;
            }

            var texture = (Texture2D)texture2d;
            var tc = new Color(tintColor.R, tintColor.G, tintColor.B, tintColor.A);

            TruePainter.DrawSprite(texture,
                FromCommonRectangle(target),
                FromCommonRectangle(source),
                tc, transparency
            );
        }

        /// <summary>
        /// Draws a line from (X1,Y1) to (X2,Y2), given relative to the viewport. target only
        /// decides whether anything is drawn; the pixels themselves are clipped by the scissor
        /// rectangle set in TruePainter.DrawLine.
        /// </summary>
        public static void DrawLine(int X1,
            int Y1,
            int X2,
            int Y2,
            GuiCommons.Types.Color tintColor,
            float thickness,
            float transparency,
            GuiCommons.Types.Rectangle target,
            GuiCommons.Types.ContainerViewport containerViewport)
        {
            // A fixed 1920x1080 source is passed only so AdjustDrawingRectangles has a rectangle
            // to scale; its clipped value is not used afterwards.
            var source = new GuiCommons.Types.Rectangle(0, 0, 1920, 1080);

            if (target.Width <= 0 || target.Height <= 0)
            {
                return;
            }
            SlideTarget(ref target, containerViewport);

            AdjustDrawingRectangles(ref target, ref source, containerViewport);

            if (target.Width <= 0 || target.Height <= 0) { 
                return;
            }

            // Endpoints are shifted by the slide and the viewport origin. For example, with slide
            // (0,-20) and the viewport at (300,100), the point (10,10) becomes (310,90).
            X1 += containerViewport.XSlide + containerViewport.Viewport.X;
            X2 += containerViewport.XSlide + containerViewport.Viewport.X;
            Y1 += containerViewport.YSlide + containerViewport.Viewport.Y;
            Y2 += containerViewport.YSlide + containerViewport.Viewport.Y;

            var texture = Engine3DMono.Singleton.Instance.ContentManager.GetPixelTexture();
            var tc = new Color(tintColor.R, tintColor.G, tintColor.B, tintColor.A);

            TruePainter.DrawLine(texture, X1, Y1, X2, Y2, tc, thickness, transparency, target, containerViewport);
        }

        /// <summary>
        /// Draws the whole texture into target. The source is built from the texture size, so
        /// clipping can cut it down in proportion.
        /// </summary>
        public static void DrawSpriteFromFullTexture(string contentManager,
            string textureId,
            GuiCommons.Types.Color tintColor,
            float transparency,
            GuiCommons.Types.Rectangle target,
            GuiCommons.Types.ContainerViewport containerViewport)
        {
            if (target.Width <= 0 || target.Height <= 0)
            {
                return;
            }
            SlideTarget(ref target, containerViewport);

            var texture = Engine3DMono.Singleton.Instance.ContentManager.GetTexture(contentManager, textureId);
            var source = new GuiCommons.Types.Rectangle(0, 0, texture.Width, texture.Height);

            AdjustDrawingRectangles(ref target, ref source, containerViewport);

            if (target.Width <= 0 || target.Height <= 0)
            {
                return;
            }

            var tc = new Color(tintColor.R, tintColor.G, tintColor.B, tintColor.A);

            TruePainter.DrawSprite(texture,
                FromCommonRectangle(target),
                FromCommonRectangle(source),
                tc, transparency
            );
        }

        /// <summary>
        /// Draws one cell of a sheet split into tiles.X columns and tiles.Y rows, where tile gives
        /// the zero-based column and row.
        /// </summary>
        public static void DrawSpriteFromTextureTile(string contentManager,
            string textureId,
            GuiCommons.Types.Point tile,
            GuiCommons.Types.Point tiles,
            GuiCommons.Types.Color tintColor,
            float transparency,
            GuiCommons.Types.Rectangle target,
            GuiCommons.Types.ContainerViewport containerViewport)
        {

            if (target.Width <= 0 || target.Height <= 0)
            {
                return;
            }
            SlideTarget(ref target, containerViewport);

            // the sheet
            var texture = Engine3DMono.Singleton.Instance.ContentManager.GetTexture(contentManager, textureId);

            // Integer division: a 256x128 sheet with tiles (4,2) gives 64x64 cells, and tile (1,1)
            // reads source (64,64,64,64). Leftover pixels at the right or bottom are never read,
            // and a zero in tiles throws DivideByZeroException.
            var tileWidth = texture.Width / tiles.X;
            var tileHeight = texture.Height / tiles.Y;

            var sourceX = tileWidth * tile.X;
            var sourceY = tileHeight * tile.Y;

            var source = new GuiCommons.Types.Rectangle(sourceX, sourceY, tileWidth, tileHeight); 

            AdjustDrawingRectangles(ref target, ref source, containerViewport);

            if (target.Width <= 0 || target.Height <= 0)
            {
                return;
            }

            var tc = new Color(tintColor.R, tintColor.G, tintColor.B, tintColor.A);

            TruePainter.DrawSprite(texture,
                FromCommonRectangle(target),
                FromCommonRectangle(source),
                tc, transparency
            );
        }

        /// <summary>
        /// Fills target with the content manager's pixel texture, stretched over the whole target
        /// and tinted.
        /// </summary>
        public static void DrawSpriteFromPixelTexture(
            GuiCommons.Types.Color tintColor,
            float transparency,
            GuiCommons.Types.Rectangle target,
            GuiCommons.Types.ContainerViewport containerViewport)
        {

            if (target.Width <= 0 || target.Height <= 0)
            {
                return;
            }
            SlideTarget(ref target, containerViewport);

            var texture = Engine3DMono.Singleton.Instance.ContentManager.GetPixelTexture();
            var source = new GuiCommons.Types.Rectangle(0, 0, texture.Width, texture.Height);

            AdjustDrawingRectangles(ref target, ref source, containerViewport);

            if (target.Width <= 0 || target.Height <= 0)
            {
                return;
            }

            var tc = new Color(tintColor.R, tintColor.G, tintColor.B, tintColor.A);

            TruePainter.DrawSprite(texture,
                FromCommonRectangle(target),
                FromCommonRectangle(source),
                tc, transparency
            );
        }


        public static Microsoft.Xna.Framework.Rectangle FromCommonRectangle(GuiCommons.Types.Rectangle source) {
            return new Microsoft.Xna.Framework.Rectangle(source.X, source.Y, source.Width, source.Height);
        }

        /// <summary>
        /// Moves target by the viewport's XSlide and YSlide. Callers do this before clipping, so
        /// the visibility test uses the shifted position.
        /// </summary>
        public static void SlideTarget(
            ref GuiCommons.Types.Rectangle target,
            GuiCommons.Types.ContainerViewport containerViewport
            ) {
            target.Offset(containerViewport.XSlide, containerViewport.YSlide);
        }

        /// <summary>
        /// Clips target to containerViewport.Viewport and changes source in the same proportion. A
        /// target fully outside becomes all zeros, so the callers' size check skips the draw; a
        /// fully contained target keeps its values.
        /// </summary>
        public static void AdjustDrawingRectangles(ref GuiCommons.Types.Rectangle target, 
            ref GuiCommons.Types.Rectangle source, 
            GuiCommons.Types.ContainerViewport containerViewport)
        {
            var type = GetIntersectingType(target, containerViewport);
            switch (type)
            {
                case ERectangleIntersectingType.IsOutside:
                    target = new GuiCommons.Types.Rectangle(0, 0, 0, 0);
                    source = new GuiCommons.Types.Rectangle(0, 0, 0, 0);
                    return;
                case ERectangleIntersectingType.IsFullyInside:
                    GetFull(ref target, ref source, containerViewport);
                    break;
                case ERectangleIntersectingType.IsPartlyInside:
                    GetPartials(ref target, ref source, containerViewport);
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Both rectangles come out with the same values they went in with.
        /// </summary>
        private static void GetFull(
            ref GuiCommons.Types.Rectangle target, 
            ref GuiCommons.Types.Rectangle source, 
            GuiCommons.Types.ContainerViewport containerViewport) {

            target = new GuiCommons.Types.Rectangle(target.Left, target.Top, target.Width, target.Height);
        }

        /// <summary>
        /// Intersects target with the viewport, then maps the trimmed edges back into source
        /// coordinates using the per-axis source-to-target scale, truncating to int. Example:
        /// viewport (0,0,100,100), target (-50,0,100,100) and source (0,0,200,200) give left 0,
        /// right 50 and scaleX 2, so target becomes (0,0,50,100) and source becomes
        /// (100,0,100,200).
        /// </summary>
        private static void GetPartials(
            ref GuiCommons.Types.Rectangle target, 
            ref GuiCommons.Types.Rectangle source,
            GuiCommons.Types.ContainerViewport containerViewport) {

            var viewPort = containerViewport.Viewport;

            // Each nested ternary reduces to a max for left and top and a min for right and
            // bottom; the equality branch gives the same value as the other side would.
            var left = target.Left < viewPort.Left ? 
                viewPort.Left : (target.Left == viewPort.Left) ?
                viewPort.Left : target.Left;
            var right = target.Right < viewPort.Right ? target.Right : 
                (target.Right == viewPort.Right) ? 
                target.Right : viewPort.Right;
            var topmin = target.Top < viewPort.Top ? viewPort.Top : 
                (target.Top == viewPort.Top) ? 
                viewPort.Top : target.Top;
            var bottom = target.Bottom < viewPort.Bottom ? target.Bottom : 
                (target.Bottom == viewPort.Bottom) ? 
                target.Bottom : viewPort.Bottom;

            // The scale is computed in float precision. Target width and height are positive here
            // because callers reject empty targets before clipping.
            var scaleX = (double)(1f * source.Width / target.Width);
            var scaleY = (double)(1f * source.Height / target.Height);

            var sourceLeft = (int)((double)source.Left + (double)(left - target.Left) * scaleX);
            var sourceTop = (int)((double)source.Top + (double)(topmin - target.Top) * scaleY);

            var sourceWidth = (int)((double)(right - left) * scaleX);
            var sourceHeight = (int)((double)(bottom - topmin) * scaleY);


            var newTarget = new GuiCommons.Types.Rectangle(left, topmin, right - left, bottom - topmin);
            var newSource = new GuiCommons.Types.Rectangle(sourceLeft, sourceTop, sourceWidth, sourceHeight);

            target = newTarget;
            source = newSource;

        }

        /// <summary>
        /// Checks disjointness first, then full containment; any other overlap counts as partial.
        /// </summary>
        private static ERectangleIntersectingType GetIntersectingType(GuiCommons.Types.Rectangle target,
            GuiCommons.Types.ContainerViewport containerViewport) {

            if (containerViewport.Viewport.Intersects(target) == false) {
                return ERectangleIntersectingType.IsOutside;
            }

            if (containerViewport.Viewport.Contains(target)) {
                return ERectangleIntersectingType.IsFullyInside;
            }

            return ERectangleIntersectingType.IsPartlyInside;
        }

        private enum ERectangleIntersectingType
        {
            IsOutside = 0,
            IsFullyInside = 1,
            IsPartlyInside = 2
        }
    }
}
