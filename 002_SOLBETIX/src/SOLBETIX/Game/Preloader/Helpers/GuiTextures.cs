/*
 * Registers the GUI texture sheet under the name guitextures and carves it into named regions:
 * one-pixel colour swatches and 58-pixel tiles cut from a 60-pixel grid. Other code refers to
 * these regions by name; Translatables, for example, sets the tracer background to
 * blackbackgroundblocker. The sheet is registered first because every RegisterTexture call below
 * names it.
 */
using GameData;
using GameScriptHandler;
using GameScriptHandler.Modules.DirectUI;
using static GameScriptHandler.Modules.CM;
using SysConfig;

namespace SOLBETIX.Game.Preloader.Helpers
{
    static class GuiTextures
    {
        public static void Load()
        {
            Initialization.RegisterTexturesSheet("guitextures", Configuration.Graphics.TEXTURE_GUI_TEXTURES);

            // Each colour swatch is a single 1-by-1 pixel at the given x and y. colorblack,
            // colorfacedisabled and blackbackgroundblocker all point at the same pixel (64, 4), so
            // they differ only in name.
            Initialization.RegisterTexture("guitextures", "colorred", 67, 7, 1, 1);
            Initialization.RegisterTexture("guitextures", "colordarkred", 76, 7, 1, 1);
            Initialization.RegisterTexture("guitextures", "colorblack", 64, 4, 1, 1);
            Initialization.RegisterTexture("guitextures", "colorfacedisabled", 64, 4, 1, 1);
            Initialization.RegisterTexture("guitextures", "blackbackgroundblocker", 64, 4, 1, 1);

            Initialization.RegisterTexture("guitextures", "colorwhite", 64, 7, 1, 1);
            Initialization.RegisterTexture("guitextures", "colorbrown", 64, 10, 1, 1);
            Initialization.RegisterTexture("guitextures", "colorpink", 73, 10, 1, 1);
            Initialization.RegisterTexture("guitextures", "colorlightpink", 76, 13, 1, 1);
            Initialization.RegisterTexture("guitextures", "colorindigo", 76, 10, 1, 1);
            Initialization.RegisterTexture("guitextures", "colorgold", 70, 10, 1, 1);
            Initialization.RegisterTexture("guitextures", "colordarkbrown", 67, 10, 1, 1);
            Initialization.RegisterTexture("guitextures", "colorgreen", 85, 4, 1, 1);
            Initialization.RegisterTexture("guitextures", "colordarkgreen", 70, 4, 1, 1);
            Initialization.RegisterTexture("guitextures", "colormustard", 64, 16, 1, 1);

            // Tiles sit on a 60-pixel grid: x = 1 + 60·column, y = 1 + 60·row, size 58. For
            // texturered, column 4 and row 1 give x 241 and y 61, covering 241–298 and 61–118.
            // That leaves one pixel unused on each side of the 240–299 by 60–119 cell.
            Initialization.RegisterTexture("guitextures", "texturered", 1 + (60 * 4), 1 + (60 * 1), 60 - 2, 60 - 2);
            Initialization.RegisterTexture("guitextures", "texturegold", 1 + (60 * 7), 1 + (60 * 1), 60 - 2, 60 - 2);

            Initialization.RegisterTexture("guitextures", "texturepink", 1 + (60 * 2), 1 + (60 * 2), 60 - 2, 60 - 2);
            Initialization.RegisterTexture("guitextures", "textureindigo", 1 + (60 * 3), 1 + (60 * 2), 60 - 2, 60 - 2);
            Initialization.RegisterTexture("guitextures", "texturedarkindigo", 1 + (60 * 4), 1 + (60 * 2), 60 - 2, 60 - 2);
            Initialization.RegisterTexture("guitextures", "texturedarkred", 1 + (60 * 5), 1 + (60 * 2), 60 - 2, 60 - 2);

            Initialization.RegisterTexture("guitextures", "texturebrown", 1 + (60 * 3), 1 + (60 * 1), 60 - 2, 60 - 2);
            Initialization.RegisterTexture("guitextures", "texturegray", 1 + (60 * 1), 1 + (60 * 1), 60 - 2, 60 - 2);
            Initialization.RegisterTexture("guitextures", "textureblue", 1 + (60 * 2), 1 + (60 * 1), 60 - 2, 60 - 2);
            Initialization.RegisterTexture("guitextures", "texturegreen", 1 + (60 * 5), 1 + (60 * 1), 60 - 2, 60 - 2);
            Initialization.RegisterTexture("guitextures", "texturedarkgreen", 1 + (60 * 6), 1 + (60 * 2), 60 - 2, 60 - 2);
            Initialization.RegisterTexture("guitextures", "textureturqoise", 1 + (60 * 7), 1 + (60 * 2), 60 - 2, 60 - 2);

            // texturewhite takes column 0 of row 2, the first cell of that row.
            Initialization.RegisterTexture("guitextures", "texturewhite", 1 + (60 * 0), 1 + (60 * 2), 60 - 2, 60 - 2);
        }
    }
}
