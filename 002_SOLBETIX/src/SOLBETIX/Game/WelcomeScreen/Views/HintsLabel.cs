/*
 * Adds and removes a 1920x100 label anchored bottom-left at y 1080, showing a translated hint
 * whose key comes from the platform-specific accessor. Each method activates the welcome-screen
 * workbench and then restores the previous one, and Clear removes the label by the LabelID that
 * Load stored.
 */
using GuiCommons.Types;
using GameScriptHandler.Modules;
using GameScriptHandler.Modules.Workbench;
using Content = GameScriptHandler.Modules.Workbench.Content;
using DirectUI = GameScriptHandler.Modules.DirectUI;
using Frames = GameScriptHandler.Modules.Workbench.Frames;


namespace SOLBETIX.Game.WelcomeScreen.Views
{
    static class HintsLabel
    {
        private static string LabelID = "";


        public static void Load()
        {
            string oldBenchName = Management.GetName();
				          Management.Activate("WORKBENCH_WelcomeScreen");
				

            LabelID = Frames.Label.CreateLabel(0, 1080, EAnchorType.BottomLeft, 1920, 100, EFaceDrawingMethod.None, "ABSENT", 0.4f);
            string text = Content.Text.CreateText(CaligineNet.Translators.Translator.Translate(PlatformSpecific.Accessor.GetTranslationId("tkeys.WelcomeScreen.HintText.Text")),
			                                          Configuration.Colors.LoadingScreenText, 0, 0, 0, 0,
                                                      EVerticalAlignment.Middle, EHorizontalAlignment.Middle, "LabelSubNote");
            Frames.Helpers.Content(LabelID, text);
            Frames.Helpers.SetZIndex(LabelID, -10);
            Frames.Helpers.Place(LabelID, "gui");


            Management.Activate(oldBenchName);
        }


        public static void Clear()
        {
            string oldBenchName = Management.GetName();
            Management.Activate("WORKBENCH_WelcomeScreen");

            DirectUI.Helpers.Remove(LabelID, "gui");
            LabelID = "";

            Management.Activate(oldBenchName);
        }

    }
}
