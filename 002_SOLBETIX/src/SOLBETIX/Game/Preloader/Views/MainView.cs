/*
 * Builds and removes the preloader's visuals: full-screen background sprites, a swiping bar and
 * two labels on the "WORKBENCH_LOADER" workbench. Controller calls the methods in sequence:
 * placeholder background, low-resolution background, then CreateLoadingScreen. CreateLoadingScreen
 * removes the placeholder and creates the title and progress labels, keeping their IDs in static
 * fields. The text setters replace those labels' content, so they need CreateLoadingScreen to have
 * run. Clear removes the three sprites and both labels.
 */
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using System.Collections.Generic;

namespace SOLBETIX.Game.Preloader.Views
{
    public static class MainView
    {
        /// <summary>
        /// Sprite IDs reused by every create, tint, tween and Remove call below.
        /// </summary>
        private const string SPRITEID_PRELIMINARY_BACKGROUND = "BASIC_BACKGROUND";
        private const string SPRITEID_BACKGROUND = "BACKGROUND";
        private const string SPRITEID_SWIPING_BAR = "SWIPING_BAR";

        private const string WORK_BENCH_ID = "WORKBENCH_LOADER";

        /// <summary>
        /// Null until CreateLoadingScreen assigns them. SetInitialLoadingText,
        /// ShowTitleInLoadingScreen, SetStatusText and Clear all read them.
        /// </summary>
        private static string LabelTitleID;
        private static string LabelProgressID;

        /// <summary>
        /// A single white pixel texture is stretched to 1920×1080 at the origin, so the sprite's
        /// colour comes only from the tint. Z-index 0 keeps it below the low-resolution background
        /// at 10.
        /// </summary>
        public static void SetPreliminaryBackground()
        {
            GameScriptHandler.Modules.Sprites.FromStretchedImage(SPRITEID_PRELIMINARY_BACKGROUND, SysConfig.Main.MainCM, Configuration.Graphics.PIXEL_WHITE, 1920, 1080, 0, 0);
            GameScriptHandler.Modules.Sprites.SetTint(SPRITEID_PRELIMINARY_BACKGROUND, Configuration.Colors.LoadingScreenPreliminaryBackground);
            GameScriptHandler.Modules.Sprites.SetZIndex(SPRITEID_PRELIMINARY_BACKGROUND, 0);
            GameScriptHandler.Modules.Sprites.Layer(SPRITEID_PRELIMINARY_BACKGROUND, "background_sprites");
        }

        public static void SetLoRezBackground()
        {
            GameScriptHandler.Modules.Sprites.FromStretchedImage(SPRITEID_BACKGROUND, SysConfig.Main.MainCM, Configuration.Graphics.LOW_REZ_BACKGROUND_1, 1920, 1080, 0, 0);
            GameScriptHandler.Modules.Sprites.SetZIndex(SPRITEID_BACKGROUND, 10);
            GameScriptHandler.Modules.Sprites.Layer(SPRITEID_BACKGROUND, "background_sprites");
        }

        public static void CreateLoadingScreen()
        {
            GameScriptHandler.Modules.Sprites.Remove(SPRITEID_PRELIMINARY_BACKGROUND);
            // WORKBENCH_LOADER is activated before the labels are created; Clear activates the
            // same workbench again when it removes them.
            GameScriptHandler.Modules.Workbench.Management.Activate(WORK_BENCH_ID);
            // The title label is centred at (960, 490), where 960 is half the 1920 width, and
            // spans 1920×540. The progress label spans the full width starting at y 710.
            LabelTitleID = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel(960, 490, EAnchorType.AT_CENTER, 1920, 540, EFaceDrawingMethod.FDM_NONE, "ABSENT", 0f);
            LabelProgressID = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel(0, 710, EAnchorType.AT_TOP_LEFT, 1920, 300, EFaceDrawingMethod.FDM_FACE_PADDED, "blackbackgroundblocker", 0.4f);
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetZIndex(LabelProgressID, 2);
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Place(LabelTitleID, "gui");
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Place(LabelProgressID, "gui");
        }

        public static void SetInitialLoadingText()
        {
            var textID = GameScriptHandler.Modules.Workbench.Content.Text.CreateText("...", Configuration.Colors.LoadingScreenText, 0, 0, 0, 0, EVerticalAlignment.VA_CENTER, EHorizontalAlignment.HA_CENTER, "DEFAULT");
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(LabelTitleID, textID);
        }

        public static void QueueSwiperCreation()
        {
            // The tween's linked action calls PrepareStartup_SwipeLeftToRight with
            // "PrepareStartup.SwipeLeftToRight", which creates the swiping bar.
            GameScriptHandler.Modules.Sprites.QueueTween(SPRITEID_BACKGROUND, "", 60, 0, 0, 0f, 0f, 0, 0, LinkedAction.FromAction(PrepareStartup_SwipeLeftToRight, "PrepareStartup.SwipeLeftToRight"));
        }

        /// <summary>
        /// Dispatches on the identifier with independent if blocks; an identifier that matches none
        /// does nothing. The chain started here uses the first case and then "V1.SwipeLeft". The
        /// two V2 identifiers queue each other in a loop.
        /// </summary>
        public static void PrepareStartup_SwipeLeftToRight(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if (linkedActionIdentifier == "PrepareStartup.SwipeLeftToRight")
            {
                // The bar is 100 wide and placed at x −100, just off the left edge. Z-index 15
                // puts it above the background at 10.
                GameScriptHandler.Modules.Sprites.FromStretchedImage(SPRITEID_SWIPING_BAR, SysConfig.Main.MainCM, Configuration.Graphics.PIXEL_WHITE, 100, 1080, -100, 0);
                GameScriptHandler.Modules.Sprites.SetTint(SPRITEID_SWIPING_BAR, Configuration.Colors.LoadingScreenSwipeBar);
                GameScriptHandler.Modules.Sprites.SetZIndex(SPRITEID_SWIPING_BAR, 15);
                GameScriptHandler.Modules.Sprites.QueueTween(SPRITEID_SWIPING_BAR, "", 1, 0, 0, 0f, 0f, 0, 0, LinkedAction.FromAction(PrepareStartup_SwipeLeftToRight, "PrepareStartup.V1.SwipeLeft"));
                GameScriptHandler.Modules.Sprites.Layer(SPRITEID_SWIPING_BAR, "top_sprites");
            }
            if (linkedActionIdentifier == "PrepareStartup.V1.SwipeLeft")
            {
                // 2020 is the 1920 screen width plus the 100 bar width, the distance from x −100
                // to x 1920, past the right edge. The empty linked action ends the chain here.
                GameScriptHandler.Modules.Sprites.QueueTween(SPRITEID_SWIPING_BAR, "", 45, 2020, 0, 0f, 0f, 0, 0, "");
            }

            if (linkedActionIdentifier == "PrepareStartup.V2.SwipeLeft")
            {
                GameScriptHandler.Modules.Sprites.QueueTween(SPRITEID_SWIPING_BAR, "", 45, 2020, 0, 0f, 0f, 0, 0, LinkedAction.FromAction(PrepareStartup_SwipeLeftToRight, "PrepareStartup.V2.SwipeRight"));
            }
            if (linkedActionIdentifier == "PrepareStartup.V2.SwipeRight")
            {
                GameScriptHandler.Modules.Sprites.QueueTween(SPRITEID_SWIPING_BAR, "", 45, -2020, 0, 0f, 0f, 0, 0, LinkedAction.FromAction(PrepareStartup_SwipeLeftToRight, "PrepareStartup.V2.SwipeLeft"));
            }

            if (linkedActionIdentifier == "PrepareStartup.V3.SwipeLeft")
            {
                GameScriptHandler.Modules.Sprites.QueueTween("background_swiper", "", 45, 2020, 0, 0f, 0f, 0, 0, LinkedAction.FromAction(PrepareStartup_SwipeLeftToRight, "PrepareStartup.V3.JumpRight"));
            }
            if (linkedActionIdentifier == "PrepareStartup.V3.JumpRight")
            {
                GameScriptHandler.Modules.Sprites.QueueTween(SPRITEID_SWIPING_BAR, "", 0, -2020, 0, 0f, 0f, 0, 0, LinkedAction.FromAction(PrepareStartup_SwipeLeftToRight, "PrepareStartup.V3.SwipeLeft"));
            }
        }

        public static void ShowTitleInLoadingScreen()
        {
            // Replaces the "..." text in the title label with the formatted title.
            var textID = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(GetFullTitleWhileLoading(), Configuration.Colors.LoadingScreenText, 0, 0, 0, 0, EVerticalAlignment.VA_CENTER, EHorizontalAlignment.HA_CENTER, "DisplaySupraTitle");
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(LabelTitleID, textID);
        }

        private static string GetFullTitleWhileLoading()
        {
            // The template receives the version as {0} and the platform as {1}.
            return string.Format(Configuration.Strings.WHILE_LOADING_AT_STARTUP__MAIN_TEXT_TEMPLATE, Configuration.Strings.EXE_VERSION_NUMBER, Configuration.Strings.EXE_PLATFORM);
        }

        public static void SetStatusText(string text)
        {
            // Each call creates a new text and sets it as the progress label's content.
            var textID = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(text, Configuration.Colors.LoadingScreenText, 0, 0, 0, 0, EVerticalAlignment.VA_CENTER, EHorizontalAlignment.HA_CENTER, "Label");
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(LabelProgressID, textID);
        }

        public static void Clear()
        {
            GameScriptHandler.Modules.Sprites.Remove(SPRITEID_PRELIMINARY_BACKGROUND);
            GameScriptHandler.Modules.Sprites.Remove(SPRITEID_BACKGROUND);
            GameScriptHandler.Modules.Sprites.Remove(SPRITEID_SWIPING_BAR);

            // Saves the active workbench's name so it can be restored after the loader workbench
            // is activated to remove the labels and clear it.
            var prevWBName = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate(WORK_BENCH_ID);
            GameScriptHandler.Modules.DirectUI.Helpers.Remove(LabelTitleID, "gui");
            GameScriptHandler.Modules.DirectUI.Helpers.Remove(LabelProgressID, "gui");
            GameScriptHandler.Modules.Workbench.Management.ClearActive();
            GameScriptHandler.Modules.Workbench.Management.Activate(prevWBName);
        }
    }
}
