/*
 * Builds countdown and count-up clock controls, registers them on the active workbench and returns
 * their ids. Each overload that takes names parses its style, colour, alignment and drawing-method
 * names through Enums. It then forwards to the typed overload of the same name. The typed
 * overloads share one sequence: place and size the frame, then set drawing, borders and paddings,
 * then text content, then the action, time and style. Last they start the timer, store the frame
 * in FrameBench under its Id and call Init. A string action goes to LinkedAction and a
 * LinkedAction object goes to LinkedActionAlt.
 */
using GameControls.Controls.CommonGui;
using GameControls.UFactory.Content;
using GameData;
using GameScriptHandler.BrileDexHandlers;
using GameScriptHandler.BrileDexHandlers.Helpers;
using GuiCommons.Types;
using GuiCommons.LinkableAction;
using GuiControls.Content;
using GuiControls.Controls;


namespace GameScriptHandler.Modules.Workbench.Frames
{
    using EClockStyle =CountdownClock.EClockStyle;
    public static class CountDown
    {
        /// <summary>
        /// This overload only takes a string linkedAction, so it always reaches the typed overload
        /// that stores the action in LinkedAction, never in LinkedActionAlt.
        /// </summary>
        public static string CreateCountdown(
            string linkedAction, int milliseconds,
            string styleName,
            string fontColorName, string fontName, int x, int y, string alignmentName,
            int width, int height, string drawingMethodName, string drawingMethodParameter,
            float backcolorTransparency
        )
        {
            var style = Enums.Parse_EClockStyle(styleName);
            var fontColor = Enums.Parse_Color(fontColorName);
            var anchorType = Enums.Parse_EAnchorType(alignmentName);
            var drawingMethod = Enums.Parse_EFaceDrawingMethod(drawingMethodName);
            return CreateCountdown(linkedAction, milliseconds, style, fontColor, fontName, x, y,
                anchorType,
                width, height, drawingMethod, drawingMethodParameter, backcolorTransparency
            );
        }

        public static string CreateCountdown(
            string linkedAction, int milliseconds,
            EClockStyle style,
            Color fontColor, string fontName, int x, int y, EAnchorType anchorType,
            int width, int height, EFaceDrawingMethod drawingMethod, string drawingMethodParameter,
            float backcolorTransparency
        )
        {
            var gameData = GameData.Singleton.Instance.GameData;
            // Enabled is set in the initializer, before any layout, and this method does not
            // change it again.
            var frame = new CountdownClock { Enabled = true, };
            frame.Anchor(x, y, anchorType);
            frame.SetWidthAndHeight(width, height, false);
            // Only the face drawing method comes from the caller; the frame drawing method is
            // always None here.
            frame.ApplyDrawingMethods(drawingMethod, drawingMethodParameter,
                EFrameDrawingMethod.None
            );
            frame.Transparency = backcolorTransparency;
            frame.SetZeroBorders();
            frame.SetDefaultPaddings();
            // Placeholder text ".. : ..". The two casts below assume ForButtonText returns a
            // TextContent and would throw InvalidCastException otherwise.
            frame.Content = FctText.ForButtonText(".. : ..");
            ((TextContent) frame.Content).Font = fontName;
            ((TextContent) frame.Content).TextColor = fontColor;

            frame.Visible = true;
            frame.LinkedAction = linkedAction;
            // TimeSpanLeft takes the milliseconds argument unchanged, e.g. 90000 for a 90-second
            // count.
            frame.TimeSpanLeft = milliseconds;
            frame.ClockStyle = style;
            // The timer is started before the frame is registered and before Init, so it is
            // already running when the frame first appears in FrameBench.
            frame.StartTimer();

            // Registering under frame.Id is what lets later calls find the clock by the returned
            // id.
            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(frame.Id, frame);

            frame.Init();
            return frame.Id;
        }

        /// <summary>
        /// Variant for callers that hold a LinkedAction object rather than a script string. Nothing
        /// is parsed here, so the enum values must already be resolved.
        /// </summary>
        public static string CreateCountdown(
            LinkedAction linkedAction, int milliseconds,
            EClockStyle style,
            Color fontColor, string fontName, int x, int y, EAnchorType anchorType,
            int width, int height, EFaceDrawingMethod drawingMethod, string drawingMethodParameter,
            float backcolorTransparency
        )
        {
            var gameData = GameData.Singleton.Instance.GameData;
            var frame = new CountdownClock { Enabled = true, };
            frame.Anchor(x, y, anchorType);
            frame.SetWidthAndHeight(width, height, false);
            frame.ApplyDrawingMethods(drawingMethod, drawingMethodParameter,
                EFrameDrawingMethod.None
            );
            frame.Transparency = backcolorTransparency;
            frame.SetZeroBorders();
            frame.SetDefaultPaddings();
            frame.Content = FctText.ForButtonText(".. : ..");
            ((TextContent) frame.Content).Font = fontName;
            ((TextContent) frame.Content).TextColor = fontColor;

            frame.Visible = true;
            // Same sequence as the string overload, except the action object goes to
            // LinkedActionAlt instead of LinkedAction.
            frame.LinkedActionAlt = linkedAction;
            frame.TimeSpanLeft = milliseconds;
            frame.ClockStyle = style;
            frame.StartTimer();

            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(frame.Id, frame);

            frame.Init();
            return frame.Id;
        }

        /// <summary>
        /// Mirrors CreateCountdown's parsing overload, but forwards to the string-action
        /// CreateCountup, which builds a CountupClock.
        /// </summary>
        public static string CreateCountup(
            string linkedAction, int milliseconds,
            string styleName,
            string fontColorName, string fontName, int x, int y, string alignmentName,
            int width, int height, string drawingMethodName, string drawingMethodParameter,
            float backcolorTransparency
        )
        {
            var style = Enums.Parse_EClockStyle(styleName);
            var fontColor = Enums.Parse_Color(fontColorName);
            var anchorType = Enums.Parse_EAnchorType(alignmentName);
            var drawingMethod = Enums.Parse_EFaceDrawingMethod(drawingMethodName);
            return CreateCountup(linkedAction, milliseconds, style, fontColor, fontName, x, y,
                anchorType,
                width, height, drawingMethod, drawingMethodParameter, backcolorTransparency
            );
        }

        public static string CreateCountup(
            string linkedAction, int milliseconds,
            EClockStyle style,
            Color fontColor, string fontName, int x, int y, EAnchorType anchorType,
            int width, int height, EFaceDrawingMethod drawingMethod, string drawingMethodParameter,
            float backcolorTransparency
        )
        {
            var gameData = GameData.Singleton.Instance.GameData;
            // Differs from CreateCountdown only in the control type, CountupClock; TimeSpanLeft
            // still receives the milliseconds argument.
            var frame = new CountupClock { Enabled = true, };
            frame.Anchor(x, y, anchorType);
            frame.SetWidthAndHeight(width, height, false);
            frame.ApplyDrawingMethods(drawingMethod, drawingMethodParameter,
                EFrameDrawingMethod.None
            );
            frame.Transparency = backcolorTransparency;
            frame.SetZeroBorders();
            frame.SetDefaultPaddings();
            frame.Content = FctText.ForButtonText(".. : ..");
            ((TextContent) frame.Content).Font = fontName;
            ((TextContent) frame.Content).TextColor = fontColor;

            frame.Visible = true;
            frame.LinkedAction = linkedAction;
            frame.TimeSpanLeft = milliseconds;
            frame.ClockStyle = style;
            frame.StartTimer();

            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(frame.Id, frame);

            frame.Init();
            return frame.Id;
        }
        
        public static string CreateCountup(
            LinkedAction linkedAction, int milliseconds,
            EClockStyle style,
            Color fontColor, string fontName, int x, int y, EAnchorType anchorType,
            int width, int height, EFaceDrawingMethod drawingMethod, string drawingMethodParameter,
            float backcolorTransparency
        )
        {
            var gameData = GameData.Singleton.Instance.GameData;
            var frame = new CountupClock { Enabled = true, };
            frame.Anchor(x, y, anchorType);
            frame.SetWidthAndHeight(width, height, false);
            frame.ApplyDrawingMethods(drawingMethod, drawingMethodParameter,
                EFrameDrawingMethod.None
            );
            frame.Transparency = backcolorTransparency;
            frame.SetZeroBorders();
            frame.SetDefaultPaddings();
            frame.Content = FctText.ForButtonText(".. : ..");
            // Unlike the other three typed overloads, this one casts once and also aligns the text
            // left and bottom. Count-ups created through the string overloads keep whatever
            // alignment ForButtonText gave.
            var content = (TextContent) frame.Content;
            content.Font = fontName;
            content.TextColor = fontColor;
            content.HAlign = EHorizontalAlignment.Left;
            content.VAlign = EVerticalAlignment.Bottom;

            frame.Visible = true;
            frame.LinkedActionAlt = linkedAction;
            frame.TimeSpanLeft = milliseconds;
            frame.ClockStyle = style;
            frame.StartTimer();

            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(frame.Id, frame);

            frame.Init();
            return frame.Id;
        }
    }
}
