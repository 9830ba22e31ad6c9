/*
 * Creates horizontal scroll bars and an image label on the active workbench, and later reads or
 * changes a scroll bar's slider through the returned id. Each creator builds a control, configures
 * it and stores it in the active bench's FrameBench under its Id. The overloads that take names
 * parse them through Enums first. The other methods look the id up in that FrameBench and cast to
 * HScrollBar. When the id is absent or the frame is of another type, they do nothing or return 0.
 * Tooltip and slider content come from the active bench's ContentBench, looked up by id.
 */
using System;

using GameControls.Controls.CommonGui;
using GameData;
using GameScriptHandler.BrileDexHandlers;
using GameScriptHandler.BrileDexHandlers.Helpers;

using GuiCommons.LinkableAction;
using GuiCommons.Types;
using GuiControls.Controls;

namespace GameScriptHandler.Modules.Workbench.Frames
{
    public static class HScroll
    {
        /// <summary>
        /// CreateLabel builds a HighlightableDiscrete rather than a scroll bar; transparency
        /// defaults to 0f when omitted.
        /// </summary>
        public static string CreateLabel(
            int x, int y, string alignmentName, int width, int height,
            string drawingMethodName, string drawingMethodParameter,
            float transparency = 0f)
        {
            var anchorType = Enums.Parse_EAnchorType(alignmentName);

            var drawingMethod = Enums.Parse_EFaceDrawingMethod(drawingMethodName);

            return CreateLabel(x, y, anchorType, width, height, drawingMethod,
                drawingMethodParameter,
                transparency);
        }

        public static string CreateLabel(
            int x, int y, EAnchorType anchor, int width, int height,
            EFaceDrawingMethod drawingMethod, string drawingMethodParameter,
            float transparency = 0f
        )
        {
            var gameData = GameData.Singleton.Instance.GameData;
            var frame = new HighlightableDiscrete();
            frame.Anchor(x, y, anchor);
            frame.SetWidthAndHeight(width, height, true);
            // The frame drawing method is always None; only the face uses the caller's method and
            // parameter.
            frame.ApplyDrawingMethods(drawingMethod, drawingMethodParameter, EFrameDrawingMethod.None);
            frame.SetZeroBorders();
            frame.SetDefaultPaddings();

            frame.Transparency = transparency;

            // This creator registers the frame before calling Init.
            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(frame.Id, frame);
            frame.Init();
            return frame.Id;
        }

        public static string CreateHScroll(string linkedAction, int sliderW, int max,
            bool enabled, int X, int Y,
            string alignmentName, int width, int height,
            string colorsetName)
        {
            var anchorType = Enums.Parse_EAnchorType(alignmentName);

            return CreateHScroll(linkedAction, sliderW, max, enabled, X, Y, anchorType, width, height,
                colorsetName);
        }

        public static string CreateHScroll(string linkedAction, int sliderW, int max,
            bool enabled, int X, int Y,
            EAnchorType anchor, int width, int height,
            string colorsetName)
        {
            var gameData = GameData.Singleton.Instance.GameData;
            var frame = new HScrollBar(false);
            frame.Anchor(X, Y, anchor);
            frame.SetWidthAndHeight(width, height, true);
            // The bar itself stays disabled; the enabled argument is applied only to the slider
            // further down.
            frame.Enabled = false;
            frame.SetDefaultBorders();
            frame.SetZeroPaddings();
            frame.Visible = true;
            frame.ViewportSize = sliderW;
            // VirtualSize is the viewport plus max, e.g. sliderW 40 and max 100 give ViewportSize
            // 40 and VirtualSize 140.
            frame.VirtualSize = frame.ViewportSize + max;
            frame.ControlState = EControlState.Normal;
            frame.FrameDrawingMethod = EFrameDrawingMethod.Texture;
            frame.LinkedAction = linkedAction;

            frame.ColorSetName = colorsetName;
            // Tooltip is cleared here, so after Init the slider receives null from frame.Tooltip.
            frame.Tooltip = null;

            // Slider is read only after Init. The two Refresh calls bracket the slider settings,
            // so the bar is refreshed both before and after them.
            frame.Init();
            frame.Slider.Tooltip = frame.Tooltip;

            frame.Refresh();

            frame.Slider.Enabled = enabled;
            frame.Slider.Tooltip = frame.Tooltip;
            // DebugThumb is switched on for every bar created here; DebugThumbArea can switch it
            // off later.
            frame.Slider.DebugThumb = true;

            frame.Refresh();

            // Unlike CreateLabel, registration comes last, after Init and both refreshes.
            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(frame.Id, frame);
            return frame.Id;
        }

        /// <summary>
        /// Same as the string overload, but the action object is stored in LinkedActionAlt.
        /// </summary>
        public static string CreateHScroll(LinkedAction linkedActionAlt, int sliderW, int max,
            bool enabled, int X, int Y,
            EAnchorType anchor, int width, int height,
            string colorsetName)
        {
            var gameData = GameData.Singleton.Instance.GameData;
            var frame = new HScrollBar(false);
            frame.Anchor(X, Y, anchor);
            frame.SetWidthAndHeight(width, height, true);
            frame.Enabled = false;
            frame.SetDefaultBorders();
            frame.SetZeroPaddings();
            frame.Visible = true;
            frame.ViewportSize = sliderW;
            frame.VirtualSize = frame.ViewportSize + max;
            frame.ControlState = EControlState.Normal;
            frame.FrameDrawingMethod = EFrameDrawingMethod.Texture;
            frame.LinkedActionAlt = linkedActionAlt;

            frame.ColorSetName = colorsetName;
            frame.Tooltip = null;

            frame.Init();
            frame.Slider.Tooltip = frame.Tooltip;

            frame.Refresh();

            frame.Slider.Enabled = enabled;
            frame.Slider.Tooltip = frame.Tooltip;
            frame.Slider.DebugThumb = true;

            frame.Refresh();

            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(frame.Id, frame);
            return frame.Id;
        }


        public static int GetHscrollSlide(string frameId)
        {
            var control = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench
                    .Get(frameId)
                as HScrollBar;

            if (control != null)
            {
                // Rounds to a whole number using Math.Round's default half-to-even rule, e.g. 12.5
                // gives 12 and 13.5 gives 14.
                return (int) Math.Round(control.GetViewportSlide(), 0);
            }

            // A missing frame, or one that is not an HScrollBar, also yields 0, the same value as
            // a slide of 0.
            return 0;
        }

        public static void SetHscrollSlideAbsulute(string frameId, int value)
        {
            var control = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench
                    .Get(frameId)
                as HScrollBar;

            if (control != null)
            {
                // Passes the value straight to SetViewportSlide, with no range check here.
                control.SetViewportSlide(value);
            }
        }

        public static void SetHscrollSlidePercentage(string frameId, int value)
        {
            var control = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench
                    .Get(frameId)
                as HScrollBar;

            if (control != null)
            {
                // Same lookup, but the value goes to SetSliderPercentage instead.
                control.SetSliderPercentage(value);
            }
        }

        public static void SetHScrollSliderTooltip(string frameId, string tooltipId)
        {
            var gameData = GameData.Singleton.Instance.GameData;

            var frame = gameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            var tooltip = gameData.WorkbenchManager.ActiveBench.ContentBench.Get(tooltipId);

            // The tooltip is set on a frame of any type; only when the frame is an HScrollBar does
            // the slider get the same tooltip.
            if (frame != null)
            {
                frame.Tooltip = tooltip;
                var fushion = frame as HScrollBar;
                if (fushion != null)
                {
                    fushion.Slider.Tooltip = tooltip;
                }
            }
        }

        public static void SetHScrollSliderContent(string frameId, string contentId)
        {
            var gameData = GameData.Singleton.Instance.GameData;

            var frame = gameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            var content = gameData.WorkbenchManager.ActiveBench.ContentBench.Get(contentId);

            var fusion = frame as HScrollBar;
            if (fusion != null)
            {
                // Content is assigned whatever the lookup returned; the branch below then picks
                // the drawing methods from it.
                fusion.Slider.Content = content;
                // With content, the slider draws no frame; without content, it returns to a
                // Texture frame. The face is Color in both cases.
                if (content != null)
                {
                    fusion.Slider.FrameDrawingMethod = EFrameDrawingMethod.None;
                    fusion.Slider.FaceDrawingMethod = EFaceDrawingMethod.Color;
                }
                else
                {
                    fusion.Slider.FrameDrawingMethod = EFrameDrawingMethod.Texture;
                    fusion.Slider.FaceDrawingMethod = EFaceDrawingMethod.Color;
                }
            }
        }

        public static void CreateThumbArea(string frameId, int radiusHorizontal,
            int radiusVertical)
        {
            var control = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench
                    .Get(frameId)
                as HScrollBar;

            if (control != null)
            {
                control.Slider.ThumbRadiusHorizontal = radiusHorizontal;
                control.Slider.ThumbRadiusVertical = radiusVertical;
                // The thumb area is used only when both radii are nonzero. For example, (8, 6)
                // turns it on, while (8, 0) stores the radii but turns it off.
                control.Slider.UseThumbArea = (radiusHorizontal != 0 && radiusVertical != 0);
                // Only the slider is refreshed, not the whole bar.
                control.Slider.Refresh();
            }
        }

        public static void DebugThumbArea(string frameId, bool debugOn, string colorName)
        {
            var gameData = GameData.Singleton.Instance.GameData;
            // The colour is parsed before the lookup, so it is parsed even when no scroll bar is
            // found.
            var color = Enums.Parse_Color(colorName);
            var control = gameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId) as HScrollBar;

            if (control != null)
            {
                control.Slider.DebugThumb = debugOn;
                control.Slider.ThumbColor = color;
            }
        }
    }
}
