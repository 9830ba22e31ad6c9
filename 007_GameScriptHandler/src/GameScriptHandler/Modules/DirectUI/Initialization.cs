using GameScriptHandler.BrileDexHandlers.Helpers;
using GuiCommons;
using GuiCommons.Types;
using GuiCommons.Types.GUI.Enums;
using System;

namespace GameScriptHandler.Modules.DirectUI
{
    /// <summary>
    /// These registration calls feed textures, colorsets and fonts into engine singletons. The
    /// names given here are the keys later lookups use.
    /// </summary>
    public static class Initialization
    {
        /// <summary>
        /// Registers a sheet of textures to be used by the engine.
        /// </summary>
        /// <param name="assetName">The asset name</param>
        /// <param name="resourceFile">Resource file where textures are, usually a PNG or JPG file.</param>
        public static void RegisterTexturesSheet(
            string assetName,
            string resourceFile)
        {
            Engine3DProxy.Singleton.Instance.SetTexturesSheet(assetName, resourceFile);
        }

        /// <summary>
        /// Register a new texture to be used by the engine.
        /// </summary>
        /// <param name="assetName">The asset name</param>
        /// <param name="textureName">Name of the texture by which a texture will be called later.</param>
        /// <param name="left">left boundary for the texture mapping in the assigned asset</param>
        /// <param name="top">top boundary for the texture mapping in the assigned asset</param>
        /// <param name="width">width of the texture we are interested to cut out</param>
        /// <param name="height">height of the texture we are interested to cut out</param>
        public static void RegisterTexture(
            string assetName,
            string textureName,
            int left,
            int top,
            int width,
            int height)
        {
            // Rectangle values are stored as given in pixels against assetName and textureName,
            // with no bounds check here.
            GuiCommons.TextureRectangles.Instance.RegisterTexture(assetName, textureName, left, top, width, height);
        }

        /// <summary>
        /// Registers a set of colorsets in a file(image). Colorset files are vital in this engine, a colorset is basically the look of a button with different states, a scrollbar, etc, including how its parts are located in the image.
        /// Therefore thees sets of colorsets are going to be linked to 3d objects in the game.
        /// </summary>
        /// <param name="assetName">The asset name</param>
        /// <param name="resourceFile">Resource file where the colorsets are.</param>
        public static void RegisterColorsetSheet(
            string assetName,
            string resourceFile)
        {
            Engine3DProxy.Singleton.Instance.SetColorsetSheet(assetName, resourceFile);
        }
        /// <summary>
        /// Registers a colorset that will be using a set of textures to draw gui components like buttons, etc.
        /// </summary>
        /// <param name="assetName">Name of the asset where this colorset is</param>
        /// <param name="colorsetName">Unique name of the colorset</param>
        /// <param name="xBlock">x position of the colorset rectangle in the colorset file</param>
        /// <param name="yBlock">y position of the colorset rectangle in the colorset file</param>
        public static void RegisterColorset(
            string assetName,
            string colorsetName,
            int xBlock,
            int yBlock)
        {
            // Block indexes are scaled by 120 to pixel positions. For example, xBlock 2 and yBlock
            // 1 give an origin of 240, 120 in the colorset sheet.
            GuiCommons.ButtonRectangles.Instance.RegisterColorSet(assetName, colorsetName, 120 * xBlock, 120 * yBlock);
        }

        /// <summary>
        /// Registers a colorsets that are going to be using a set of textures to draw GUI components like buttons, etc.
        /// </summary>
        /// <param name="assetName">the asset name</param>
        /// <param name="colorsetName">Unique name of the colorset</param>
        /// <param name="state">Name of the state this image respresent</param>
        /// <param name="x">x position of the colorset rectangle in the colorset file</param>
        /// <param name="y">y position of the colorset rectangle in the colorset file</param>
        /// <param name="width">Width in px of the element to register</param>
        /// <param name="height">Height in px of the element to register</param>
        /// <param name="hIndent">Horizontal indent that may be used if the size of the width is neccesary bigger than the target rectangle</param>
        /// <param name="vIndent">Vertical indent that may be used if the size of the width is neccesary bigger than the target rectangle</param>
        public static void RegisterColorsetPart(
            string assetName,
            string colorsetName,
            string state,
            int x,
            int y,
            int width,
            int height,
            int hIndent,
            int vIndent)
        {
            // Unlike RegisterColorset, x and y are passed unscaled, so they are pixel positions
            // rather than 120-pixel block indexes.
            GuiCommons.ButtonRectangles.Instance.RegisterColorSetPart(assetName, colorsetName, state, x, y, width, height, hIndent, vIndent);
        }

        /// <summary>
        /// Gets the border (width or height, usually images are square) of a side in the provided colorset.
        /// </summary>
        /// <param name="colorsetName">Registered colorset name we are interested in</param>
        /// <param name="paddingSideName">Side name to start calculatin.</param>
        /// <returns>The size of the image in px calculated in the provided side</returns>
        public static int GetColorsetBorder(
            string colorsetName,
            string paddingSideName)
        {
            // The side name is converted with Parse_EPaddingSide, then the enum overload does the
            // lookup and rounding.
            EPaddingSide paddingSide=Enums.Parse_EPaddingSide(paddingSideName);
            return GetColorsetBorder(colorsetName, paddingSide);
        }

        /// <summary>
        /// Gets the border (width or height, usually images are square) of a side in the provided colorset.
        /// </summary>
        /// <param name="colorsetName">Registered colorset name we are interested in</param>
        /// <param name="paddingSide">Side to start calculatin.</param>
        /// <returns>The size of the image in px calculated in the provided side</returns>
        public static int GetColorsetBorder(
            string colorsetName,
            EPaddingSide paddingSide)
        {
            // Math.Round with zero digits rounds halves to even before the int cast. For example,
            // 2.5 becomes 2 and 3.5 becomes 4.
            return (int)System.Math.Round(GuiCommons.ButtonRectangles.Instance.GetColorSetBorder(colorsetName, paddingSide), 0);
        }

        /// <summary>
        /// Sets the compactor of this colorset. The compactor is used to enlarge the colorset in case the frame, button, etc, that uses it is smaller.
        /// </summary>
        /// <param name="colorsetName">Registered colorset name we are interestd in</param>
        /// <param name="compactor">The compactor to be applied to the colorset. default one is 0.25f</param>
        public static void SetColorsetPreferedCompactor(
            string colorsetName,
            float compactor)
        {
            // The compactor is stored per colorset name. Calling it again for the same name passes
            // the new value to SetColorSetBorderCompactor.
            GuiCommons.ButtonRectangles.Instance.SetColorSetBorderCompactor(colorsetName, compactor);
        }

        /// <summary>
        /// Sets the preferred paddings for thsi colorset.The compactor is used to enlarge the border or texture of the colorset in case the frame, button, etc, that uses it is smaller.
        /// </summary>
        /// <param name="colorset">Registered colorset we are interestd in</param>
        /// <param name="left">Left padding, its not the margin.</param>
        /// <param name="top">Top padding, its not the margin.</param>
        /// <param name="right">Right padding, its not the margin.</param>
        /// <param name="bottom">Bottom padding, its not the margin.</param>
        public static void SetColorsetPreferredPaddings(
            string colorset,
            int left,
            int top,
            int right,
            int bottom)
        {
            // Sides is built in left, top, right, bottom order, matching the parameter order of
            // this method.
            Sides paddings = new Sides(left, top, right, bottom);
            GuiCommons.ButtonRectangles.Instance.SetColorSetBorderPaddings(colorset, paddings);
        }

        /// <summary>
        /// Registers a image font, this registration includes the mapping of its rectangles file.
        /// Note scale also can be provided in the rectangle file.
        /// </summary>
        /// <param name="fontName">The name of the font</param>
        /// <param name="resourceFile">Resource file where the rectangles file is. Image format can be JPG, PNG, etc, and should include a RECTANGLE file</param>
        /// <param name="scale">Scaling of this font</param>
        /// <param name="spacer">Spacer between characters or letters</param>
        public static void RegisterFont(
            string fontName,
            string resourceFile,
            float scale,
            string spacer)
        {
            // Image fonts pass size 0 and no outline simulation. No font type is passed, unlike
            // the dynamic and TrueType variants.
            Engine3DProxy.Singleton.Instance.SetFont(fontName, resourceFile, 0, scale, spacer, false);
        }

        /// <summary>
        /// Registers a image font, this registration includes the mapping of its rectangles file.
        /// Note scale also can be provided in the rectangle file.
        /// </summary>
        /// <param name="fontName">The name of the font</param>
        /// <param name="resourceFile">Resource file where the rectangles file is. Image format can be JPG, PNG, BMP etc, and should include a RECTANGLE file</param>
        /// <param name="size">THe size of the font, used for dynamic imagen font loaded on the fly.</param>
        /// <param name="scale">Scaling of this font</param>
        /// <param name="spacer">Spacer between characters or letters</param>
        /// <param name="mustSimulateOutline">True if we want to tell the font to simulate outline. a TTF must supports simulating outline.</param>
        public static void RegisterDynamicFont(
            string fontName,
            string resourceFile,
            int size,
            float scale,
            string spacer,
            bool mustSimulateOutline,
            int defaultCharacter)
        {
            // This is the only variant that passes a size and defaultCharacter. Both are forwarded
            // unchanged with EFontType.Dynamic.
            Engine3DProxy.Singleton.Instance.SetFont(fontName, resourceFile, size, scale, spacer, mustSimulateOutline, EFontType.Dynamic, defaultCharacter);
        }

        /// <summary>
        /// Registers a TrueType font, this registration does not involve rectangles files.
        /// </summary>
        /// <param name="fontName">The name of the font</param>
        /// <param name="resourceFile">Resource file where the TrueType font is. Usually an OTF or TTF file </param>
        /// <param name="scale">Scaling of the font</param>
        /// <param name="spacer">Spacer between characters or letters</param>
        /// <param name="mustSimulateOutline">True if we want to tell the font to simulate outline. a TTF must supports simulating outline.</param>
        public static void RegisterTTFont(
            string fontName,
            string resourceFile,
            float scale,
            string spacer,
            bool mustSimulateOutline)
        {
            // TrueType fonts pass size 0. Only the dynamic variant supplies a size.
            Engine3DProxy.Singleton.Instance.SetFont(fontName, resourceFile, 0, scale, spacer, mustSimulateOutline, EFontType.TTF);
        }

        /// <summary>
        /// Registers a font that redirect to another one.
        /// This is useful for error handling or rare characters support.
        /// </summary>
        /// <param name="fontName">The name of the font</param>
        /// <param name="baseName">The base name of the font it will be redirect to</param>
        public static void RegisterFontRedirect(
            string fontName,
            string baseName
            )
        {
            // fontName is registered as a redirect to baseName through the engine proxy.
            Engine3DProxy.Singleton.Instance.RegisterRedirect(fontName, baseName);
        }
    }
}
