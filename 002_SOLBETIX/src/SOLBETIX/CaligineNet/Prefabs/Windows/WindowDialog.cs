/*
 * Builds centred modal dialog windows out of workbench frames and manages them per display layer.
 * A private builder sizes a transparent frame around the requested content panel and adds a
 * background, a title bar and a scroll panel for content, and the public factories then add one or
 * two buttons along the bottom. Each step runs with the window's own GUID-named workbench active,
 * and the previously active workbench is restored afterwards. The static Show and Hide route a
 * window through a per-layer WindowLayer, which hands out decreasing z-indexes and restacks one
 * shared translucent full-screen blocker next to the newest window. A window goes from created to
 * shown to hidden and then to Destroy: Show needs a hidden, undestroyed window, Hide needs a shown
 * one, and Destroy needs a hidden one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SOLBETIX.Configuration;
using SOLBETIX.Game;
using SOLBETIX.Misc;
using GameScriptHandler.Modules;
using GuiCommons;
using GuiCommons.Exceptions;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using DirectUI = GameScriptHandler.Modules.DirectUI;
using Workbench = GameScriptHandler.Modules.Workbench;

namespace SOLBETIX.CaligineNet.Prefabs.Windows {
    public sealed class WindowDialog {
        /// <summary>
        /// Margins between the background and the edge of the transparent frame: the frame is the
        /// background plus 100 on every side, and every child position below adds these offsets.
        /// </summary>
        private const int EXTRA_LEFT = 100;
        private const int EXTRA_TOP = 100;
        private const int EXTRA_RIGHT = 100;
        private const int EXTRA_BOTTOM = 100;

        /// <summary>
        /// Gap used between the title bar, content panel and button rows, and between them and the
        /// background's edges.
        /// </summary>
        private const int CONTROL_SPACING = 24;

        private const int TITLE_BUTTON_HEIGHT = 125;
        private const int TITLE_BUTTON_HEIGHT_REDUCTION = 0;
        private const int BUTTON_HEIGHT = 125;
        private const int BUTTON_HEIGHT_REDUCTION = 0;

        /// <summary>
        /// Fixed reference resolution, used both to centre the frame and to size the modal blocker;
        /// the window code does not query the display.
        /// </summary>
        private const int SCREEN_WIDTH = 1920;
        private const int SCREEN_HEIGHT = 1080;

        /// <summary>
        /// Assigned by Show from the layer's allocation; WindowLayer.RemoveFromLayer compares it
        /// with -200 to decide whether the blocker leaves the layer.
        /// </summary>
        public int ZIndex { get; private set; }

        /// <summary>
        /// IDs of frames and content created in the workbench named by WorkbenchName. Text, tooltip
        /// and button IDs stay null when that part is not created, and Destroy skips null ones.
        /// </summary>
        public string LayerName { get; private set; }
        public string WindowID { get; private set; }
        public string WindowBackgroundID { get; private set; }
        public string WindowContentContainerID { get; private set; }

        public string TitleBarID { get; private set; }
        public string TitleBarTextID { get; private set; }
        public string TitleBarTooltipID { get; private set; }

        public string Button1ID { get; private set; }
        public string Button1TextID { get; private set; }
        public string Button1TooltipID { get; private set; }
        public string Button2ID { get; private set; }
        public string Button2TextID { get; private set; }
        public string Button2TooltipID { get; private set; }

        /// <summary>
        /// Each instance gets its own workbench name from a new GUID, and every later operation on
        /// this window activates whatever value this holds.
        /// </summary>
        public string WorkbenchName { get; set; } = "gui.window." + Guid.NewGuid().ToString();

        /// <summary>
        /// Instances come only from the static Create* methods, so every WindowDialog has at least
        /// a frame, background, title bar and content panel.
        /// </summary>
        private WindowDialog() { }

        public static WindowDialog CreateWindowNoButton(int contentPanelWidth, int contentPanelHeight, string title) {
            return CreateWindow(contentPanelWidth, contentPanelHeight, title);
        }

        /// <summary>
        /// Builds the skeleton shared by every factory: size arithmetic, frame, background, title
        /// bar and content panel. It reserves buttonLinesCount rows of BUTTON_HEIGHT +
        /// CONTROL_SPACING at the bottom but creates no buttons. The caller's workbench is captured
        /// first and reactivated last, so factories that add buttons must activate WorkbenchName
        /// again themselves.
        /// </summary>
        private static WindowDialog CreateWindow(int contentPanelWidth, int contentPanelHeight, string title, int buttonLinesCount = 0) {
            WindowDialog result = new WindowDialog();
            string initialWorkbench = Workbench.Management.GetName();
            Workbench.Management.Activate(result.WorkbenchName);

            // Example: a 1000x400 content panel with one button row gives panels 24+1000+24 = 1048
            // wide and 24+125+24+400+24+149 = 746 high.
            int allPanelsWidth = CONTROL_SPACING + contentPanelWidth + CONTROL_SPACING;
            int allPanelsHeight = CONTROL_SPACING + TITLE_BUTTON_HEIGHT + CONTROL_SPACING + contentPanelHeight + CONTROL_SPACING + (buttonLinesCount * (BUTTON_HEIGHT + CONTROL_SPACING));

            // Created before the frame exists and attached to it further down. In the example it
            // sits at (124,124), 1000 wide, so it matches the content panel's width.
            result.TitleBarID = WindowComponentsFactory.CreateWindowTitlebar(true, EXTRA_LEFT + CONTROL_SPACING,
                                                                             EXTRA_TOP + CONTROL_SPACING, allPanelsWidth - (CONTROL_SPACING * 2),
                                                                             TITLE_BUTTON_HEIGHT);

            // Continuing the example, the frame is 1248x946 and is centred with margins
            // (1920-1248)/2 = 336 and (1080-946)/2 = 67. Integer division drops odd pixels, and a
            // frame larger than 1920x1080 gets a negative margin.
            int allWidth = EXTRA_LEFT + allPanelsWidth + EXTRA_RIGHT;
            int allHeight = EXTRA_TOP + allPanelsHeight + EXTRA_BOTTOM;
            int leftMargin = (SCREEN_WIDTH - allWidth) / 2;
            int topMargin = (SCREEN_HEIGHT - allHeight) / 2;

            // Top of the content panel, below the title bar and the spacings on both sides of it:
            // 100+24+125+24 = 273.
            int currentTop = EXTRA_TOP + CONTROL_SPACING + TITLE_BUTTON_HEIGHT + CONTROL_SPACING;

            // The frame is created at 0,0 and then moved to the centred position; every other part
            // is attached to it with ToPanel.
            result.WindowID = WindowComponentsFactory.CreateWindowFrame(allWidth, allHeight);
            Workbench.Frames.Helpers.Offset(result.WindowID, leftMargin, topMargin);

            result.WindowBackgroundID = WindowComponentsFactory.CreateWindowBackground(EXTRA_LEFT, EXTRA_TOP, allPanelsWidth, allPanelsHeight);
            // Within the frame the stack values are: background 1, content panel -2, buttons -99,
            // title bar -100. This puts the title bar and buttons at one end of the order and the
            // background at the other.
            Workbench.Frames.Helpers.SetZIndex(result.WindowBackgroundID, 1);
            Workbench.Frames.Panel.ToPanel(result.WindowID, result.WindowBackgroundID);

            Workbench.Frames.Helpers.SetZIndex(result.TitleBarID, -100);
            // An empty or null title leaves TitleBarTextID null, so Destroy has no title text to
            // remove.
            if (!string.IsNullOrEmpty(title)) {
                result.TitleBarTextID = WindowComponentsFactory.CreateWindowTitlebarText(title, "#FFF8DC");
                Workbench.Frames.Helpers.Content(result.TitleBarID, result.TitleBarTextID);
            }
            Workbench.Frames.Panel.ToPanel(result.WindowID, result.TitleBarID);

            // The caller fills this scroll panel through WindowContentContainerID; it gets exactly
            // the requested size.
            result.WindowContentContainerID = WindowComponentsFactory.CreateWindowContentPanel(EXTRA_LEFT + CONTROL_SPACING, currentTop, contentPanelWidth, contentPanelHeight);

            Workbench.Frames.Helpers.SetZIndex(result.WindowContentContainerID, -2);
            Workbench.Frames.Panel.ToPanel(result.WindowID, result.WindowContentContainerID);

            Workbench.Management.Activate(initialWorkbench);
            return result;
        }


        /// <summary>
        /// A single button of caller-chosen width, centred in the background, with its bottom edge
        /// CONTROL_SPACING above the background's bottom. The window's workbench is reactivated
        /// because CreateWindow has already restored the caller's, and AddButton1 creates into
        /// whichever workbench is active.
        /// </summary>
        public static WindowDialog CreateWindowOkOnly(int contentPanelWidth, int contentPanelHeight,
                                                      string title, string okText, string okTooltip, LinkedAction onOk,
                                                      int okWidth, bool okEnabled) {
            WindowDialog result = CreateWindow(contentPanelWidth, contentPanelHeight, title, 1);

            string initialWorkbench = Workbench.Management.GetName();
            Workbench.Management.Activate(result.WorkbenchName);
            int bgWidth = Workbench.Frames.Helpers.GetWidth(result.WindowBackgroundID);
            int bgHeight = Workbench.Frames.Helpers.GetHeight(result.WindowBackgroundID);

            // Example with the 1048x746 background and okWidth 400: left = 100 + 324 = 424 and top
            // = 100 + 746 - 149 = 697. That top is the content panel's bottom (273+400) plus one
            // spacing.
            int leftMarginOk = (bgWidth - okWidth) / 2;
            int left1 = EXTRA_LEFT + leftMarginOk;
            int top1 = EXTRA_TOP + bgHeight - (CONTROL_SPACING + BUTTON_HEIGHT);
            AddButton1(result, onOk, okEnabled, okText, okTooltip,
                       left1, top1, okWidth, BUTTON_HEIGHT);

            Workbench.Management.Activate(initialWorkbench);

            return result;
        }

        /// <summary>
        /// In this overload the button is as wide as the content panel and its left edge lines up
        /// with it. With a 1048 background and 1000 content width, left = 100 + 24 = 124.
        /// </summary>
        public static WindowDialog CreateWindowOkOnly(int contentPanelWidth, int contentPanelHeight,
                                              string title, string okText, string okTooltip, LinkedAction onOk,
                                              bool okEnabled) {
            WindowDialog result = CreateWindow(contentPanelWidth, contentPanelHeight, title, 1);

            string initialWorkbench = Workbench.Management.GetName();
            Workbench.Management.Activate(result.WorkbenchName);
            int bgWidth = Workbench.Frames.Helpers.GetWidth(result.WindowBackgroundID);
            int contentPanelInactualWidth = Workbench.Frames.Helpers.GetWidth(result.WindowContentContainerID);
            int bgHeight = Workbench.Frames.Helpers.GetHeight(result.WindowBackgroundID);


            int buttonWidth = contentPanelInactualWidth;
            int left1 = EXTRA_LEFT + (bgWidth - contentPanelInactualWidth) / 2;
            int top1 = EXTRA_TOP + bgHeight - (CONTROL_SPACING + BUTTON_HEIGHT);
            AddButton1(result, onOk, okEnabled, okText, okTooltip,
                       left1, top1, buttonWidth, BUTTON_HEIGHT);

            Workbench.Management.Activate(initialWorkbench);

            return result;
        }

        /// <summary>
        /// Convenience overload: a full-width, enabled button.
        /// </summary>
        public static WindowDialog CreateWindowOkOnly(int contentPanelWidth, int contentPanelHeight,
                                              string title, string okText, string okTooltip, LinkedAction onOk) {
            return CreateWindowOkOnly(contentPanelWidth, contentPanelHeight, title, okText, okTooltip,
                                      onOk, true);
        }

        #region fancy size

        /// <summary>
        /// Maps a preset name, compared case-insensitively, to a width and height pair and creates
        /// nothing. Any other name, null included, throws UnexpectedConditionException.
        /// </summary>
        public static void GetPreferredSizes(string size, out int windowWidth, out int windowHeight) {
            if (String.Equals(size, "medium", StringComparison.InvariantCultureIgnoreCase)) {
                windowWidth = 1200;
                windowHeight = 550;
            } else if (String.Equals(size, "medium-wide", StringComparison.InvariantCultureIgnoreCase)) {
                windowWidth = 1400;
                windowHeight = 550;
            } else if (String.Equals(size, "large", StringComparison.InvariantCultureIgnoreCase)) {
                windowWidth = 1600;
                windowHeight = 642;
            } else if (String.Equals(size, "larger", StringComparison.InvariantCultureIgnoreCase)) {
                windowWidth = 1800;
                windowHeight = 688;
            } else if (String.Equals(size, "small", StringComparison.InvariantCultureIgnoreCase)) {
                windowWidth = 900;
                windowHeight = 412;
            } else if (String.Equals(size, "small-wide", StringComparison.InvariantCultureIgnoreCase)) {
                windowWidth = 1400;
                windowHeight = 434;
            } else if (String.Equals(size, "semi-small", StringComparison.InvariantCultureIgnoreCase)) {
                windowWidth = 1200;
                windowHeight = 412;
            } else if (String.Equals(size, "special--confirm-reset", StringComparison.InvariantCultureIgnoreCase)) {
                windowWidth = 1000;
                windowHeight = 340;
            } else if (String.Equals(size, "smaller", StringComparison.InvariantCultureIgnoreCase)) {
                windowWidth = 800;
                windowHeight = 184;
            } else {
                throw new UnexpectedConditionException();
            }
        }
        #endregion

        /// <summary>
        /// Two buttons of caller-chosen widths on one row. The space left over in the background is
        /// split into three gaps: left of OK, between the buttons, and right of Cancel. Example:
        /// background 1048 with both buttons 400 wide gives gap 248/3 = 82, OK at 182 and Cancel at
        /// 100+1048-82-400 = 666. The middle gap is 84, so the truncation remainder lands there.
        /// </summary>
        public static WindowDialog CreateWindowOkCancel(int contentPanelWidth, int contentPanelHeight,
                                                        string title, string okText, string okTooltip, LinkedAction onOk,
                                                        int okWidth, bool okEnabled,
                                                        string cancelText, string cancelTooltip, LinkedAction onCancel,
                                                        int cancelWidth, bool cancelEnabled) {
            WindowDialog result = CreateWindow(contentPanelWidth, contentPanelHeight, title, 1);

            string initialWorkbench = Workbench.Management.GetName();
            Workbench.Management.Activate(result.WorkbenchName);
            int bgWidth = Workbench.Frames.Helpers.GetWidth(result.WindowBackgroundID);
            int contentPanelActualWidth = Workbench.Frames.Helpers.GetWidth(result.WindowContentContainerID);
            int bgHeight = Workbench.Frames.Helpers.GetHeight(result.WindowBackgroundID);


            int leftMarginOk = (bgWidth - okWidth - cancelWidth) / 3;
            int left1 = EXTRA_LEFT + leftMarginOk;
            int top1 = EXTRA_TOP + bgHeight - (CONTROL_SPACING + BUTTON_HEIGHT);
            // Cancel is positioned from the right edge, so the right gap is exactly leftMarginOk
            // wide.
            int left2 = EXTRA_LEFT + bgWidth - leftMarginOk - cancelWidth;
            int top2 = top1;
            AddButton1(result, onOk, okEnabled, okText, okTooltip,
                       left1, top1, okWidth, BUTTON_HEIGHT);
            // The second button takes the Wrong* tint and text colour, not the default pair.
            AddButton2(result, onCancel, cancelEnabled, cancelText, cancelTooltip,
                       left2, top2, cancelWidth, BUTTON_HEIGHT);

            Workbench.Management.Activate(initialWorkbench);
            return result;
        }

        /// <summary>
        /// Equal-width overload: each button is (content width - 24)/2. For content 1000 each
        /// button is 488 wide and the gap is (1048-976)/3 = 24, so OK sits at 124 and Cancel at
        /// 636. The pair then spans the content panel with one spacing between the buttons.
        /// </summary>
        public static WindowDialog CreateWindowOkCancel(int contentPanelWidth, int contentPanelHeight,
                                        string title, string okText, string okTooltip, LinkedAction onOk, bool okEnabled,
                                        string cancelText, string cancelTooltip, LinkedAction onCancel, bool cancelEnabled) {
            WindowDialog result = CreateWindow(contentPanelWidth, contentPanelHeight, title, 1);

            string initialWorkbench = Workbench.Management.GetName();
            Workbench.Management.Activate(result.WorkbenchName);
            int bgWidth = Workbench.Frames.Helpers.GetWidth(result.WindowBackgroundID);
            int contentPanelActualWidth = Workbench.Frames.Helpers.GetWidth(result.WindowContentContainerID);
            int bgHeight = Workbench.Frames.Helpers.GetHeight(result.WindowBackgroundID);


            int buttonWidth = (contentPanelActualWidth - CONTROL_SPACING) / 2;
            int okWidth = buttonWidth;
            int cancelWidth = buttonWidth;

            int leftMarginOk = (bgWidth - okWidth - cancelWidth) / 3;
            int left1 = EXTRA_LEFT + leftMarginOk;
            int top1 = EXTRA_TOP + bgHeight - (CONTROL_SPACING + BUTTON_HEIGHT);
            int left2 = EXTRA_LEFT + bgWidth - leftMarginOk - cancelWidth;
            int top2 = top1;
            AddButton1(result, onOk, okEnabled, okText, okTooltip,
                       left1, top1, buttonWidth, BUTTON_HEIGHT);
            AddButton2(result, onCancel, cancelEnabled, cancelText, cancelTooltip,
                       left2, top2, cancelWidth, BUTTON_HEIGHT);

            Workbench.Management.Activate(initialWorkbench);
            return result;
        }

        /// <summary>
        /// Convenience overload with both buttons enabled and equal widths.
        /// </summary>
        public static WindowDialog CreateWindowOkCancel(int contentPanelWidth, int contentPanelHeight,
                                                        string title, string okText, string okTooltip, LinkedAction onOk,
                                                        string cancelText, string cancelTooltip, LinkedAction onCancel) {
            return CreateWindowOkCancel(contentPanelWidth, contentPanelHeight, title,
                                        okText, okTooltip, onOk, true,
                                        cancelText, cancelTooltip, onCancel, true);
        }

        /// <summary>
        /// Creates the first button in the active workbench, stacks it at -99 and gives it the
        /// default tint. It then adds optional text and tooltip and attaches the button to the
        /// frame. An empty text or tooltip leaves the matching ID null.
        /// </summary>
        private static void AddButton1(WindowDialog window2Buttons, LinkedAction onClick, bool enabled,
                                       string text, string tooltip, int left, int top, int width, int height) {
            window2Buttons.Button1ID = PartsFactory.CreateButton(onClick, enabled,
                                                                 left, top, width, height);
            Workbench.Frames.Helpers.SetZIndex(window2Buttons.Button1ID, -99);
            Workbench.Frames.Helpers.Tint(window2Buttons.Button1ID,
                                          Colors.DefaultButtonTint);

            if (!String.IsNullOrEmpty(text)) {
                window2Buttons.Button1TextID = PartsFactory.CreateButtonText(text,
                                                                             Colors.DefaultButtonTextColor);
                Workbench.Frames.Helpers.Content(window2Buttons.Button1ID,
                                                 window2Buttons.Button1TextID);
            }

            if (!String.IsNullOrEmpty(tooltip)) {
                window2Buttons.Button1TooltipID = PartsFactory.CreateTooltipText(tooltip);
                Workbench.Frames.Helpers.Tooltip(window2Buttons.Button1ID,
                                                 window2Buttons.Button1TooltipID);
            }

            Workbench.Frames.Panel.ToPanel(window2Buttons.WindowID,
                                           window2Buttons.Button1ID);
        }

        /// <summary>
        /// Same steps as AddButton1 for the second slot; only the Wrong* tint and text colour
        /// differ.
        /// </summary>
        private static void AddButton2(WindowDialog window2Buttons, LinkedAction onClick, bool enabled,
                                       string text, string tooltip, int left, int top, int width, int height) {
            window2Buttons.Button2ID = PartsFactory.CreateButton(onClick, enabled,
                                                                 left, top, width, height);
            Workbench.Frames.Helpers.SetZIndex(window2Buttons.Button2ID, -99);
            Workbench.Frames.Helpers.Tint(window2Buttons.Button2ID,
                                          Colors.WrongButtonTint);

            if (!String.IsNullOrEmpty(text)) {
                window2Buttons.Button2TextID = PartsFactory.CreateButtonText(text,
                                                                             Colors.WrongButtonTextColor);
                Workbench.Frames.Helpers.Content(window2Buttons.Button2ID,
                                                 window2Buttons.Button2TextID);
            }

            if (!String.IsNullOrEmpty(tooltip)) {
                window2Buttons.Button2TooltipID = PartsFactory.CreateTooltipText(tooltip);
                Workbench.Frames.Helpers.Tooltip(window2Buttons.Button2ID,
                                                 window2Buttons.Button2TooltipID);
            }

            Workbench.Frames.Panel.ToPanel(window2Buttons.WindowID,
                                           window2Buttons.Button2ID);
        }

        /// <summary>
        /// A new window starts hidden and not destroyed. The checks below allow only shown to
        /// hidden to destroyed and reject repeats.
        /// </summary>
        private bool IsShown { get; set; }
        public bool IsDestroyed { get; private set;  }

        /// <summary>
        /// Reached through the static Show after the layer has registered the window and chosen
        /// zIndex; it places the frame tree on the named layer.
        /// </summary>
        private void Show(int zIndex, string layerName) {
            if (IsShown) {
                throw new UnexpectedConditionException("Window already shown!");
            }
            if (IsDestroyed) {
                throw new UnexpectedConditionException("Window already destroyed!");
            }
            string initialWorkbench = Workbench.Management.GetName();
            Workbench.Management.Activate(WorkbenchName);
            // Both values are kept: Hide removes the frame from the same layer, and the layer
            // later compares ZIndex.
            ZIndex = zIndex;
            Workbench.Frames.Helpers.SetZIndex(WindowID, zIndex);
            LayerName = layerName;
            Workbench.Frames.Helpers.Place(WindowID, LayerName);
            Workbench.Management.Activate(initialWorkbench);
            // Set only after every workbench call has returned, so an exception in between leaves
            // the window marked hidden.
            IsShown = true;
        }

        /// <summary>
        /// Reached through the static Hide after the layer has dropped the window. It takes the
        /// frame off the layer recorded by Show, and the frames stay alive for a later Show or
        /// Destroy.
        /// </summary>
        private void Hide() {
            if (!IsShown) {
                throw new UnexpectedConditionException("Window already hidden!");
            }
            if (IsDestroyed) {
                throw new UnexpectedConditionException("Window already destroyed!");
            }
            string initialWorkbench = Workbench.Management.GetName();
            Workbench.Management.Activate(WorkbenchName);
            Workbench.Frames.Helpers.Remove(WindowID, LayerName);
            Workbench.Management.ClearActive();
            Workbench.Management.Activate(initialWorkbench);
            IsShown = false;
        }

        /// <summary>
        /// Public, but only for hidden windows. Text and tooltip content is destroyed first, then
        /// the frames from the buttons and title bar inward to the frame itself. Each null or empty
        /// ID is skipped, which covers windows without title text or buttons.
        /// </summary>
        public void Destroy() {
            if (IsShown) {
                throw new UnexpectedConditionException("Can't destroy visible windows!");
            }
            if (IsDestroyed) {
                throw new UnexpectedConditionException("Window already destroyed!");
            }
            string initialWorkbench = Workbench.Management.GetName();
            Workbench.Management.Activate(WorkbenchName);
            if (!string.IsNullOrEmpty(Button2TooltipID)) {
                Workbench.Content.Helpers.Destroy(Button2TooltipID);
            }
            if (!string.IsNullOrEmpty(Button2TextID)) {
                Workbench.Content.Helpers.Destroy(Button2TextID);
            }
            if (!string.IsNullOrEmpty(Button1TooltipID)) {
                Workbench.Content.Helpers.Destroy(Button1TooltipID);
            }
            if (!string.IsNullOrEmpty(Button1TextID)) {
                Workbench.Content.Helpers.Destroy(Button1TextID);
            }
            if (!string.IsNullOrEmpty(TitleBarTooltipID)) {
                Workbench.Content.Helpers.Destroy(TitleBarTooltipID);
            }
            if (!string.IsNullOrEmpty(TitleBarTextID)) {
                Workbench.Content.Helpers.Destroy(TitleBarTextID);
            }
            if (!String.IsNullOrEmpty(Button2ID)) {
                Workbench.Frames.Helpers.Destroy(Button2ID);
            }
            if (!String.IsNullOrEmpty(Button1ID)) {
                Workbench.Frames.Helpers.Destroy(Button1ID);
            }
            if (!String.IsNullOrEmpty(TitleBarID)) {
                Workbench.Frames.Helpers.Destroy(TitleBarID);
            }
            if (!String.IsNullOrEmpty(WindowContentContainerID)) {
                Workbench.Frames.Helpers.Destroy(WindowContentContainerID);
            }
            if (!String.IsNullOrEmpty(WindowBackgroundID)) {
                Workbench.Frames.Helpers.Destroy(WindowBackgroundID);
            }
            if (!String.IsNullOrEmpty(WindowID)) {
                Workbench.Frames.Helpers.Destroy(WindowID);
            }
            // Flagged before the workbench calls that follow, so a throw in ClearActive or
            // Activate still leaves the window marked destroyed.
            IsDestroyed = true;
            Workbench.Management.ClearActive();
            Workbench.Management.Activate(initialWorkbench);
        }

        #region WindowManager

        /// <summary>
        /// Static registry shared by all windows, one WindowLayer per layer name. An entry is
        /// created on the first Show or Hide for that name, and ResetLayers empties the registry.
        /// </summary>
        private static readonly Dictionary<string, WindowLayer> _managedLayers = new Dictionary<string, WindowLayer>();

        /// <summary>
        /// The layer allocates the z-index and restacks the blocker before the window's own state
        /// checks run. A window already tracked on the same layer makes the layer's Dictionary.Add
        /// throw first.
        /// </summary>
        public static void Show(WindowDialog window, string layerName) {
            if (!_managedLayers.ContainsKey(layerName)) {
                WindowLayer newLayer = new WindowLayer(layerName);
                _managedLayers.Add(layerName, newLayer);
            }

            int windowZIndex;
            _managedLayers[layerName].PlaceOnLayer(window, out windowZIndex);

            window.Show(windowZIndex, layerName);
        }

        /// <summary>
        /// The named layer drops the window by WindowID and restacks the blocker. Then the window's
        /// own Hide takes it off the layer it recorded in Show.
        /// </summary>
        public static void Hide(WindowDialog window, string layerName) {
            if (!_managedLayers.ContainsKey(layerName)) {
                WindowLayer newLayer = new WindowLayer(layerName);
                _managedLayers.Add(layerName, newLayer);
            }

            _managedLayers[layerName].RemoveFromLayer(window);

            window.Hide();
        }

        /// <summary>
        /// Hides and destroys every tracked window on every layer, then forgets the layers so the
        /// next Show starts with a fresh WindowLayer and a new blocker.
        /// </summary>
        public static void ResetLayers() {
            foreach (string layerName in _managedLayers.Keys.ToArray()) {
                _managedLayers[layerName].ResetLayer();
            }
            _managedLayers.Clear();
        }

        #region Layer

        /// <summary>
        /// Keeps one z-index stack per layer. _windowsCount starts at REFERENCE_NUMBER, which means
        /// empty, and rises by one per shown window. A window gets -2*count, and the shared blocker
        /// gets the newest window's value plus one.
        /// </summary>
        private class WindowLayer {
            private const int REFERENCE_NUMBER = 100;
            private const float BACKGROUND_BLOCKER_TRANSPARENCY = 0.265f;

            public string TargetLayer { get; }

            /// <summary>
            /// A workbench of its own, separate from every window's, which holds the blocker frame.
            /// </summary>
            public string WorkbenchName { get; set; } = "gui.window-manager." + Guid.NewGuid().ToString();
            private int _windowsCount = REFERENCE_NUMBER;
            /// <summary>
            /// Empty until the first window arrives. It is not reset when the last window leaves,
            /// but it is overwritten when a window next arrives at count 100.
            /// </summary>
            private string _backgroundBlockerID = "";
            /// <summary>
            /// Keyed by WindowID, so one window cannot be tracked twice on the same layer.
            /// </summary>
            private readonly Dictionary<string, WindowDialog> _trackedWindows = new Dictionary<string, WindowDialog>();

            public WindowLayer(string targetLayer) {
                TargetLayer = targetLayer;
            }

            public void PlaceOnLayer(WindowDialog window, out int windowZIndex) {
                string initialWorkbench = Workbench.Management.GetName();
                Workbench.Management.Activate(WorkbenchName);

                _trackedWindows.Add(window.WindowID, window);

                // Example: the first window gets -200 and the blocker -199. The second gets -202
                // and the blocker moves to -201, between the two windows. The third gets -204 and
                // the blocker moves to -203.
                windowZIndex = (-1 * _windowsCount * 2);
                int backgroundBlockerZIndex = windowZIndex + 1;

                // Count 100 means no window is on the layer, so a 1920x1080 blocker with
                // transparency 0.265 is created and placed. Later windows only restack it.
                if (_windowsCount == REFERENCE_NUMBER) {
                    _backgroundBlockerID = Workbench.Frames.ModalBackground.CreateModalBackground(0, 0,
                                                                                                 "TopLeft",
                                                                                                 SCREEN_WIDTH,
                                                                                                 SCREEN_HEIGHT,
                                                                                                 "BuiltInColor",
                                                                                                 "blackbackgroundblocker",
                                                                                                 BACKGROUND_BLOCKER_TRANSPARENCY);
                    Workbench.Frames.Helpers.SetZIndex(_backgroundBlockerID, backgroundBlockerZIndex);
                    Workbench.Frames.Helpers.Place(_backgroundBlockerID, TargetLayer);
                } else {
                    Workbench.Frames.Helpers.SetZIndex(_backgroundBlockerID, backgroundBlockerZIndex);
                }

                Workbench.Management.Activate(initialWorkbench);
                // Incremented last, so the z-index above comes from the count before this window
                // was added.
                _windowsCount++;
            }

            /// <summary>
            /// Undoes PlaceOnLayer. After the decrement, -2*count+3 is the newest remaining
            /// window's z plus one. Example: with two windows (count 102), removing the -202 window
            /// leaves count 101 and puts the blocker at -199, next to the -200 window.
            /// </summary>
            public void RemoveFromLayer(WindowDialog window) {
                string initialWorkbench = Workbench.Management.GetName();
                Workbench.Management.Activate(WorkbenchName);

                _windowsCount--;

                _trackedWindows.Remove(window.WindowID);
                int backgroundBlockerZIndex = (-2 * _windowsCount) + 3;

                // The blocker leaves the layer only when the removed window holds -200, the
                // z-index given to the window placed on an empty layer. Any other removal restacks
                // it.
                if (window.ZIndex == -1*2*REFERENCE_NUMBER) {
                    DirectUI.Helpers.Remove(_backgroundBlockerID, TargetLayer);
                    Workbench.Management.ClearActive();
                } else {
                    Workbench.Frames.Helpers.SetZIndex(_backgroundBlockerID, backgroundBlockerZIndex);
                }

                Workbench.Management.Activate(initialWorkbench);
            }

            /// <summary>
            /// Tears down every tracked window, newest first. Ascending ZIndex puts -204 before
            /// -202 before -200, so each RemoveFromLayer steps the blocker down and the -200 window
            /// removes it last. The values are copied to an array because RemoveFromLayer edits
            /// _trackedWindows during the loop, which would otherwise invalidate the enumeration.
            /// </summary>
            public void ResetLayer() {
                foreach (WindowDialog window in _trackedWindows.Values.OrderBy( x => x.ZIndex).ToArray()) {
                    RemoveFromLayer(window);
                    window.Hide();
                    window.Destroy();
                }

                string initialWorkbench = Workbench.Management.GetName();
                Workbench.Management.Activate(WorkbenchName);
                // Runs even when the loop has already removed the blocker, and also for a layer
                // with no tracked windows.
                DirectUI.Helpers.Remove(_backgroundBlockerID, TargetLayer);
                Workbench.Management.ClearActive();

                // Returns to the empty-layer state, so the next PlaceOnLayer creates a new
                // blocker.
                _windowsCount = REFERENCE_NUMBER;
                _backgroundBlockerID = "";
                _trackedWindows.Clear();
                Workbench.Management.Activate("");  // ugh, weird GSH restriction - exempted, but you can't deactivate the same thing as last time
                Workbench.Management.Activate(initialWorkbench);
            }
        }

        #endregion

        #endregion


        #region drag-drop
        /// <summary>
        /// Drag state: the last cursor position seen and whether a title-bar drag is active.
        /// </summary>
        private int _clickedX;
        private int _clickedY;
        private bool _movingWindow;
        /// <summary>
        /// Starts a title-bar drag. It flags a gesture in the shared Singleton input state, owned
        /// by this window's TitleBarID, and records the starting cursor position.
        /// </summary>
        private void DragStart(object caller, string linkedActionIdentifier,
                               List<SimpleValue> parameters) {
            Singleton.Instance.UserInputState.GestureInProgress = true;
            Singleton.Instance.UserInputState.GestureHandler = TitleBarID;

            _clickedX = DirectUI.Cursor.GetCursorX();
            _clickedY = DirectUI.Cursor.GetCursorY();
            _movingWindow = true;
        }

        /// <summary>
        /// Ends the drag and clears the shared gesture flag and handler.
        /// </summary>
        private void DragStop(object caller, string linkedActionIdentifier,
                              List<SimpleValue> parameters) {
            _movingWindow = false;

            Singleton.Instance.UserInputState.GestureInProgress = false;
            Singleton.Instance.UserInputState.GestureHandler = "";
        }

        /// <summary>
        /// Moves the frame by the cursor movement since the previous call, then makes the current
        /// position the new baseline, so each call applies only its own step. Example: clicked at
        /// x=500 with the cursor now at 530 gives offsetX = -30, so the frame is offset by +30 and
        /// the next step is measured from 530. Calls outside a drag return before touching any
        /// workbench.
        /// </summary>
        private void Drag(object caller, string linkedActionIdentifier,
                          List<SimpleValue> parameters) {
            if (!_movingWindow) {
                return;
            }
            string initialWorkbench = Workbench.Management.GetName();
            Workbench.Management.Activate(WorkbenchName);

            int currentX = DirectUI.Cursor.GetCursorX();
            int currentY = DirectUI.Cursor.GetCursorY();
            int offsetX = _clickedX - currentX;
            int offsetY = _clickedY - currentY;
            Workbench.Frames.Helpers.Offset(WindowID, -offsetX, -offsetY);
            _clickedX = currentX;
            _clickedY = currentY;
            Workbench.Management.Activate(initialWorkbench);
        }
        #endregion

        #region window dialog components factory

        /// <summary>
        /// Builds the individual frames and text of a window in whichever workbench is active; each
        /// method returns the new ID.
        /// </summary>
        private static class WindowComponentsFactory {
            /// <summary>
            /// Transparent top-left panel at 0,0 that holds every other part; CreateWindow then
            /// offsets it to the centred position.
            /// </summary>
            public static string CreateWindowFrame(int formWidth, int formHeight) {
                return Workbench.Frames.Panel.CreatePanel(0, 0, EAnchorType.TopLeft,
                                                          formWidth, formHeight,
                                                          EFaceDrawingMethod.TransparentAndErased,
                                                          "absent", 0.0f);
            }

            /// <summary>
            /// Title-bar variant built on a draggable button that takes start, drag and stop
            /// actions, bordered in the same "fancy_title" style as the plain title bar.
            /// </summary>
            public static string CreateWindowDragableTitlebar(LinkedAction onDragStart, LinkedAction onDrag, LinkedAction onDragStop,
                                                              bool enabled, int left, int top, int width, int height) {
                string result = Workbench.Frames.DragableButton.CreateDragableButton(onDragStart, onDrag, onDragStop, enabled,
                                                                                     left, top, EAnchorType.TopLeft,
                                                                                     width, height,
                                                                                     "fancy_title", 0.1f, 0.0f);
                Workbench.Frames.Helpers.SetBorderAuto(result, "fancy_title", 1f);
                return result;
            }

            /// <summary>
            /// Plain panel title bar drawn in the built-in "fancy_title" colour with an automatic
            /// border.
            /// </summary>
            public static string CreateWindowTitlebar(bool enabled, int left, int top,
                                                      int width, int height) {
                string result = Workbench.Frames.Panel.CreatePanel(left, top, EAnchorType.TopLeft,
                                                                   width, height,
                                                                   EFaceDrawingMethod.BuiltInColor,
                                                                   "fancy_title", 0.0f);
                Workbench.Frames.Helpers.SetBorderAuto(result, "fancy_title", 1f);
                return result;
            }

            /// <summary>
            /// Background drawn as a simple control in "fancy_form" with an automatic border. The
            /// button factories read its width and height back to lay out the buttons.
            /// </summary>
            public static string CreateWindowBackground(int left, int top,
                                                        int width, int height) {
                string result = Workbench.Frames.SimpleControl.CreateSimpleControl(left, top, EAnchorType.TopLeft,
                                                                                   width, height,
                                                                                   EFaceDrawingMethod.BuiltInColor,
                                                                                   "fancy_form", 0.0f);
                Workbench.Frames.Helpers.SetBorderAuto(result, "fancy_form", 1f);
                return result;
            }

            /// <summary>
            /// Transparent scroll panel that holds the caller's content.
            /// </summary>
            public static string CreateWindowContentPanel(int left, int top, int width, int height) {
                return Workbench.Frames.Panel.CreateScrollpanel(left, top, EAnchorType.TopLeft,
                                                                width, height,
                                                                EFaceDrawingMethod.TransparentAndErased,
                                                                "ABSENT", 0.0f);
            }

            /// <summary>
            /// Centred title text. The colour comes as a hex string converted by
            /// ColorHelper.ConvertFromHex and defaults to "#FFFFFF".
            /// </summary>
            public static string CreateWindowTitlebarText(string buttonText, string colorHex = "#FFFFFF") {
                return Workbench.Content.Text.CreateText(buttonText, ColorHelper.ConvertFromHex(colorHex),
                                                         0, -6, 0, 0,
                                                         EVerticalAlignment.Middle, EHorizontalAlignment.Middle, "DisplayTitle");
            }
        }

        #endregion
    }
}
