using SOLBETIX.CaligineNet.Translators;
using SOLBETIX.Configuration;
using SOLBETIX.Data.Queries;
using GameScriptHandler.Modules;
using GameScriptHandler.Modules.Workbench;
using GuiCommons.Types;
using System;
using SOLBETIX.Game.SoundAndMusic;
using DirectUI = GameScriptHandler.Modules.DirectUI;
using Workbench = GameScriptHandler.Modules.Workbench;

namespace SOLBETIX.Game.PuzzleSolved.Views
{
    /// <summary>
    /// Displays the "Congratulations!" banner at the puzzle complete screen.
    /// </summary>
    internal static class VictoryBanner
    {
        /// <summary>
        /// Holds the panel id from Load; Hide keeps it, and Clear sets it back to empty.
        /// </summary>
        static string PanelID = "";

        /// <summary>
        /// Shows a picture of a nice banner indicating the user has completed the puzzle.
        /// </summary>
        public static void Load()
        {
            // Activate workbench where the panel is to be created.
            string oldWorkbenchName = Workbench.Management.GetName();
            Workbench.Management.Activate("WORKBENCH_PuzzleSolved");


            // Create the panel itself.
            PanelID = Workbench.Frames.Panel.CreatePanel(0, 440, GuiCommons.Types.EAnchorType.TopLeft, 1920, 200, GuiCommons.Types.EFaceDrawingMethod.TintedColor, "fancy_button_tint", 0f);

            // Add tint to panel.
            var lBgTintColor = ColorHelper.ConvertFromHexOrName("#11FFFF");
            Workbench.Frames.Helpers.Tint(PanelID, lBgTintColor);


            //
            // Add the victory text to the panel.
            //
            string strVictory_Line1 = Translator.Translate("tkeys.by_frame.frame_victory.screen_textBand_01.text");
            string strVictory_Line2 = Translator.Translate("tkeys.by_frame.frame_victory.screen_textBand_02.text");

            // Override default settings for text object
            string format1 = string.Format(@"<Text><DisplayText>{0}</DisplayText><Font>DisplayTitle_RSO</Font></Text>", strVictory_Line1);
            string format2 = string.Format(@"<Text><DisplayText>{0}</DisplayText><Font>DisplaySubTitle_RSO</Font></Text>", strVictory_Line2);
            var completionTime = GetGameTimeAsString();

            string line1 = string.Format(format1, completionTime);
            string line2 = string.Format(format2, completionTime);

            // Create the text object.
            var lTextObject = Workbench.Content.Text.CreateText(
                string.Format(line1 + "<BreakLine/>" + line2, completionTime)
                , Colors.ToolbarLabelTextColor                                  // Text color
                , 0, 0,                                                         // position
                0,                                                              // height
                0,                                                              // width
                GuiCommons.Types.EVerticalAlignment.Middle,                     // centered vertically
                GuiCommons.Types.EHorizontalAlignment.Middle,                   // Center horizontally
                SysConfig.Gui.Label.Font
                );

            // Embed text into panel.
            Workbench.Frames.Helpers.Content(PanelID, lTextObject);


            // Set the panel to appear on top of the screen-filling zone created by the Autoadvancer.
            Workbench.Frames.Helpers.SetZIndex(PanelID, 1);
            Workbench.Frames.Helpers.Place(PanelID, "gui");


            // Play a fanfare sound.
            SoundAndMusic.Controller.PlaySoundFX(Sounds.SOUNT_GOOD_NEWS_FLYER, 1.0f);

            // Reset the active workbench.
            Workbench.Management.Activate(oldWorkbenchName);

        }

        /// <summary>
        /// Creates a formatted string of the game time in hh:mm:ss
        /// </summary>
        /// <returns></returns>
        private static string GetGameTimeAsString()
        {
            // The play time is taken as TimeSpan ticks (100 ns each). Only the Hours component is
            // shown, so whole days are dropped: 25 hours prints as 01:00:00.
            Int64 gameTime = ActiveCollectionItem.GetPlayTime();
            TimeSpan lTimeSpan = new TimeSpan(gameTime);
            return string.Format("{0:D2}:{1:D2}:{2:D2}", lTimeSpan.Hours, lTimeSpan.Minutes, lTimeSpan.Seconds);
        }

        /// <summary>
        /// Hides the banner panel.
        /// </summary>
        public static void Hide()
        {

            // Activate workbench where the panel was created.
            string oldWorkbenchName = Workbench.Management.GetName();
            Workbench.Management.Activate("WORKBENCH_PuzzleSolved");

            // This only hides the panel; PanelID is kept so Clear can still remove it.
            Workbench.Frames.Helpers.Visisble(PanelID, false);


            // Reset the active workbench.
            Workbench.Management.Activate(oldWorkbenchName);

        }

        /// <summary>
        /// Removes the panel in the workbench it was created in and empties PanelID.
        /// </summary>
        public static void Clear()
        {

            // Activate workbench where the panel was created.
            string oldWorkbenchName = Workbench.Management.GetName();
            Workbench.Management.Activate("WORKBENCH_PuzzleSolved");

            DirectUI.Helpers.Remove(PanelID, "gui");
            PanelID = "";

            // Reset the active workbench.
            Workbench.Management.Activate(oldWorkbenchName);

        }

    }
}
