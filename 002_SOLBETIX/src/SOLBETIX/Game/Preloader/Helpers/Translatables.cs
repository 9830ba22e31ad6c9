/*
 * Fills the global SysConfig settings that the GUI and debugger read: cursor and spacing sizes,
 * fonts and text colours, window and tooltip frames, dialog button captions, the culture, save and
 * screenshot folder names, and the debugger's line templates and colours. Several values are names
 * registered in other preload helpers, such as the red and tintable colour sets and the
 * blackbackgroundblocker texture. Each assignment overwrites any earlier value, and the cursor and
 * tooltip layer is refreshed only after all of them are in place.
 */
using GameData;
using GuiCommons.Types;
using SysConfig;

namespace SOLBETIX.Game.Preloader.Helpers
{
    static class Translatables
    {
        public static void Load()
        {
            SysConfig.Gui.Cursor.CursorSize = 36;
            SysConfig.Gui.Cursor.CursorPointShiftH = 15;
            SysConfig.Gui.Cursor.CursorPointShiftV = 10;

            SysConfig.Gui.Scrollbar.ScrollbarWidth = 72;
            SysConfig.Gui.Common.ControlSpacing = 24;

            SysConfig.Gui.Common.Padding = 8;
            SysConfig.Gui.Common.Border = 4;

            SysConfig.Gui.Millestone.Border = 2;

            SysConfig.Gui.Common.Margins = 4;

            SysConfig.Gui.Cursor.CursorTint = ColorHelper.ConvertFromHexOrName("#FCC49C");
            SysConfig.Gui.Cursor.CursorClickerTint = ColorHelper.ConvertFromHexOrName("#FE6C00");

            // The culture code uses the standard language-region form; en-US selects US English.
            SysConfig.Localization.CultureCode = "en-US";
            SysConfig.FilesNFolders.RomingFolderForSaves = "SaveGames";
            SysConfig.FilesNFolders.RomingFolderForScreenshots = "Screenshots";

            SysConfig.Gui.Common.DefaultFont = "DEFAULT";
            SysConfig.Gui.Common.ColorBlack = "ColorBlack";
            // red must match a colour set registered on classicFaces in SkinClassic.
            SysConfig.Gui.Common.ColorSet = "red";
            SysConfig.Gui.Common.FaceTint = ColorHelper.ConvertFromHexOrName("#FFFFFF");
            SysConfig.Gui.Common.BorderTint = ColorHelper.ConvertFromHexOrName("#FFFFFF");

            SysConfig.Gui.ClassicWindow.Border = 4;
            SysConfig.Gui.ClassicWindow.Margins = 4;

            SysConfig.Gui.ClassicWindow.FaceTint = ColorHelper.ConvertFromHexOrName("#1B0E15");
            SysConfig.Gui.ClassicWindow.BorderTint = ColorHelper.ConvertFromHexOrName("#773E5D");

            SysConfig.Specialized.SystemDialogs.ButtonOkText = "Ok";
            SysConfig.Specialized.SystemDialogs.ButtonYesText = "Yes";
            SysConfig.Specialized.SystemDialogs.ButtonNoText = "No";

            // A composite format with two zero-padded two-digit fields, so the values 9 and 5 come
            // out as 09:05.
            SysConfig.Localization.TimeOfDayFormat = "{0:D2}:{1:D2}";

            SysConfig.Scripts.OnScreenshotSaved = "";
            SysConfig.FilesNFolders.ScreenshotFilenameTemplate = "screenshot{000}.png";

            // The FPS templates are markup around a .NET format field: {0:0.00} prints the rate
            // with two decimals, so 59.9412 shows as 59.94. The running-slowly variant differs
            // only in its label and foreground colour.
            SysConfig.Specialized.Debugger.FpsIfRunningSlowly = "<Text><DisplayText>FPS: {0:0.00} RUNNING SLOWLY<BreakLine/><BreakLine/></DisplayText><ForeColor>#D3212D</ForeColor></Text>";
            SysConfig.Specialized.Debugger.FpsIfRunningNormally = "<Text><DisplayText>FPS: {0:0.00}<BreakLine/><BreakLine/></DisplayText><ForeColor>#84DE02</ForeColor></Text>";
            // {2:D3} zero-pads to three digits, so 7 becomes 007. {0,12} right-aligns in a
            // 12-character field, so a 5-character value gets 7 leading spaces. {1} and {3} place
            // colour strings into the ForeColor tags.
            SysConfig.Specialized.Debugger.LineTemplate = "<Text><DisplayText>{2:D3}</DisplayText><ForeColor>{3}</ForeColor></Text> <Text><DisplayText>{0,12}  => {4}</DisplayText><ForeColor>{1}</ForeColor></Text><BreakLine/>";
            SysConfig.Specialized.Debugger.LineNumberColor = "#DCDCDC";
            SysConfig.Specialized.Debugger.Color4DebugWrite = "#FFBF00"; // amber
            SysConfig.Specialized.Debugger.Color4Info = "#7CB9E8"; // ocean blue
            SysConfig.Specialized.Debugger.Color4Trace = "#83a03c"; // darker pastel green
            SysConfig.Specialized.Debugger.Color4DebugInfo = "#7CB9E8"; // ocean blue
            SysConfig.Specialized.Debugger.Color4Warning = "#FFA3A3"; // salmon
            SysConfig.Specialized.Debugger.Color4Cheat = "#4f5a6d"; // dark blue gray
            SysConfig.Specialized.Debugger.Color4Log = "#00967D"; // dark aqua
            SysConfig.Specialized.Debugger.Color4HandledErrorInfo = "#D89FA8"; // dark pink
            SysConfig.Specialized.Debugger.Color4ErrorInfo = "#960019"; // blood red

            // Display names for the same message kinds as the colours above, matched by suffix;
            // for example, Name4Warning goes with Color4Warning.
            SysConfig.Specialized.Debugger.Name4DebugWrite = "Editor Debug";
            SysConfig.Specialized.Debugger.Name4Info = "Info";
            SysConfig.Specialized.Debugger.Name4Trace = "Trace";
            SysConfig.Specialized.Debugger.Name4DebugInfo = "Code Debug";
            SysConfig.Specialized.Debugger.Name4Warning = "Warning";
            SysConfig.Specialized.Debugger.Name4Cheat = "Cheat";
            SysConfig.Specialized.Debugger.Name4Log = "Log";
            SysConfig.Specialized.Debugger.Name4HandledErrorInfo = "Handle Debug Info";
            SysConfig.Specialized.Debugger.Name4ErrorInfo = "Error";

            SysConfig.Main.WindowTitle = "Art Lover's Puzzle Game Collection 1";

            SysConfig.FilesNFolders.DeployLocation = "";
            SysConfig.FilesNFolders.DeployLocationParent = "";
            SysConfig.FilesNFolders.FolderToSkipDeployment = "";
            
            SysConfig.Gui.Tooltip.Margins = 4;
            SysConfig.Gui.Tooltip.Font = "TOOLTIP_RSO";
            SysConfig.Gui.Tooltip.TextColor = Color.White;
            SysConfig.Gui.Label.Font = "LABEL_RSO";
            SysConfig.Gui.Label.TextColor = ColorHelper.ConvertFromHexOrName("#FFFFFF");

            SysConfig.Gui.Button.Font = "BUTTON_RSO";
            SysConfig.Gui.Button.TextColor = ColorHelper.ConvertFromHexOrName("#FFFFFF");
            SysConfig.Gui.Tip.Font = "TOOLTIP_RSO";

            SysConfig.Gui.DialogTitle.Font = "DIALOGTITLE_RSO";
            SysConfig.Gui.DialogTitle.TextColor = ColorHelper.ConvertFromHexOrName("#FFFFFF");

            SysConfig.Gui.Button.StandardButtonHeight = 75;

            SysConfig.Gui.Checkbox.FancyTint = ColorHelper.ConvertFromHexOrName("#7A435A");

            SysConfig.Gui.Common.TrueColor = ColorHelper.ConvertFromHexOrName("#FFFFFF");

            SysConfig.Gui.ScrollbarSlider.Tint = ColorHelper.ConvertFromHexOrName("#603446");
            // The scrollbar and its slider draw with the tintable colour set from SkinClassic,
            // tinted by the colour set on the line before each ColorsetName.
            SysConfig.Gui.ScrollbarSlider.ColorsetName = "tintable";

            SysConfig.Gui.Scrollbar.Tint = ColorHelper.ConvertFromHexOrName("#603446");
            SysConfig.Gui.Scrollbar.ColorsetName = "tintable";

            SysConfig.Gui.Tip.Tint = ColorHelper.ConvertFromHexOrName("#FFFFFF");
            SysConfig.Gui.Tip.FaceMargin = 4;

            SysConfig.Gui.Flyer.FaceMargin = 16;

            // The tooltip frame and face use drawing methods given by name, ButtonFrame and
            // ButtonFace, with the fancy_tooltip colour set in its HoveredUnpressed state. The
            // border is 4 on every side, while padding is 8 left and right, 0 at the top and 2 at
            // the bottom.
            SysConfig.Gui.Tooltip.FrameDrawingMethod = "ButtonFrame";
            SysConfig.Gui.Tooltip.ColorSet = "fancy_tooltip";
            SysConfig.Gui.Tooltip.ControlState = "HoveredUnpressed";
            SysConfig.Gui.Tooltip.FrameDrawingMethodParameter = "#FFFFFF";
            SysConfig.Gui.Tooltip.FrameTint = Color.White;
            SysConfig.Gui.Tooltip.FaceDrawingMethod = "ButtonFace";
            SysConfig.Gui.Tooltip.FaceDrawingMethodParameter = "#FFFFFF";
            SysConfig.Gui.Tooltip.FaceTint = Color.White;
            SysConfig.Gui.Tooltip.BorderLeft = 4;
            SysConfig.Gui.Tooltip.BorderTop = 4;
            SysConfig.Gui.Tooltip.BorderRight = 4;
            SysConfig.Gui.Tooltip.BorderBottom = 4;
            SysConfig.Gui.Tooltip.PaddingLeft = 8;
            SysConfig.Gui.Tooltip.PaddingTop = 0;
            SysConfig.Gui.Tooltip.PaddingRight = 8;
            SysConfig.Gui.Tooltip.PaddingBottom = 2;

            SysConfig.Scripts.OnEscOnce = "";
            SysConfig.Scripts.OnEscTwice = "";
            SysConfig.Scripts.OnFullscreenToggled = "";
            SysConfig.Scripts.OnKeyCharPress = "";
            
            // blackbackgroundblocker is a texture name registered in GuiTextures, so the tracer
            // background depends on that helper's registration.
            GameData.Singleton.Instance.GameData.Developer.TracerBackground = "blackbackgroundblocker";

            // Runs last so the refresh comes after every cursor and tooltip value above has been
            // assigned.
            GameScriptHandler.Modules.ScreensAndLayers.RefreshCursorAndTooltipLayer();
        }
    }
}
