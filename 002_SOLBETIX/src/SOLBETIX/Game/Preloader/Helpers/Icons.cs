/*
 * Registers the icon sheets and names 64-by-64 cells on them, plus the mouse cursor. LoadCursor
 * registers the icons sheet, names the cursor and pressed-cursor cells, sets their tints and
 * refreshes the cursor layer. LoadIcons registers the icons sheet itself as well, then a second
 * sheet, icons2, and names the UI icons by cell position.
 */
using System;
using GameData;
using GuiCommons.Types;
using GameScriptHandler;
using GameScriptHandler.Modules.DirectUI;
using static GameScriptHandler.Modules.CM;
using SysConfig;

namespace SOLBETIX.Game.Preloader.Helpers
{
    static class Icons
    {
        public static void LoadCursor()
        {
            Initialization.RegisterTexturesSheet("icons", Configuration.Graphics.TEXTURE_GUI_ICONS);
            // The two cursor cells sit in column 0, rows 1 and 2 (y 64 and 128).
            Initialization.RegisterTexture("icons", "cursor", 0, 64, 64, 64);
            Initialization.RegisterTexture("icons", "cursorclicker", 0, 128, 64, 64);
            
            // These are the same tint values Translatables.Load sets, so whichever of the two runs
            // last, the cursor colour is unchanged.
            SysConfig.Gui.Cursor.CursorTint = ColorHelper.ConvertFromHexOrName("#FCC49C");
            SysConfig.Gui.Cursor.CursorClickerTint = ColorHelper.ConvertFromHexOrName("#FE6C00");

            GameScriptHandler.Modules.ScreensAndLayers.RefreshCursorAndTooltipLayer();
        }

        public static void LoadIcons()
        {
            Initialization.RegisterTexturesSheet("icons", Configuration.Graphics.TEXTURE_GUI_ICONS);

            Initialization.RegisterTexture("icons", "Icon:None", 64, 0, 64, 64);
            // Positions are multiples of the 64-pixel cell size. Icon:Info at (64, 192) is column
            // 1, row 3, and Icon:Energy's x of 256 is column 4 of row 0.
            Initialization.RegisterTexture("icons", "Icon:Info", 64, (64 * 3), 64, 64);
            Initialization.RegisterTexture("icons", "Icon:SolMemeber", (64 * 2), (64 * 2), 64, 64);
            Initialization.RegisterTexture("icons", "Icon:Patreon", (64 * 2), 0, 64, 64);
            Initialization.RegisterTexture("icons", "Icon:Exit", (64 * 1), (64 * 5), 64, 64);
            Initialization.RegisterTexture("icons", "Icon:Back", (64 * 3), (64 * 4), 64, 64);
            Initialization.RegisterTexture("icons", "Icon:Money", (64 * 3), (64 * 2), 64, 64);
            Initialization.RegisterTexture("icons", "Icon:Energy", 256, 0, 64, 64);
            Initialization.RegisterTexture("icons", "Icon:Check", (64 * 1), (64 * 2), 64, 64);

            // icons2 uses the same 64-pixel grid; Icon:Puzzle is its top-left cell.
            Initialization.RegisterTexturesSheet("icons2", Configuration.Graphics.TEXTURE_GUI_ICONS_2);
            Initialization.RegisterTexture("icons2", "Icon:Puzzle", 0, 0, 64, 64);
            Initialization.RegisterTexture("icons2", "Icon:Music", 64, 0, 64, 64);
            Initialization.RegisterTexture("icons2", "Icon:NoMusic", (64 * 2), 0, 64, 64);
            Initialization.RegisterTexture("icons2", "Icon:SoundFx", 0, (64 * 1), 64, 64);
            Initialization.RegisterTexture("icons2", "Icon:NoSoundFx", (64 * 1), (64 * 1), 64, 64);
            Initialization.RegisterTexture("icons2", "Icon:Menu", (64 * 1), (64 * 2), 64, 64);
            Initialization.RegisterTexture("icons2", "Icon:Random", 0, (64 * 2), 64, 64);
            Initialization.RegisterTexture("icons2", "Icon:Gallery", (64 * 3), (64 * 3), 64, 64);
            Initialization.RegisterTexture("icons2", "Icon:Trophy", (64 * 2), (64 * 2), 64, 64);
            Initialization.RegisterTexture("icons2", "Icon:Testground", (64 * 2), (64 * 3), 64, 64);
            Initialization.RegisterTexture("icons2", "Icon:DIAMOND", (64 * 2), (64 * 2), 64, 64);
        }
    }
}
