/*
 * Forwards rich-text layout and drawing to Engine3DMono.Helpers.AdvTexts.TextHelper2, passing
 * every argument as given. The List<Paragraph> is the shared input: PrepareLines, HAlign,
 * GetVShift, DrawRichText and CheckDrawables all take it, so the same list object reaches the
 * engine on each call. GetVShift returns an int that DrawRichText and CheckDrawables accept as
 * vShift, and those two methods take identical parameter lists. GetLineHeight and
 * SetTextShadowSize take no paragraphs.
 */
using System.Collections.Generic;
using Engine3DMono.Helpers.AdvTexts;
using GuiCommons.RichText;
using GuiCommons.Types;

namespace Engine3DProxy.Helpers
{
    public class TextHelper
    {
        public static int GetLineHeight(string fontName)
        {
            return Engine3DMono.Helpers.AdvTexts.TextHelper2.GetLineHeight(fontName);
        }

        /// <summary>
        /// Returns the Size that the engine computes for these paragraphs at maxTextWidth and
        /// hAlign.
        /// </summary>
        public static Size PrepareLines(List<Paragraph> paragraphs, int maxTextWidth, EHorizontalAlignment hAlign)
        {
            return Engine3DMono.Helpers.AdvTexts.TextHelper2.PrepareLines(paragraphs, maxTextWidth, hAlign);
        }

        public static void HAlign(List<Paragraph> paragraphs,
                                  int maxTextWidth,
                                  EHorizontalAlignment horizontalAlignment)
        {
            Engine3DMono.Helpers.AdvTexts.TextHelper2.HAlign(paragraphs, maxTextWidth, horizontalAlignment);
        }

        public static void DrawRichText(List<Paragraph> paragraphs,
                                        int x,
                                        int y,
                                        int width,
                                        int height,
                                        EVerticalAlignment verticalAlign,
                                        ContainerViewport containerViewport,
                                        int vShift)
        {
            Engine3DMono.Helpers.AdvTexts.TextHelper2.DrawRichText(paragraphs, x, y, width, height, verticalAlign, containerViewport, vShift);
        }

        /// <summary>
        /// Takes a single int, with no range check here.
        /// </summary>
        public static void SetTextShadowSize(int shadowSize)
        {
            Engine3DMono.Helpers.AdvTexts.TextHelper2.SetTextShadowSize(shadowSize);
        }

        public static void CheckDrawables(List<Paragraph> paragraphs,
                                          int x,
                                          int y,
                                          int width,
                                          int height,
                                          EVerticalAlignment verticalAlign,
                                          ContainerViewport containerViewport,
                                          int vShift)
        {
            Engine3DMono.Helpers.AdvTexts.TextHelper2.CheckDrawables(paragraphs, x, y, width, height, verticalAlign, containerViewport, vShift);
        }

        /// <summary>
        /// The result can be passed unchanged as vShift to DrawRichText or CheckDrawables with the
        /// same paragraphs, height and verticalAlign.
        /// </summary>
        public static int GetVShift(List<Paragraph> paragraphs,
                                    int height,
                                    EVerticalAlignment verticalAlign)
        {
            return Engine3DMono.Helpers.AdvTexts.TextHelper2.GetVShift(paragraphs, height, verticalAlign);
        }
    }
}
