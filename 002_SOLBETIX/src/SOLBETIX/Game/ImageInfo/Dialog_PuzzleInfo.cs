/*
 * Builds and shows a dialog about the active collection item, with three labels stacked top to
 * bottom: a translated title-and-author line, a clickable thumbnail of the item's button image,
 * and translated info-and-credits text. Load reads settings and saves the current workbench. It
 * then creates an OK-only WindowDialog whose close action is wired back to that window, and
 * switches to the window's workbench so the labels are built there. Each Create helper adds a
 * label to the content container and advances a shared `top` offset passed by ref. Finally it
 * shows the window on the "dialogs" layer and restores the saved workbench. The static `_window`
 * is set by Load, read by every Create helper and cleared by OnCloseFancyWindow.
 */
using GuiCommons.Exceptions;
using GuiCommons.LinkableAction;
using System.Collections.Generic;
using System.Linq;
using GuiCommons.Types;
using GameScriptHandler.Modules;
using System.IO;
using Newtonsoft.Json;
using SOLBETIX.Game.SoundAndMusic;
using SOLBETIX.Game.WelcomeScreen;
using SOLBETIX.CaligineNet.Prefabs.Windows;
using SOLBETIX.CaligineNet.Translators;
using Workbench = GameScriptHandler.Modules.Workbench;

namespace SOLBETIX.Game.ImageInfo
{
    internal static class Controller
    {
        /// <summary>
        /// Linked-action entry point; its arguments are not used and it just builds and shows the
        /// dialog.
        /// </summary>
        public static void Begin(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Views.ImageInfoWindow.Load();
        }
    }
}

namespace SOLBETIX.Game.ImageInfo.Views
{
    internal static class ImageInfoWindow
    {
        private static string PanelID = "";

        /// <summary>
        /// Dialog currently built by Load; the Create helpers dereference it, so they only work
        /// after Load has assigned it, and closing sets it back to null.
        /// </summary>
        private static WindowDialog? _window;

        public static void Load()
        {
            PuzzleBoard.Settings.Read();
            SoundAndMusic.Controller.Read();


            // Saved so the caller's active workbench is restored after the window's own workbench
            // is activated for building content.
            string previousWorkbenchName = Workbench.Management.GetName();

            // The OK button takes a list action as its parent; the close action is added to it
            // now, but its Caller can only be set once the window exists.
            LinkedAction parent = LinkedAction.FromList([]);

            var closeWindowLA = LinkedAction.FromAction(OnCloseFancyWindow, []);
            parent.LinkedActionsList.Add(closeWindowLA);

            string title = Translator.Translate("tkeys.by_window.windowPuzzleInfo.WindowTitle");
            string okButtonText = Translator.Translate("tkeys.by_window.windowPuzzleInfo.OkButtonText");

            WindowDialog.GetPreferredSizes("medium-wide", out var windowWidth, out var windowHeight);
            _window = WindowDialog.CreateWindowOkOnly(windowWidth, windowHeight, title, okButtonText, "", parent);
            // OnCloseFancyWindow casts its caller to WindowDialog, so this assignment must happen
            // before the button can be pressed.
            closeWindowLA.Caller = _window;
            Workbench.Management.Activate(_window.WorkbenchName);

            var itemDesigned = SOLBETIX.Data.Queries.ActiveCollectionItem.GetDesignersData();

            // Running vertical offset inside the content container: each helper places its label
            // at `top` and then adds the label's measured height.
            int top = 0;
            // Labels span the container width minus the scrollbar width, e.g. a 800-wide container
            // with a 16-wide scrollbar gives 784.
            int fullWidth = Workbench.Frames.Helpers.GetWidth(_window.WindowContentContainerID) - SysConfig.Gui.Scrollbar.ScrollbarWidth;

            // ~~~ MAIN WORDS

            CreateMainTextLabel(itemDesigned, ref top, fullWidth);
            top += 24; // Margin

            // ~~~ THUMBNAIL

            CreateThumbnailLabel(itemDesigned, ref top, fullWidth);
            top += 24; // Margin

            // ~~~ INFO AND CREDITS

            CreateImageInfoLabel(itemDesigned, ref top, fullWidth);

            WindowDialog.Show(_window, "dialogs");
            Workbench.Management.Activate(previousWorkbenchName);
        }

        /// <summary>
        /// Centered label holding the title and author line. The label is created 200 high, its
        /// height is unlocked and its content set, and the height read back afterwards is what
        /// advances `top`. For example, top 0 and a measured height of 60 give 60, and the margin
        /// in Load then brings it to 84.
        /// </summary>
        private static void CreateMainTextLabel(
            SOLBETIX.Data.Serializable.GameDesignersData.PuzzleItem itemDesigned, ref int top, int fullWidth)
        {
            string mainText = GetSolvedItemMainTextAsString(itemDesigned);

            string labelTagID = Workbench.Content.Text.CreateText(mainText, SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, EVerticalAlignment.Middle, EHorizontalAlignment.Middle, SysConfig.Gui.Label.Font);
            string labelID = Workbench.Frames.Label.CreateLabel(0, top, EAnchorType.TopLeft, fullWidth, 200, EFaceDrawingMethod.Picture, "ABSENT", 0);
            Workbench.Frames.Helpers.UnlockHeight(labelID);
            Workbench.Frames.Helpers.Content(labelID, labelTagID);
            Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, labelID);

            int componentHeight = Workbench.Frames.Helpers.GetHeight(labelID);
            top = top + componentHeight;
        }

        /// <summary>
        /// Centered label whose content is a single image markup block. The button image is drawn
        /// at a fixed 518x291. Clicking it runs a forwardSignal script call that carries the
        /// solved-image path, the board's width and height, and the unzoom tooltip; hovering shows
        /// the zoom tooltip.
        /// </summary>
        private static void CreateThumbnailLabel(
            SOLBETIX.Data.Serializable.GameDesignersData.PuzzleItem itemDesigned, ref int top, int fullWidth)
        {
            string contentManager = SysConfig.Main.MainCM;
            string imageFolder = SOLBETIX.Configuration.Graphics.GAME_IMAGES_FOLDER;
            string imagePath = Path.Combine(itemDesigned.ImageFolder, itemDesigned.SolvedImage);

            const int THUMBNAIL_WIDTH = 518;
            // 518 x 9 / 16 = 291.375, truncated to 291, giving a 16:9 box.
            const int THUMBNAIL_HEIGHT = 291; // w/h == i16/i9

            // Board dimensions go only into the click action; they do not size the thumbnail.
            int imageWidth = itemDesigned.BoardWidth;
            int imageHeight = itemDesigned.BoardHeight;

            // Unlike imagePath, this path is rooted in GAME_IMAGES_FOLDER, because it is used as
            // the image resource shown in the label.
            string buttonImage = Path.Combine(SOLBETIX.Configuration.Graphics.GAME_IMAGES_FOLDER, itemDesigned.ImageFolder, itemDesigned.ButtonImage);
            string tooltipZoom = Translator.Translate("tkeys.utilities.click_to_zoom");
            string tooltipUnzoom = Translator.Translate("tkeys.utilities.click_to_unzoom");
            // The source rectangle (0,0,518,291) matches the display size, so that region of the
            // image is drawn without scaling; the string values are inserted into the markup as
            // they are.
            string mainText = Workbench.Content.Text.CreateText(
            $@"<Band><DisplayText><Image><CM>{contentManager}</CM><ResourceId>{buttonImage}</ResourceId><Width>{THUMBNAIL_WIDTH}</Width><Height>{THUMBNAIL_HEIGHT}</Height><SrcX>0</SrcX><SrcY>0</SrcY><SrcW>{THUMBNAIL_WIDTH}</SrcW><SrcH>{THUMBNAIL_HEIGHT}</SrcH><TintColor>#FFFFFF</TintColor><LinkedAction>modules.csforwarder.forwardSignal(2, ""{imagePath}"", {imageWidth}, {imageHeight}, ""{tooltipUnzoom}"");</LinkedAction><TooltipText>{tooltipZoom}</TooltipText><TooltipFont></TooltipFont><TooltipTextColor>#FFFFFF</TooltipTextColor><HoverColor>#FFEFD5</HoverColor></Image></DisplayText><Align>Center</Align></Band>",
            SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, EVerticalAlignment.Middle, EHorizontalAlignment.Middle, SysConfig.Gui.Label.Font);

            string labelID = Workbench.Frames.Label.CreateLabel(0, top, EAnchorType.TopLeft, fullWidth, 200, EFaceDrawingMethod.Picture, "ABSENT", 0);
            Workbench.Frames.Helpers.UnlockHeight(labelID);
            Workbench.Frames.Helpers.Content(labelID, mainText);
            Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, labelID);

            int componentHeight = Workbench.Frames.Helpers.GetHeight(labelID);
            top = top + componentHeight;
        }

        /// <summary>
        /// Top-left aligned label whose text is the translation of "tkeys." plus
        /// InfoAndCreditTextId, with its {{part:...}} markers filled in by DecodeInfoAndCredits.
        /// </summary>
        private static void CreateImageInfoLabel(
            SOLBETIX.Data.Serializable.GameDesignersData.PuzzleItem itemDesigned, ref int top, int fullWidth)
        {
            string labelTagID = Workbench.Content.Text.CreateText(
                DecodeInfoAndCredits(
                    Translator.Translate("tkeys." + itemDesigned.InfoAndCreditTextId),
                    itemDesigned.InfoAndCreditTextParts),
                SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, EVerticalAlignment.Top, EHorizontalAlignment.Left, SysConfig.Gui.Label.Font);
            string labelID = Workbench.Frames.Label.CreateLabel(0, top, EAnchorType.TopLeft, fullWidth, 200, EFaceDrawingMethod.Picture, "ABSENT", 0);
            Workbench.Frames.Helpers.UnlockHeight(labelID);
            Workbench.Frames.Helpers.Content(labelID, labelTagID);
            Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, labelID);

            int componentHeight = Workbench.Frames.Helpers.GetHeight(labelID);
            top = top + componentHeight;
        }

        /// <summary>
        /// This method uses a encoding that is non-standard, so as to handle tokens with content which otherwise
        /// could not have this content handled in a safe manner.
        /// As the translations are going to be modified with this content and as they are
        /// translations, the translations cannot be assumed to be safe content.
        /// The original string with the encodings below belongs to Translate(...), so first that string
        /// is created and then appended.
        /// The strings that are inserted in the string after translation does not receive the
        /// need for translation treatment after this initial translation.
        /// This method, so, takes the orignal translated string (encoded), and then decode it
        /// so that the information and credits are coomposed and returned as a regular text.
        /// The final string is to be embedded in a layout such as Band and DisplayText.
        /// </summary>
        /// <param name="encoded"></param>
        /// <param name="parts"></param>
        /// <returns></returns>
        private static string DecodeInfoAndCredits(string encoded, List<SOLBETIX.Data.Serializable.GameDesignersData.InfoTextParts> parts)
        {
            // Worked example: encoded "Photo {{part:p1:part}}" with a part p1 whose template is
            // "by {{param:exact:n:param}}" and parameter n = "X". The template first becomes "by
            // X", then the marker is replaced, giving "Photo by X".
            string result = encoded;
            foreach (var infoTextPart in parts)
            {
                string processedPart = infoTextPart.TextTemplate;
                {
                    bool go = true;
                    while (go)
                    {
                        // Each pass searches again from the start of the string, so text inserted
                        // by an earlier value is scanned too. The loop ends when no opening marker
                        // remains.
                        var indexOf1 = processedPart.IndexOf("{{param:");
                        if (indexOf1 >= 0)
                        {
                            // The closing marker is searched from the opening one onward. If it is
                            // missing, the loop stops and any remaining text, including the
                            // unmatched opening marker, is kept as is.
                            var indexOf2 = processedPart.IndexOf(":param}}", indexOf1);
                            if (indexOf2 >= 0)
                            {
                                var param = processedPart.Substring(indexOf1 + "{{param:".Length, indexOf2 - indexOf1 - "{{param:".Length);
                                // The segment before the first colon is the type and the next one
                                // is the parameter key; further segments are ignored. If there is
                                // no key segment, subsegments[1] throws IndexOutOfRangeException.
                                string[] subsegments = param.Split([":"], System.StringSplitOptions.None);
                                var type = subsegments[0];
                                string value;
                                switch (type)
                                {
                                    case "exact":
                                        {
                                            // First throws InvalidOperationException when no
                                            // parameter has this key; with duplicate keys, the
                                            // first one wins.
                                            value = infoTextPart.Parameters.First(x => x.Key == subsegments[1]).Value;
                                        }
                                        break;
                                    case "translate":
                                        {
                                            // For "translate" the parameter value is itself a key
                                            // suffix, so its translation, not the raw value, is
                                            // inserted.
                                            value = infoTextPart.Parameters.First(x => x.Key == subsegments[1]).Value;
                                            value = Translator.Translate("tkeys." + value);
                                        }
                                        break;
                                    default:
                                        throw new UnexpectedConditionException("Unknow string part parameter type " + type);
                                };

                                // Splices the value in place of the whole "{{param:...:param}}"
                                // span, e.g. "by {{param:exact:n:param}}!" becomes "by " + value +
                                // "!".
                                var outputFront = processedPart.Substring(0, indexOf1);
                                var outputRear = processedPart.Substring(indexOf2 + ":param}}".Length);
                                processedPart = outputFront + value + outputRear;
                            }
                            else
                            {
                                go = false;
                            }
                        }
                        else
                        {
                            go = false;
                        }
                    }
                }

                // Replace substitutes every occurrence of this part's marker; a part whose marker
                // does not appear changes nothing. Later parts also apply to text that earlier
                // parts inserted.
                var partEncoded = "{{part:" + infoTextPart.Key + ":part}}";
                result = result.Replace(partEncoded, processedPart);
            }
            return result;
        }


        /// <summary>
        /// Concatenates "by" and author with no space between them, so any spacing has to come from
        /// the translated "by" text.
        /// </summary>
        private static string GetSolvedItemMainTextAsString(SOLBETIX.Data.Serializable.GameDesignersData.PuzzleItem itemDesigned)
        {
            string title = Translator.Translate("tkeys." + itemDesigned.Title);
            string author = Translator.Translate("tkeys." + itemDesigned.Author);
            string by = Translator.Translate("tkeys.by_window.windowBestTimes.list.by");
            return title + "<LineStart/>" + by + author;
        }


        private static void OnCloseFancyWindow(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            var callerWindow = (WindowDialog)caller;
            WindowDialog.Hide(callerWindow, "dialogs");
            callerWindow.Destroy();
            _window = null;
        }
    }


}
