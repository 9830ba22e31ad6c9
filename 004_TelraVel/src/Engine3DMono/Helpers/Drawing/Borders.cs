/*
 * Draws a rectangular frame as eight sprites around an empty interior of internalWidth by
 * internalHeight. The four corners take the border widths and heights. The top and bottom edges
 * are stretched to the interior width, and the left and right edges to the interior height. The
 * three methods share this layout and differ only in texture and source regions: per-piece button
 * slices from ButtonRectangles, one built-in color region reused for every piece, or the pixel
 * texture tinted with a true color. The interior is not drawn here; Face.DrawButtonFace fills it
 * from the same button slices.
 */
using System;
using GuiCommons;
using GuiCommons.Types;
using Microsoft.Xna.Framework.Graphics;
using Engine3DMono.Types;

namespace Engine3DMono.Helpers.Drawing
{
    public class Borders
    {
        /// <summary>
        /// X and Y are the outer top-left corner, so the frame spans leftBorderW + internalWidth +
        /// rightBorderW by topBorderH + internalHeight + bottomBorderH. For example, take X=10,
        /// Y=20, borders of 4/3/5/6 (left/top/right/bottom) and a 100x40 interior. The right column
        /// then starts at x=114 with width 5, the bottom row starts at y=63 with height 6, and the
        /// whole frame covers x 10..118 and y 20..68.
        /// </summary>
        public static void DrawGUIButtonFrame(EControlState bottonState, float transparency, int X, int Y,
            int leftBorderW,
            int topBorderH,
            int rightBorderW,
            int bottomBorderH,
            int internalWidth,
            int internalHeight,
            ContainerViewport containerViewport, string colorSet,Color tint)
        {
            // The asset name and the slice set are looked up with the same state and color set, so
            // the slice rectangles index into the texture fetched here.
            String assetName = ButtonRectangles.Instance.GetSourceAsset(bottonState, colorSet);
            Texture2D sourceAsset = Singleton.Instance.ContentManager.GetGuiButtonsTexture(assetName);
            ButtonRectangles.ButtonBorders borders = ButtonRectangles.Instance.GetBorders(bottonState, colorSet);            
            // When there is no slice set for this state and color set, nothing is drawn, although
            // the texture lookup above has already run.
            if (borders == null) return;
            Rectangle lefTop = new Rectangle(X, Y, leftBorderW, topBorderH);

            General.DrawSprite(sourceAsset,transparency, lefTop, borders.TopLeft, containerViewport,tint);

            // The bottom row starts below both the top border and the interior, at Y + topBorderH
            // + internalHeight, and every bottom piece uses this offset.
            Rectangle leftBottom = new Rectangle(X, Y + internalHeight + topBorderH, leftBorderW, bottomBorderH);
            General.DrawSprite(sourceAsset, transparency, leftBottom, borders.BottomLeft, containerViewport, tint);

            // The right column starts after both the left border and the interior, and all
            // right-hand pieces share this x.
            Rectangle rightTop = new Rectangle(X + leftBorderW + internalWidth, Y, rightBorderW, topBorderH);
            General.DrawSprite(sourceAsset, transparency, rightTop, borders.TopRight, containerViewport, tint);

            Rectangle rightBottom = new Rectangle(X + leftBorderW + internalWidth, Y + internalHeight + topBorderH, rightBorderW, bottomBorderH);
            General.DrawSprite(sourceAsset, transparency, rightBottom, borders.BottomRight, containerViewport, tint);

            // Each edge piece takes the interior size along its long side, so its slice is
            // stretched to that length rather than repeated.
            Rectangle topMiddle = new Rectangle(X + leftBorderW, Y, internalWidth, topBorderH);
            General.DrawSprite(sourceAsset, transparency, topMiddle, borders.TopMiddle, containerViewport, tint);

            Rectangle bottomMiddle = new Rectangle(X + leftBorderW, Y + internalHeight + topBorderH, internalWidth, bottomBorderH);
            General.DrawSprite(sourceAsset, transparency, bottomMiddle, borders.BottomMiddle, containerViewport, tint);

            Rectangle leftMiddle = new Rectangle(X, Y + topBorderH, leftBorderW, internalHeight);
            General.DrawSprite(sourceAsset, transparency, leftMiddle, borders.MiddleLeft, containerViewport, tint);

            Rectangle rightMiddle = new Rectangle(X + leftBorderW + internalWidth, Y + topBorderH, rightBorderW, internalHeight);
            General.DrawSprite(sourceAsset, transparency, rightMiddle, borders.MiddleRight, containerViewport, tint);
        }

        /// <summary>
        /// Uses the same eight-piece geometry as DrawGUIButtonFrame, but every piece samples the
        /// single rectangle returned for guiColor. Each piece is therefore that one region
        /// stretched to the piece's size and tinted.
        /// </summary>
        public static void DrawGUIColorFrame(String guiColor, float transparency, int X, int Y,
            int leftBorderW,
            int topBorderH,
            int rightBorderW,
            int bottomBorderH,
            int internalWidth,
            int internalHeight,
            ContainerViewport containerViewport, Color tint)
        {
            var assetName = GuiTextureRectangles.GetBuiltInColorAssetName(guiColor);
            Texture2D sourceAsset = Singleton.Instance.ContentManager.GetGuiTexturesTexture(assetName);
            var colorRect = GuiTextureRectangles.GetBuiltInColorRectangle(guiColor);
            Rectangle lefTop = new Rectangle(X, Y, leftBorderW, topBorderH);
            General.DrawSprite(sourceAsset, transparency, lefTop, colorRect, containerViewport, tint);

            Rectangle leftBottom = new Rectangle(X, Y + internalHeight + topBorderH, leftBorderW, bottomBorderH);
            General.DrawSprite(sourceAsset, transparency, leftBottom, colorRect, containerViewport, tint);

            Rectangle rightTop = new Rectangle(X + leftBorderW + internalWidth, Y, rightBorderW, topBorderH);
            General.DrawSprite(sourceAsset, transparency, rightTop, colorRect, containerViewport, tint);

            Rectangle rightBottom = new Rectangle(X + leftBorderW + internalWidth, Y + internalHeight + topBorderH, rightBorderW, bottomBorderH);
            General.DrawSprite(sourceAsset, transparency, rightBottom, colorRect, containerViewport, tint);

            Rectangle topMiddle = new Rectangle(X + leftBorderW, Y, internalWidth, topBorderH);
            General.DrawSprite(sourceAsset, transparency, topMiddle, colorRect, containerViewport, tint);

            Rectangle bottomMiddle = new Rectangle(X + leftBorderW, Y + internalHeight + topBorderH, internalWidth, bottomBorderH);
            General.DrawSprite(sourceAsset, transparency, bottomMiddle, colorRect, containerViewport, tint);

            Rectangle leftMiddle = new Rectangle(X, Y + topBorderH, leftBorderW, internalHeight);
            General.DrawSprite(sourceAsset, transparency, leftMiddle, colorRect, containerViewport, tint);

            Rectangle rightMiddle = new Rectangle(X + leftBorderW + internalWidth, Y + topBorderH, rightBorderW, internalHeight);
            General.DrawSprite(sourceAsset, transparency, rightMiddle, colorRect, containerViewport, tint);
        }

        /// <summary>
        /// There is no separate tint: trueColor is passed as the tint of every piece, so it colors
        /// the pixel texture, and transparency is applied on top.
        /// </summary>
        public static void DrawTrueColorFrame(Color trueColor, float transparency, int X, int Y,
            int leftBorderW,
            int topBorderH,
            int rightBorderW,
            int bottomBorderH,
            int internalWidth,
            int internalHeight,
            ContainerViewport containerViewport)
        {
            Texture2D sourceAsset = Singleton.Instance.ContentManager.GetPixelTexture();
            // The same source rectangle is passed with the pixel texture for all eight pieces.
            Rectangle colorBorderRect = new Rectangle(0, 0, 0, 0);
            Rectangle lefTop = new Rectangle(X, Y, leftBorderW, topBorderH);

            General.DrawSprite(sourceAsset, transparency, lefTop, colorBorderRect, containerViewport, trueColor);

            Rectangle leftBottom = new Rectangle(X, Y + internalHeight + topBorderH, leftBorderW, bottomBorderH);
            General.DrawSprite(sourceAsset, transparency, leftBottom, colorBorderRect, containerViewport, trueColor);

            Rectangle rightTop = new Rectangle(X + leftBorderW + internalWidth, Y, rightBorderW, topBorderH);
            General.DrawSprite(sourceAsset, transparency, rightTop, colorBorderRect, containerViewport, trueColor);

            Rectangle rightBottom = new Rectangle(X + leftBorderW + internalWidth, Y + internalHeight + topBorderH, rightBorderW, bottomBorderH);
            General.DrawSprite(sourceAsset, transparency, rightBottom, colorBorderRect, containerViewport, trueColor);

            Rectangle topMiddle = new Rectangle(X + leftBorderW, Y, internalWidth, topBorderH);
            General.DrawSprite(sourceAsset, transparency, topMiddle, colorBorderRect, containerViewport, trueColor);

            Rectangle bottomMiddle = new Rectangle(X + leftBorderW, Y + internalHeight + topBorderH, internalWidth, bottomBorderH);
            General.DrawSprite(sourceAsset, transparency, bottomMiddle, colorBorderRect, containerViewport, trueColor);

            Rectangle leftMiddle = new Rectangle(X, Y + topBorderH, leftBorderW, internalHeight);
            General.DrawSprite(sourceAsset, transparency, leftMiddle, colorBorderRect, containerViewport, trueColor);

            Rectangle rightMiddle = new Rectangle(X + leftBorderW + internalWidth, Y + topBorderH, rightBorderW, internalHeight);
            General.DrawSprite(sourceAsset, transparency, rightMiddle, colorBorderRect, containerViewport, trueColor);
        }
    }
}
