/*
 * Script-facing operations on frames stored in the active workbench's FrameBench, each addressed
 * by the string id returned by the Zone creators. Every method fetches the frame afresh from
 * whichever bench is active at call time. Setters do nothing when that lookup yields null, and
 * getters return 0. Content and Tooltip bridge to the ContentBench and attach content made by the
 * AB creators. Place and Remove put a frame on, or take it off, a named layer of the active
 * screen. Size changes go through the frame's lock and unlock calls and are followed by Refresh,
 * while Destroy drops the id from the bench and disposes the frame.
 */
using System;
using GameData;
using GuiCommons;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using GuiControls;
using GuiControls.Controls;



namespace GameScriptHandler.Modules.Workbench.Frames
{
    public static class Helpers
    {

        /// <summary>
        /// The side name is lowercased first, so "Left" and "LEFT" both match, and a null name
        /// throws before the lookup. An unknown name throws NotImplementedException only when the
        /// frame exists. For a missing frame, every name, valid or not, returns 0.
        /// </summary>
        public static int GetBorder(string frameId, string sideName)
        {
            sideName = sideName.ToLowerInvariant();

            int result = 0;
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);

            if (frame != null)
            {
                switch (sideName)
                {
                    case "left":
                        result = frame.Border.Left;
                        break;
                    case "right":
                        result = frame.Border.Right;
                        break;
                    case "top":
                        result = frame.Border.Top;
                        break;
                    case "bottom":
                        result = frame.Border.Bottom;
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }

            return result;
        }

        /// <summary>
        /// Replaces the whole Border with a new Sides built from the single value. Unlike SetHeight
        /// and SetWidth, no Refresh follows.
        /// </summary>
        public static void SetBorder(string frameId, int value)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            if (frame == null) return;

            frame.Border = new Sides(value);
        }

        public static void SetBorder(string frameId, int left, int top, int right, int bottom)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            if (frame == null) return;

            frame.Border = new Sides(left, top, right, bottom);
        }

        /// <summary>
        /// Each side is the ButtonRectangles border for the named color set, times multiplier,
        /// rounded by Math.Round's default to-even rule before the int cast. For example, a border
        /// of 3 with multiplier 0.5 gives 1.5 and becomes 2, while 5 gives 2.5 and also becomes 2.
        /// The four lookups run before the frame null check, so they happen even for an unknown
        /// frame id.
        /// </summary>
        public static void SetBorderAuto(string frameId, string colosetName, float multiplier = 1f)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);

            var borders = ButtonRectangles.Instance;
            var left = (int)Math.Round(borders.GetColorSetBorder(colosetName, GuiCommons.Types.GUI.Enums.EPaddingSide.Left) * multiplier, 0);
            var top = (int)Math.Round(borders.GetColorSetBorder(colosetName, GuiCommons.Types.GUI.Enums.EPaddingSide.Top) * multiplier, 0);
            var right = (int)Math.Round(borders.GetColorSetBorder(colosetName, GuiCommons.Types.GUI.Enums.EPaddingSide.Right) * multiplier, 0);
            var bottom = (int)Math.Round(borders.GetColorSetBorder(colosetName, GuiCommons.Types.GUI.Enums.EPaddingSide.Bottom) * multiplier, 0);

            if (frame != null)
            {
                frame.Border = new Sides(left, top, right, bottom);
            }
        }

        /// <summary>
        /// Joins the two benches: the frame comes from FrameBench and the content from
        /// ContentBench. Init runs before the content is assigned. The content lookup result is
        /// assigned as returned, without a null check.
        /// </summary>
        public static void Content(string frameId, string contentId)
        {
            AllGameData gameData = GameData.Singleton.Instance.GameData;


            var frame = gameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            var content = gameData.WorkbenchManager.ActiveBench.ContentBench.Get(contentId);

            if (frame != null)
            {
                frame.Init();
                frame.Content = content;
            }
        }

        /// <summary>
        /// The bench entry is deleted before the null and disposal checks, so the id is removed
        /// even when the frame is missing or already disposed. Dispose is skipped for an already
        /// disposed frame. This method never calls RemoveComponent, so taking the frame off a layer
        /// is left to Remove.
        /// </summary>
        public static void Destroy(string frameId)
        {
            var gameData = GameData.Singleton.Instance.GameData;
            var frame = gameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            gameData.WorkbenchManager.ActiveBench.FrameBench.Delete(frameId);
            if (frame == null || frame.IsDisposed) return;

            frame.Dispose();
        }

        public static void Enabled(string frameId, bool enabled)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            if (frame == null) return;

            frame.Enabled = enabled;
        }

        /// <summary>
        /// Returns 0 for an unknown id, which a caller cannot tell apart from a real zero height.
        /// </summary>
        public static int GetHeight(string frameId)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            return frame?.Height ?? 0;
        }

        /// <summary>
        /// Height is set through LockHeight rather than a plain property, and Refresh follows.
        /// UnlockHeight is the matching call and takes min and max bounds instead.
        /// </summary>
        public static void SetHeight(string frameId, int height)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            if (frame == null) return;

            frame.LockHeight(height);
            frame.Refresh();
        }

        /// <summary>
        /// Without arguments the bounds are 0 and int.MaxValue. UnlockWidth has no such defaults.
        /// </summary>
        public static void UnlockHeight(string frameId, int min = 0, int max = int.MaxValue)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            if (frame == null) return;

            frame.UnlockHeight(min, max);
            frame.Refresh();
        }

        /// <summary>
        /// Returns 0 for an unknown id, the same value as a frame at left 0.
        /// </summary>
        public static int GetLeft(string frameId)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            return frame?.Left ?? 0;
        }

        /// <summary>
        /// The string overload sets LinkedAction, while the LinkedAction overload sets
        /// LinkedActionAlt. Neither overload touches the other property.
        /// </summary>
        public static void SetLinkedAction(string frameId, string linkedAction)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            if (frame != null)
            {
                frame.LinkedAction = linkedAction;
            }
        }

        public static void SetLinkedAction(string frameId, LinkedAction linkedAction)
        {
            var control = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            if (control != null)
            {
                control.LinkedActionAlt = linkedAction;
            }
        }

        /// <summary>
        /// The offsets are handed to the frame as given, and Refresh follows.
        /// </summary>
        public static void Offset(string frameId, int offsetX, int offsetY)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            if (frame != null)
            {
                frame.Offset(offsetX, offsetY);
                frame.Refresh();
            }
        }

        /// <summary>
        /// Adds the frame to a layer of the active screen keyed by frame.Id, then refreshes it and
        /// marks its content changed when content is set. layerName must resolve to a layer, since
        /// the result of GetLayerByCode is used directly. The frame stays in FrameBench, so Place
        /// and Remove can be repeated for the same id.
        /// </summary>
        public static void Place(string frameId, string layerName)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);

            if (frame != null)
            {
                var screen = ScreenData.Instance.ScreenFlowManager.ActiveScreen;
                var layer = screen.GetLayerByCode(layerName);
                layer.AddComponent(frame.Id, frame);

                frame.Refresh();
                frame.Content?.MarkAsChanged();
            }
        }

        /// <summary>
        /// Removes only the layer entry keyed by frame.Id. The frame stays registered in FrameBench
        /// and is not disposed, so it can be placed again or destroyed later.
        /// </summary>
        public static void Remove(string frameId, string layerName)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            if (frame != null)
            {
                var screen = ScreenData.Instance.ScreenFlowManager.ActiveScreen;
                var layer = screen.GetLayerByCode(layerName);
                layer.RemoveComponent(frame.Id);
            }
        }

        /// <summary>
        /// Runs the same tail as Place, Refresh and then MarkAsChanged on any content, but calls
        /// Init first and changes no layer.
        /// </summary>
        public static void Refresh(string frameId)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            if (frame != null)
            {
                frame.Init();
                frame.Refresh();
                frame.Content?.MarkAsChanged();
            }
        }

        /// <summary>
        /// This overload applies faceTint to both face and border; the next overload sets the two
        /// separately.
        /// </summary>
        public static void Tint(string frameId, GuiCommons.Types.Color faceTint)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);

            if (frame != null)
            {
                frame.FaceTintColor = faceTint;
                frame.BorderTintColor = faceTint;
            }
        }

        public static void Tint(string frameId, GuiCommons.Types.Color faceTint, GuiCommons.Types.Color borderTint)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);

            if (frame != null)
            {
                frame.FaceTintColor = faceTint;
                frame.BorderTintColor = borderTint;
            }
        }

        /// <summary>
        /// The tooltip is content from ContentBench, such as one made by the AB creators. It is
        /// assigned as returned, without a null check.
        /// </summary>
        public static void Tooltip(string frameId, string tooltipId)
        {
            AllGameData gameData = GameData.Singleton.Instance.GameData;

            var frame = gameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            var tooltip = gameData.WorkbenchManager.ActiveBench.ContentBench.Get(tooltipId);
            if (frame != null)
            {
                frame.Tooltip = tooltip;
            }
        }

        /// <summary>
        /// Sets Visible only, with no Refresh.
        /// </summary>
        public static void Visisble(string frameId, bool visible)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            if (frame == null) return;

            frame.Visible = visible;
        }

        public static int GetWidth(string frameId)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            return frame?.Width ?? 0;
        }

        /// <summary>
        /// Mirrors SetHeight: LockWidth, then Refresh.
        /// </summary>
        public static void SetWidth(string frameId, int width)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            if (frame == null) return;

            frame.LockWidth(width);
            frame.Refresh();
        }

        /// <summary>
        /// Unlike UnlockHeight, both bounds are required here.
        /// </summary>
        public static void UnlockWidth(string frameId, int min, int max)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            if (frame == null) return;

            frame.UnlockWidth(min, max);
            frame.Refresh();
        }

        public static void SetZIndex(string frameId, int zIndex)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);

            if (frame != null)
            {
                frame.ZIndex = zIndex;
            }
        }

        /// <summary>
        /// Returns 0 when the frame is missing, so 0 also serves as the not-found value.
        /// </summary>
        public static int GetZIndex(string frameId)
        {
            var frame = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);

            if (frame != null)
            {
                return frame.ZIndex;
            }

            return 0;
        }
    }
}
