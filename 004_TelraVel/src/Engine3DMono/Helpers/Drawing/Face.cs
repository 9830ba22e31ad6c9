/*
 * Draws GUI faces by looking up a source texture and a source rectangle, then handing both to
 * General.DrawSprite with the target, viewport, transparency and tint. The methods differ only in
 * how they pick the texture and rectangle: from a button state and color set, a named built-in
 * color, or a named built-in GUI texture, or the pixel texture for a flat color.
 */
using System;
using GuiCommons;
using GuiCommons.Types;
using Microsoft.Xna.Framework.Graphics;

namespace Engine3DMono.Helpers.Drawing
{
    public class Face
    {
        public static void DrawButtonFace(EControlState bottonState, float transparency, Rectangle target,
         ContainerViewport containerViewport, string colorSet, Color tint)
        {
            String assetName = ButtonRectangles.Instance.GetSourceAsset(bottonState,colorSet);
            var sourceAsset = Singleton.Instance.ContentManager.GetGuiButtonsTexture(assetName);
            ButtonRectangles.ButtonBorders borders = ButtonRectangles.Instance.GetBorders(bottonState, colorSet);
            // If no borders exist for this state and color set, the method returns without drawing
            // anything.
            if (borders == null )return;
            // Only the MiddleMiddle region is drawn; this method never uses the other border
            // regions.
            Rectangle source = borders.MiddleMiddle;
            General.DrawSprite(sourceAsset,transparency, target, source, containerViewport, tint);
        }

        public static void DrawBuildInColor(String guiColor, float transparency, Rectangle target,
           ContainerViewport containerViewport, Color tint)
        {
            var assetName = GuiTextureRectangles.GetBuiltInColorAssetName(guiColor);
            var sourceAsset = Singleton.Instance.ContentManager.GetGuiTexturesTexture(assetName);
            Rectangle source = GuiTextureRectangles.GetBuiltInColorRectangle(guiColor);
            General.DrawSprite(sourceAsset, transparency, target, source, containerViewport, tint);
        }

        public static void DrawTrueColor(Color trueColor, float transparency, Rectangle target,
           ContainerViewport containerViewport)
        {
            // The source rectangle is all zeros, and the flat color reaches DrawSprite through its
            // tint argument.
            Rectangle source = new Rectangle(0, 0, 0, 0);
            General.DrawSprite(Singleton.Instance.ContentManager.GetPixelTexture(), transparency, target, source, containerViewport, trueColor);
        }

        public static void DrawBuiltInGuiTexture(String guiNamedTexture, float transparency, Rectangle target,
      ContainerViewport containerViewport,  Color tint)
        {
            var assetName = GuiTextureRectangles.GetBuiltInGuiTextureAssetName(guiNamedTexture);
            var sourceAsset = Singleton.Instance.ContentManager.GetGuiTexture(assetName);
            Rectangle source = GuiTextureRectangles.GetBuiltInGuiTextureRectangle(guiNamedTexture);
            General.DrawSprite(sourceAsset, transparency, target, source, containerViewport, tint);
        }
    }
}
