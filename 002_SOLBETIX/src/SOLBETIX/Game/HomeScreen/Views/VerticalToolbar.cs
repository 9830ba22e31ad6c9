/*
 * Builds and removes a vertical toolbar panel on the home screen workbench with two icon buttons,
 * one opening the gallery and one opening best times. Load and Clear each switch to
 * WORKBENCH_HomeScreen and afterwards restore the previously active workbench. They share the
 * panel ID kept in PanelID.
 */
using DirectUI = GameScriptHandler.Modules.DirectUI;
using Workbench = GameScriptHandler.Modules.Workbench;

namespace SOLBETIX.Game.HomeScreen.Views
{
    static class VerticalToolbar
    {
        /// <summary>
        /// Holds the ID of the panel placed by the latest Load; a second Load without Clear
        /// overwrites it, so Clear then removes only the newest panel.
        /// </summary>
        static string PanelID = "";


        public static void Load(bool firstTime = false)
        {
            string oldWBName = Workbench.Management.GetName();

            Workbench.Management.Activate("WORKBENCH_HomeScreen");

            PanelID = Workbench.Frames.Panel.CreatePanel(1798, 154, GuiCommons.Types.EAnchorType.TopLeft, 90, 894,
                                                         GuiCommons.Types.EFaceDrawingMethod.InterpolateVertical, "#211218", 0.6f);
            // The panel gets z-index -10 right after creation, before any button is added to it.
            Workbench.Frames.Helpers.SetZIndex(PanelID, -10);


            // Buttons are 80 pixels square at x 5 and stacked 128 pixels apart, so the gallery
            // button sits at top 0 and best times at 128. The panel is placed in gui only after
            // both are added.
            int buttonTop = 0, buttonSize = 80, buttonSpace = 128;

            // Button 10: Gallery
            string btn10 = Workbench.Frames.Button.CreateButton(
                GuiCommons.LinkableAction.LinkedAction.FromAction(Game.Gallery.Controller.Begin),
                        true, 5, buttonTop, GuiCommons.Types.EAnchorType.TopLeft, buttonSize, buttonSize,
                        "fancy_button");
            Workbench.Frames.Helpers.SetBorderAuto(btn10, "fancy_button");
            string btn10FrontImage = Workbench.Content.Texture.CreateIconScaled("Icon:Gallery");
            Workbench.Frames.Helpers.Content(btn10, btn10FrontImage);
            string btn10Tooltip = SOLBETIX.CaligineNet.Prefabs.Windows.PartsFactory.CreateTooltipText(
                CaligineNet.Translators.Translator.Translate("tkeys.by_components.verticalToolbar1.btnShowGallery.tooltip"));
            Workbench.Frames.Helpers.Tooltip(btn10, btn10Tooltip);
            Workbench.Frames.Panel.ToPanel(PanelID, btn10);
            buttonTop += buttonSpace;

            // Button 11: Best times
            string btn11 = Workbench.Frames.Button.CreateButton(
                GuiCommons.LinkableAction.LinkedAction.FromAction(Game.BestTimes.Controller.Begin),
                        true, 5, buttonTop, GuiCommons.Types.EAnchorType.TopLeft, buttonSize, buttonSize,
                        "fancy_button");
            Workbench.Frames.Helpers.SetBorderAuto(btn11, "fancy_button");
            string btn11FrontImage = Workbench.Content.Texture.CreateIconScaled("Icon:Trophy");
            Workbench.Frames.Helpers.Content(btn11, btn11FrontImage);
            string btn11Tooltip = SOLBETIX.CaligineNet.Prefabs.Windows.PartsFactory.CreateTooltipText(
                CaligineNet.Translators.Translator.Translate("tkeys.by_components.verticalToolbar1.btnShowBestTimes.tooltip"));
            Workbench.Frames.Helpers.Tooltip(btn11, btn11Tooltip);
            Workbench.Frames.Panel.ToPanel(PanelID, btn11);
            buttonTop += buttonSpace;


            Workbench.Frames.Helpers.Place(PanelID, "gui");
            Workbench.Management.Activate(oldWBName);
        }


        public static void Clear()
        {
            string oldWBName = Workbench.Management.GetName();

            Workbench.Management.Activate("WORKBENCH_HomeScreen");
            // Removal goes through DirectUI on the gui layer where Load placed the panel, and
            // PanelID is reset to empty afterwards.
            DirectUI.Helpers.Remove(PanelID, "gui");
            PanelID = "";
            Workbench.Management.Activate(oldWBName);
        }
    }
}
