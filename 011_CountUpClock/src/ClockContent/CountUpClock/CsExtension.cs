/*
 * Creates clock contents and operates on them by id. The CreateContent overloads funnel into the
 * last one, which builds a Content, stores it in the active workbench's ContentBench under a new
 * GUID string and returns that string. Every other method looks the id up in whichever bench is
 * active at call time and, when the result is not a Content, returns without effect; GetTicks
 * returns 0 in that case.
 */
namespace ClockContent.CountUpClock
{
    public static class CsExtension
    {
        /// <summary>
        /// Parses the color and alignment names with the shared enum helpers and uses the
        /// configured common margin for all four sides.
        /// </summary>
        public static string CreateContent(string fontColorName, string fontName, string textFormatter, string vAlignName, string hAlignName)
        {
            var fontColor = GameScriptHandler.BrileDexHandlers.Helpers.Enums.Parse_Color(fontColorName);
            var vAlign = GameScriptHandler.BrileDexHandlers.Helpers.Enums.Parse_EVerticalAlignment(vAlignName);
            var hAlign = GameScriptHandler.BrileDexHandlers.Helpers.Enums.Parse_EHorizontalAlignment(hAlignName);

            var marginSize = SysConfig.Gui.Common.Margins;
            var marginSize2 = SysConfig.Gui.Common.Margins;
            var marginSize3 = SysConfig.Gui.Common.Margins;
            var marginSize4 = SysConfig.Gui.Common.Margins;

            return CreateContent(fontColor, fontName, textFormatter, marginSize, marginSize2, marginSize3, marginSize4, vAlign, hAlign);
        }
        /// <summary>
        /// Same as the string overload for callers that already hold typed values.
        /// </summary>
        public static string CreateContent(GuiCommons.Types.Color fontColor, string fontName, string textFormatter, GuiCommons.Types.EVerticalAlignment vAlign, GuiCommons.Types.EHorizontalAlignment hAlign)
        {
            var marginSize = SysConfig.Gui.Common.Margins;
            var marginSize2 = SysConfig.Gui.Common.Margins;
            var marginSize3 = SysConfig.Gui.Common.Margins;
            var marginSize4 = SysConfig.Gui.Common.Margins;

            return CreateContent(fontColor, fontName, textFormatter, marginSize, marginSize2, marginSize3, marginSize4, vAlign, hAlign);
        }


        public static string CreateContent(GuiCommons.Types.Color fontColor, string fontName, string textFormatter, int marginL, int marginT, int marginR, int marginB, GuiCommons.Types.EVerticalAlignment vAlign, GuiCommons.Types.EHorizontalAlignment hAlign)
        {
            var gd = GameData.Singleton.Instance.GameData;
            var nc = new Content()
            {
                TextFormat = textFormatter,
                TextColor = fontColor,
                VAlign = vAlign,
                HAlign = hAlign,
                Font = fontName,

                Margins = new GuiCommons.Types.Sides(marginL, marginT, marginR, marginB)
            };

            // Runs one update before storing, so the text is filled in and TotalTicks already
            // holds one frame's elapsed time.
            nc.UpdateContent();

            // A fresh GUID gives each clock a distinct key; callers need this string for every
            // later call.
            var id = System.Guid.NewGuid().ToString();
            gd.WorkbenchManager.ActiveBench.ContentBench.Set(id, nc);
            return id;
        }

        /// <summary>
        /// Ticks here are raw 100 ns units; the script layer converts milliseconds before calling
        /// the string overload.
        /// </summary>
        public static void AddEvent(string contentId, long ticks, GuiCommons.LinkableAction.LinkedAction linkedActionAlt)
        {
            var gd = GameData.Singleton.Instance.GameData;
            var c = gd.WorkbenchManager.ActiveBench.ContentBench.Get(contentId) as Content;
            if (c == null) return;
            c.AddEvent(ticks, linkedActionAlt);
        }

        public static void AddEvent(string contentId, long ticks, string linkedAction)
        {
            var gd = GameData.Singleton.Instance.GameData;
            var c = gd.WorkbenchManager.ActiveBench.ContentBench.Get(contentId) as Content;
            if (c == null) return;
            c.AddEvent(ticks, linkedAction);
        }

        public static void Stop(string contentId)
        {
            var gd = GameData.Singleton.Instance.GameData;
            var c = gd.WorkbenchManager.ActiveBench.ContentBench.Get(contentId) as Content;
            if (c == null) return;
            c.Stop();
        }

        public static void SetPaused(string contentId, bool paused)
        {
            var gd = GameData.Singleton.Instance.GameData;
            var c = gd.WorkbenchManager.ActiveBench.ContentBench.Get(contentId) as Content;
            if (c == null) return;
            c.SetPaused(paused);
        }

        public static void SetTicks(string contentId, long ticks)
        {
            var gd = GameData.Singleton.Instance.GameData;
            var c = gd.WorkbenchManager.ActiveBench.ContentBench.Get(contentId) as Content;
            if (c == null) return;
            // Only the count changes here; the text follows on the next update or measure, and due
            // events fire on the next unpaused update.
            c.TotalTicks = ticks;
        }

        public static long GetTicks(string contentId)
        {
            var gd = GameData.Singleton.Instance.GameData;
            var c = gd.WorkbenchManager.ActiveBench.ContentBench.Get(contentId) as Content;
            if (c == null) return 0L;
            return c.TotalTicks;
        }

        public static void ChangeFormat(string contentId, string format)
        {
            var gd = GameData.Singleton.Instance.GameData;
            var c = gd.WorkbenchManager.ActiveBench.ContentBench.Get(contentId) as Content;
            if (c == null) return;
            // The format takes effect the next time UpdateText runs; its placeholders receive
            // hours, minutes, seconds and milliseconds in that order.
            c.TextFormat = format;
        }

    }
}
