using GameData;
using GameScriptHandler.BrileDexHandlers.Helpers;
using GuiCommons.Types;
using GuiCommons.Types.LayerTypes;
using GuiControls;
using GuiControls.Content;
using System;

namespace GameScriptHandler.Modules.Workbench.Content
{
    /// <summary>
    /// Builds text contents and registers each one under a new id in the active bench. The returned
    /// id is the only handle for later Tint or Destroy calls.
    /// </summary>
    public static class Text
    {
        /// <summary>
        /// Creates a new text to be added to the workbench.
        /// </summary>
        /// <param name="text">Text to be displayed.</param>
        /// <param name="textColorName">Textcolor in string, can be in hex or a keyword like "RED".</param>
        /// <param name="marginL">Left margin px</param>
        /// <param name="marginT">Top margin px</param>
        /// <param name="marginR">Right margin px</param>
        /// <param name="marginB">Bottom margin px</param>
        /// <param name="vAlignName">Vertical alignment of the content in the parent (frame), can be "Middle", "Bottom" or "Top". Any other value will be considered "Top"</param>
        /// <param name="hAlignName">Horizontal alignment of the content in the parent (frame), can be "Center", "Right" or "Left". Any other value will be considered "Left"</param>
        /// <param name="fontName">The name of a registered font.</param>
        public static string CreateText(
            string text,
            string textColorName,
            int marginL,
            int marginT,
            int marginR,
            int marginB,
            string vAlignName,
            string hAlignName,
            string fontName)
        {
            // Both alignments and the colour are converted from strings, then the fully typed
            // overload does the work. All CreateText overloads end there.
            EVerticalAlignment vAlign = Enums.Parse_EVerticalAlignment(vAlignName);
            EHorizontalAlignment hAlign = Enums.Parse_EHorizontalAlignment(hAlignName);
            Color textColor=Enums.Parse_Color(textColorName);
            return CreateText(text, textColor, marginL, marginT, marginR, marginB, vAlign, hAlign, fontName);
        }

        /// <summary>
        /// Creates a new text to be added to the workbench.
        /// </summary>
        /// <param name="text">Text to be displayed.</param>
        /// <param name="textColorName">Textcolor in string, can be in hex or a keyword like "RED".</param>
        /// <param name="marginL">Left margin px</param>
        /// <param name="marginT">Top margin px</param>
        /// <param name="marginR">Right margin px</param>
        /// <param name="marginB">Bottom margin px</param>
        /// <param name="vAlign">Vertical alignment of the content in the parent (frame).</param>
        /// <param name="hAlign">Horizontal alignment of the content in the parent (frame).</param>
        /// <param name="fontName">The name of a registered font.</param>
        public static string CreateText(
            string text,
            string textColorName,
            int marginL,
            int marginT,
            int marginR,
            int marginB,
            EVerticalAlignment vAlign,
            EHorizontalAlignment hAlign,
            string fontName)
        {
            // Only the colour needs converting here because the alignments are already typed.
            Color textColor = Enums.Parse_Color(textColorName);
            return CreateText(text, textColor, marginL, marginT, marginR, marginB, vAlign, hAlign, fontName);
        }

        /// <summary>
        /// Creates a new text to be added to the workbench.
        /// </summary>
        /// <param name="text">Text to be displayed.</param>
        /// <param name="textColor">Color of the text, used to support color codes in text.</param>
        /// <param name="marginL">Left margin px</param>
        /// <param name="marginT">Top margin px</param>
        /// <param name="marginR">Right margin px</param>
        /// <param name="marginB">Bottom margin px</param>
        /// <param name="vAlign">Vertical alignment of the content in the parent (frame).</param>
        /// <param name="hAlign">Horizontal alignment of the content in the parent (frame).</param>
        /// <param name="fontName">The name of a registered font.</param>
        public static string CreateText(
            string text,
            Color textColor,
            int marginL,
            int marginT,
            int marginR,
            int marginB,
            EVerticalAlignment vAlign,
            EHorizontalAlignment hAlign,
            string fontName)
        {
            AllGameData gData = GameData.Singleton.Instance.GameData;
            // The margins are passed in the order left, top, right, bottom to Sides. Reordering
            // the parameters here would silently swap sides.
            TextContent textCont = new TextContent()
            {
                Text = text,
                TextColor = textColor,
                VAlign = vAlign,
                HAlign = hAlign,
                Font = fontName,
                Margins = new Sides(marginL, marginT, marginR, marginB)
            };
            // A new GUID is generated on every call, so two identical texts still become two
            // separate entries with different ids.
            string id = Guid.NewGuid().ToString();
            // The content is stored in whichever bench is active now. Switching benches later does
            // not move it.
            gData.WorkbenchManager.ActiveBench.ContentBench.Set(id, textCont);
            return id;
        }

        /// <summary>
        /// Creates a new text to be added to the workbench, aligned top left.
        /// </summary>
        public static string CreateText(string text, Color textColor, int marginL, int marginT, int marginR, int marginB, string font)
        {
            // This shortcut fixes the alignment at Top and Left.
            return CreateText(text, textColor, marginL, marginT, marginR, marginB, EVerticalAlignment.Top, EHorizontalAlignment.Left, font);
        }

        /// <summary>
        /// Creates a new large text to be added to the workbench.
        /// </summary>
        /// <param name="text">Text to be displayed.</param>
        /// <param name="textColor">Color of the text, used to support color codes in text.</param>
        /// <param name="marginL">Left margin px</param>
        /// <param name="marginT">Top margin px</param>
        /// <param name="marginR">Right margin px</param>
        /// <param name="marginB">Bottom margin px</param>
        /// <param name="vAlign">Vertical alignment of the content in the parent (frame).</param>
        /// <param name="hAlign">Horizontal alignment of the content in the parent (frame).</param>
        /// <param name="fontName">The name of a registered font.</param>
        public static string CreateLargeText(
            string text,
            Color textColor,
            int marginL,
            int marginT,
            int marginR,
            int marginB,
            EVerticalAlignment vAlign,
            EHorizontalAlignment hAlign,
            string fontName)
        {
            // Same construction as CreateText, but it builds a LargeTextContent. No overload takes
            // colour or alignment as strings.
            AllGameData gData = GameData.Singleton.Instance.GameData;
            LargeTextContent ltextCont=new LargeTextContent()
            {
                Text = text,
                TextColor = textColor,
                VAlign = vAlign,
                HAlign = hAlign,
                Font = fontName,
                Margins = new Sides(marginL, marginT, marginR, marginB)
            };
            string id = Guid.NewGuid().ToString();
            gData.WorkbenchManager.ActiveBench.ContentBench.Set(id, ltextCont);
            return id;
        }
    }
}
