/*
 * Static helpers that build Workbench GUI parts with fixed anchors, alignments and styles. The
 * Create methods return the handle string from the underlying Frames or Content call, and
 * CreateStandardTip returns nothing and raises a tip through Tips. Each helper is a single call
 * with its settings fixed, except CreateButton, which creates the frame and then sets its border
 * on the handle it got back.
 */
using GuiCommons.Types;
using GuiCommons.LinkableAction;
using GameScriptHandler.Modules.Workbench;
using GameScriptHandler.Modules.Workbench.Frames;
using GameScriptHandler.Modules.Workbench.Content;
using SOLBETIX.Configuration;
using GameScriptHandler.Modules.Messages;
using Content = GameScriptHandler.Modules.Workbench.Content;
using Frames = GameScriptHandler.Modules.Workbench.Frames;

namespace SOLBETIX.CaligineNet.Prefabs.Windows
{
    public static class PartsFactory
    {
        /// <summary>
        /// Builds a button with a CenterStretch anchor and gives both calls the same "fancy_button"
        /// string; the border step needs the new handle, so it has to run after creation.
        /// </summary>
        public static string CreateButton(LinkedAction linkedAction, bool enabled, int left, int top, int width, int height)
        {
            string vButtonFrameHandle = Frames.Button.CreateButton(linkedAction, enabled, left, top,
                EAnchorType.CenterStretch, width, height, "fancy_button");
            Frames.Helpers.SetBorderAuto(vButtonFrameHandle, "fancy_button");
            return vButtonFrameHandle;
        }

        public static string CreateLabel(int left, int top, int width, int height)
        {
            // The label is drawn with the Border face method and the "TextureRed" string.
            return Frames.Label.CreateLabel(left, top, EAnchorType.CenterStretch, width, height, EFaceDrawingMethod.Border, "TextureRed");
        }

        public static string CreateTooltipText(string tooltipText)
        {
            // Tooltip text is white, left-aligned and has 5 on each of the four offsets, while
            // button and label text use 0 and center alignment.
            return Content.Text.CreateText(tooltipText, "#FFFFFF", 5, 5, 5, 5,
                EVerticalAlignment.Center, EHorizontalAlignment.Left, "TOOLTIP");
        }

        /// <summary>
        /// Takes a Color object, while CreateLabelText and CreateStandardTip take a hex string.
        /// </summary>
        public static string CreateButtonText(string buttonText, Color color)
        {
            return Content.Text.CreateText(buttonText, color, 0, 0, 0, 0,
                EVerticalAlignment.Center, EHorizontalAlignment.Center, "BUTTON");
        }

        public static string CreateLabelText(string labelText, string colorHex = "#FFFFFF")
        {
            return Content.Text.CreateText(labelText, ColorHelper.ConvertFromHex(colorHex), 0, 0, 0, 0,
                EVerticalAlignment.Center, EHorizontalAlignment.Center, "LABEL");
        }

        /// <summary>
        /// The colour hex is converted with ColorHelper, SysConfig.Main.MainCM and the standard tip
        /// texture are added, and the sound arguments are passed on unchanged (empty ids and volume
        /// 100 by default).
        /// </summary>
        public static void CreateStandardTip(string tipText, string colorHex = "#FFFFFF",
            string soundCM = "", string soundId = "", 
            float soundVolume = 100)
        {
            Tips.CreateTipFromTexture(tipText, ColorHelper.ConvertFromHex(colorHex), SysConfig.Main.MainCM,
                Graphics.STANDARD_TIP_TEXTURE, 450, 960, 540,
                EAnchorType.Center, EFaceDrawingMethod.Custom, "fancy_tooltip", 
                11360, soundCM, soundId, soundVolume, "tips_and_flyers");
        }
    }
}
