/*
 * Drives game startup as a chain of small steps. Each step ends by handing the next method to
 * Calls.QueueSync or Calls.StartAsyncOperation instead of calling it directly. The first steps
 * build a clean screen, the layers, a tinted placeholder background, the low-resolution background
 * and the loading-screen labels through MainView. Five numbered parts then load fonts, GUI skins,
 * language, game data and sounds. Each part is followed by a _Loaded step that reports, updates
 * the loading screen and starts the next part, and the last step hands control to
 * WelcomeScreen.Controller.Begin. Later steps use what earlier ones created, so the chain order
 * must be kept.
 */
using GuiCommons.LinkableAction;
using System;
using System.Collections.Generic;

namespace SOLBETIX.Game.Preloader
{
    internal static class Controller
    {
        /// <summary>
        /// Entry point with the linked-action signature; none of its arguments are read. It starts
        /// performance index 1, which every summary report in the chain uses.
        /// </summary>
        public static void Begin(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Misc.Performance.Begin(1);
            Misc.Performance.MeasureAndReport("Game exe launched", 1);
            // These run inline in Begin, before any step of the chain is queued.
            Helpers.BrileDexSignalHandler.SetSignalHandler();
            Helpers.SpecialFolders.Load();
            // The identifier passed here selects the first case of PrepareStartup1's switch.
            Calls.QueueSync(PrepareStartup1, "PrepareStartup.SetCustomeScreenManager");
        }

        /// <summary>
        /// Runs twice, routed by linkedActionIdentifier. The first pass prepares a clean screen;
        /// the second, reached as that preparation's linked action, defines layers and the
        /// placeholder background.
        /// </summary>
        private static void PrepareStartup1(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            switch (linkedActionIdentifier)
            {
                case "PrepareStartup.SetCustomeScreenManager":
                    Misc.Performance.MeasureAndReport("First (black) render just finished", 1);
                    // PrepareACleanScreen gets a linked action back into this method with
                    // "PrepareStartup.Initialize", which is the only way the second case is
                    // reached.
                    Helpers.Layers.PrepareACleanScreen(LinkedAction.FromAction(PrepareStartup1, "PrepareStartup.Initialize"));
                    break;
                case "PrepareStartup.Initialize":
                    Misc.Performance.MeasureAndReport("Second (still black) render just finished", 1);
                    // Layers are defined first because the MainView calls that follow place
                    // sprites and labels on named layers such as "background_sprites" and "gui".
                    Helpers.Layers.Default_DefineLayers();
                    Misc.Performance.MeasureAndReport("Screen layers created (still second render)", 1);
                    Views.MainView.SetPreliminaryBackground();
                    Misc.Performance.MeasureAndReport("Dark blue background created based on the white background texture (still second render)", 1);
                    // The identifier is null here; the target does not read it.
                    Calls.QueueSync(PrepareStartup_LoadLorezBackground, null, null, null);
                    break;

                default:
                    // Any other identifier, null included, throws.
                    throw new NotImplementedException("Unexpected value");
            }
        }

        /// <summary>
        /// Adds the low-resolution background at z-index 10 over the tinted placeholder at 0. The
        /// placeholder stays until CreateLoadingScreen removes it in the next step.
        /// </summary>
        private static void PrepareStartup_LoadLorezBackground(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Misc.Performance.MeasureAndReport("Third render. The blue background must be visible now.", 1);
            Views.MainView.SetLoRezBackground();
            Misc.Performance.MeasureAndReport("Background sprite created (low-rez background) (still third render)", 1);
            Calls.QueueSync(PrepareStartup_OnBackgroundReady, "PrepareStartup.CreateLoadingScreen");
        }

        /// <summary>
        /// The labels must exist before text is put into them, and the basic font is loaded before
        /// SetInitialLoadingText creates the first text.
        /// </summary>
        private static void PrepareStartup_OnBackgroundReady(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Misc.Performance.MeasureAndReport("4th render. Background ready.", 1);

            Views.MainView.CreateLoadingScreen();
            Misc.Performance.MeasureAndReport("Loading screen GUI created.", 1);
            Misc.Performance.MeasureAndReport("Started loading basic font", 1);
            Helpers.Fonts.LoadBasicFont();
            Misc.Performance.MeasureAndReport("Basic font loaded", 1);

            Views.MainView.SetInitialLoadingText();

            // Tweens the background sprite that SetLoRezBackground created in the previous step,
            // so that step must come first.
            Views.MainView.QueueSwiperCreation();
            // From here the chain alternates: each part runs through StartAsyncOperation and ends
            // by queueing its _Loaded step with QueueSync, which starts the next part.
            Calls.StartAsyncOperation(Process_LoadAsyncParts_01, null, null, null);
        }

        public static void Process_LoadAsyncParts_01(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            //loads the necessary definitions and basic assets to begin the transition
            Misc.Performance.Begin(2);
            // Index 2 is restarted at the top of this part. The per-item "Started/Done" reports of
            // all later parts use it, while the part summaries stay on index 1.
            Misc.Performance.MeasureAndReport("Started loading DisplaySupraTitle fonts", 2);
            Helpers.Fonts.LoadAllDisplayTitle();
            Misc.Performance.MeasureAndReport("Loading DisplaySupraTitle fonts done", 2);
            Calls.QueueSync(Process_LoadAsyncParts_01_Loaded, null, null, null);
        }

        private static void Process_LoadAsyncParts_01_Loaded(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Misc.Performance.MeasureAndReport("Load async part 01 done", 1);
            // The title text is created in the "DisplaySupraTitle" font, whose loading part 01
            // reports just before this step.
            Views.MainView.ShowTitleInLoadingScreen();
            Calls.StartAsyncOperation(Process_LoadAsyncParts_02, null, null, null);
        }

        public static void Process_LoadAsyncParts_02(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            //loads the necessary definitions and basic assets to begin the transition
            Helpers.Fonts.LoadAllTooltip();
            // MainView.SetStatusText, called after part 04, creates text in the "Label" font, so
            // it depends on this part having run.
            Helpers.Fonts.LoadAllLabel();
            Helpers.Fonts.LoadAllButton();
            Helpers.Fonts.LoadDialogTitle();
            Helpers.Fonts.LoadAllDebugger();
            Helpers.Fonts.LoadDeveloper();

            Calls.QueueSync(Process_LoadAsyncParts_02_Loaded, null, null, null);
        }

        private static void Process_LoadAsyncParts_02_Loaded(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Misc.Performance.MeasureAndReport("Load async part 02 done", 1);
            Calls.StartAsyncOperation(Process_LoadAsyncParts_03, null, null, null);
        }

        public static void Process_LoadAsyncParts_03(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            LoadGui_LoadIcons();// GUI_HELPER_ICONS
            LoadGui_TexturesAndColors();
            LoadGui_ClassicFaces();
            LoadGui_FancyFaces();
            LoadGui_SetTranslatables();

            Calls.QueueSync(Process_LoadAsyncParts_03_Loaded, null, null, null);
        }

        private static void Process_LoadAsyncParts_03_Loaded(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Misc.Performance.MeasureAndReport("Load async part 03 done", 1);
            Calls.StartAsyncOperation(Process_LoadAsyncParts_04, null, null, null);
        }

        /// <summary>
        /// Runs only after part 03 has finished, so GUI translatables are loaded before the
        /// language data itself.
        /// </summary>
        private static void Process_LoadAsyncParts_04(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            LoadData_LoadLanguage();
            LoadData_LoadGameData();

            Calls.QueueSync(Process_LoadAsyncParts_04_Loaded, null, null, null);
        }

        private static void Process_LoadAsyncParts_04_Loaded(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Misc.Performance.MeasureAndReport("Load async part 04 done", 1);
            // The status text goes into the progress label created by CreateLoadingScreen, so that
            // step must have run earlier.
            Views.MainView.SetStatusText("...caching sounds...");
            Calls.StartAsyncOperation(Process_LoadAsyncParts_05, null, null, null);
        }

        private static void Process_LoadAsyncParts_05(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Misc.Performance.MeasureAndReport("Started caching sounds", 2);
            Helpers.SoundsCache.Load();
            // Sets the status text from inside this part, before the done report and before its
            // _Loaded step is queued.
            Views.MainView.SetStatusText("DONE");
            Misc.Performance.MeasureAndReport("Done caching sounds", 2);
            Calls.QueueSync(Process_LoadAsyncParts_05_Loaded, null, null, null);
        }

        private static void Process_LoadAsyncParts_05_Loaded(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Misc.Performance.MeasureAndReport("Load async part 05 done (caching sound). All pre-loading DONE", 1);
            // Passes a null caller, an empty identifier and null parameters. The preloader's
            // sprites and labels remain until Clear is called; nothing in this chain calls it.
            WelcomeScreen.Controller.Begin(null, "", null);
        }

        /// <summary>
        /// Each LoadGui_ and LoadData_ helper wraps its load calls in "Started/Done" report pairs
        /// on index 2, so the timing of each call is logged separately.
        /// </summary>
        private static void LoadGui_TexturesAndColors()
        {
            Misc.Performance.MeasureAndReport("Started loading guitextures", 2);
            Helpers.GuiTextures.Load();
            Misc.Performance.MeasureAndReport("Done loading guitextures", 2);
        }

        /// <summary>
        /// Cursor, icons and other skin images are timed as three separate report pairs.
        /// </summary>
        private static void LoadGui_LoadIcons()
        {
            Misc.Performance.MeasureAndReport("Started loading cursors", 2);
            Helpers.Icons.LoadCursor();
            Misc.Performance.MeasureAndReport("Done loading cursors", 2);

            Misc.Performance.MeasureAndReport("Started loading icons", 2);
            Helpers.Icons.LoadIcons();
            Misc.Performance.MeasureAndReport("Done loading icons", 2);

            Misc.Performance.MeasureAndReport("Started loading other skin images", 2);
            Helpers.OtherImages.Cache();
            Misc.Performance.MeasureAndReport("Done loading other skin images", 2);
        }

        private static void LoadData_LoadLanguage()
        {
            Misc.Performance.MeasureAndReport("Started loading language", 2);
            // Language data is read by CaligineNet's Translator from the file named in
            // Configuration.Files.LANGUAGE_FILE.
            CaligineNet.Translators.Translator.LoadData(Configuration.Files.LANGUAGE_FILE);
            Misc.Performance.MeasureAndReport("Done loading language", 2);
        }

        private static void LoadData_LoadGameData()
        {
            Misc.Performance.MeasureAndReport("Started loading game data", 2);
            Data.DataManager.Instance.LoadAtStartup();
            Misc.Performance.MeasureAndReport("Done loading game data", 2);
        }

        private static void LoadGui_ClassicFaces()
        {
            Misc.Performance.MeasureAndReport("Started loading classicFaces", 2);
            Helpers.SkinClassic.Load();
            Misc.Performance.MeasureAndReport("Done loading classicFaces", 2);
        }

        /// <summary>
        /// Each of the six fancy skin pieces gets its own report pair, in the order shown.
        /// </summary>
        private static void LoadGui_FancyFaces()
        {
            Misc.Performance.MeasureAndReport("Started loading fancy_button", 2);
            Helpers.SkinFancy.LoadFancyButton();
            Misc.Performance.MeasureAndReport("Done loading fancy_button", 2);

            Misc.Performance.MeasureAndReport("Started loading fancy_button_tint", 2);
            Helpers.SkinFancy.LoadFancyButtonTintable();
            Misc.Performance.MeasureAndReport("Done loading fancy_button_tint", 2);

            Misc.Performance.MeasureAndReport("Started loading fancy_form", 2);
            Helpers.SkinFancy.LoadFancyForm();
            Misc.Performance.MeasureAndReport("Done loading fancy_form", 2);

            Misc.Performance.MeasureAndReport("Started loading fancy_title", 2);
            Helpers.SkinFancy.LoadFancyTitle();
            Misc.Performance.MeasureAndReport("Done loading fancy_title", 2);

            Misc.Performance.MeasureAndReport("Started loading fancy_tooltip", 2);
            Helpers.SkinFancy.LoadFancyTooltip();
            Misc.Performance.MeasureAndReport("Done loading fancy_tooltip", 2);

            Misc.Performance.MeasureAndReport("Started loading fancy_checkbox", 2);
            Helpers.SkinFancy.LoadFancyCheckbox();
            Misc.Performance.MeasureAndReport("Done loading fancy_checkbox", 2);
        }

        private static void LoadGui_SetTranslatables()
        {
            Misc.Performance.MeasureAndReport("Started loading translatable", 2);
            Helpers.Translatables.Load();
            Misc.Performance.MeasureAndReport("Done loading translatable", 2);
        }

        /// <summary>
        /// Public linked-action handler that removes the preloader's visuals through
        /// MainView.Clear; none of its arguments are read.
        /// </summary>
        public static void Clear(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Misc.Performance.MeasureAndReport("Clearing", 1);
            Views.MainView.Clear();
            Misc.Performance.MeasureAndReport("Clearing done", 1);
        }

        private static void WAIT_A_BIT()
        {
            System.Threading.Thread.Sleep(2000);
        }
    }
}
