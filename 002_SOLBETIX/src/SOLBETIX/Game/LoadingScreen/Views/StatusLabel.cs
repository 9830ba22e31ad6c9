/*
 * Manages the loading screen's status label on its own workbench, "WORKBENCH_LoadingScreen". Each
 * method activates that workbench and then restores whichever one was active before.
 * CreateLoadingScreen stores the label ID that SetStatusText and Clear use, so it must run first.
 */
using GameScriptHandler.Modules;
using System.Collections.Generic;
using SOLBETIX.CaligineNet.Translators;
using DirectUI = GameScriptHandler.Modules.DirectUI;
using Workbench = GameScriptHandler.Modules.Workbench;

namespace SOLBETIX.Game.LoadingScreen.Views;

public static class StatusLabel
{
    private static string LabelProgressID;

    public static void CreateLoadingScreen()
    {
        string previousWorkbenchName = Workbench.Management.GetName();
        Workbench.Management.Activate("WORKBENCH_LoadingScreen");

        // A full-width 1920 band starting at y 710, 300 high, drawn with the
        // "blackbackgroundblocker" picture face and placed on the "gui" layer at z-index 2.
        LabelProgressID = Workbench.Frames.Label.CreateLabel(0, 710, GuiCommons.Types.EAnchorType.TopLeft, 1920, 300, GuiCommons.Types.EFaceDrawingMethod.Picture, "blackbackgroundblocker", 0.4f);
        Workbench.Frames.Helpers.SetZIndex(LabelProgressID, 2);
        Workbench.Frames.Helpers.Place(LabelProgressID, "gui");

        Workbench.Management.Activate(previousWorkbenchName);
    }

    public static void SetStatusText(string text)
    {
        string previousWorkbenchName = Workbench.Management.GetName();
        Workbench.Management.Activate("WORKBENCH_LoadingScreen");

        // Each call creates fresh text content and assigns it to the label, replacing the previous
        // text.
        string labelTagID = Workbench.Content.Text.CreateText(text, SOLBETIX.Configuration.Colors.LoadingScreenText, 0, 0, 0, 0, GuiCommons.Types.EVerticalAlignment.Middle, GuiCommons.Types.EHorizontalAlignment.Middle, "Label");
        Workbench.Frames.Helpers.Content(LabelProgressID, labelTagID);

        Workbench.Management.Activate(previousWorkbenchName);
    }

    public static void Clear()
    {
        string previousWorkbenchName = Workbench.Management.GetName();
        Workbench.Management.Activate("WORKBENCH_LoadingScreen");

        DirectUI.Helpers.Remove(LabelProgressID, "gui");
        // Clears the loading-screen workbench while it is active, before switching back.
        Workbench.Management.ClearActive();

        Workbench.Management.Activate(previousWorkbenchName);
    }
}
