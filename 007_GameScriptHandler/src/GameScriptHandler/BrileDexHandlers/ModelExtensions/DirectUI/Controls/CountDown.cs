/*
 * Lets scripts create countdown and count-up clocks and then control them by Id. RegisterModules
 * binds ten handlers in the "modules.ui" group. The two creators, timer and countUpTimer, build,
 * style, start and place a clock on a layer of the active screen and return its Id. The other
 * handlers take that Id and a layer name, look the component up on that layer of the currently
 * active screen, and pause, resume, test, read or set its times. The handlers share no state here;
 * the only link between them is the Id and layer name the script passes back.
 */
using System.Collections.Generic;
using System.Threading;
using RalveTra;
using BrileDexManager;

using GameScriptHandler.BrileDexHandlers.Helpers;
using GuiCommons.Types;
using GuiControls.Controls;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.DirectUI.Controls
{
    using Helpers = GameScriptHandler.BrileDexHandlers.Helpers;

    public static class CountDown
    {
        /// <summary>
        /// Each list's order fixes the argument indices of its handler. Both creators share one
        /// layout, with tooltip at index 0 and layername at index 9, and every lookup handler
        /// expects timerId first and the layer name last.
        /// </summary>
        public static void RegisterModules()
        {


            List<DocumentedParameter> paramNav;


            paramNav = new List<DocumentedParameter> { new DocumentedParameter { ElementName = "tooltip", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "linkedAction", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "milliseconds", ElementType = "int", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "style", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "fontColor", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "font", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "X", ElementType = "int", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "Y", ElementType = "int", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "width", ElementType = "int", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "layername", ElementType = "string", ElementDocumentation = "" } };
            Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "timer", ElementDocumentation = "" }, paramNav.ToArray(), Hnd_timer);


            paramNav = new List<DocumentedParameter> { new DocumentedParameter { ElementName = "tooltip", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "linkedAction", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "milliseconds", ElementType = "int", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "style", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "fontColor", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "font", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "X", ElementType = "int", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "Y", ElementType = "int", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "width", ElementType = "int", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "layername", ElementType = "string", ElementDocumentation = "" } };
            Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "countUpTimer", ElementDocumentation = "" }, paramNav.ToArray(), Hnd_countUpTimer);


            paramNav = new List<DocumentedParameter> { new DocumentedParameter { ElementName = "timerId", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" } };
            Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "pauseTimer", ElementDocumentation = "" }, paramNav.ToArray(), Hnd_pauseTimer);


            paramNav = new List<DocumentedParameter> { new DocumentedParameter { ElementName = "timerId", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" } };
            Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "resumeTimer", ElementDocumentation = "" }, paramNav.ToArray(), Hnd_resumeTimer);


            paramNav = new List<DocumentedParameter> { new DocumentedParameter { ElementName = "timerId", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" } };
            Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "isPaused", ElementDocumentation = "" }, paramNav.ToArray(), Hnd_isPaused);


            paramNav = new List<DocumentedParameter> { new DocumentedParameter { ElementName = "timerId", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" } };
            Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "timerTimePassed", ElementDocumentation = "" }, paramNav.ToArray(), Hnd_timerTimePassed);


            paramNav = new List<DocumentedParameter> { new DocumentedParameter { ElementName = "timerId", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" } };
            // The name coountUpTimerTimePassed is registered twice. This two-parameter entry reads
            // the elapsed time through the Alt01 handler, and the next, three-parameter entry,
            // with timePassed between the Id and the layer name, writes it.
            Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "coountUpTimerTimePassed", ElementDocumentation = "" }, paramNav.ToArray(), Hnd_coountUpTimerTimePassed_Alt01);


            paramNav = new List<DocumentedParameter> { new DocumentedParameter { ElementName = "timerId", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "timePassed", ElementType = "int", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" } };
            Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "coountUpTimerTimePassed", ElementDocumentation = "" }, paramNav.ToArray(), Hnd_coountUpTimerTimePassed);


            paramNav = new List<DocumentedParameter> { new DocumentedParameter { ElementName = "timerId", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" } };
            Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "timerTimeLeft", ElementDocumentation = "" }, paramNav.ToArray(), Hnd_timerTimeLeft);


            paramNav = new List<DocumentedParameter> { new DocumentedParameter { ElementName = "timerId", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" } };
            Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "coountUpTimerTimeLeft", ElementDocumentation = "" }, paramNav.ToArray(), Hnd_coountUpTimerTimeLeft);



        }





        /// <summary>
        /// Builds a CountdownClock; parameters must hold ten values in the registered order.
        /// milliseconds becomes TimeSpanLeft, so passing 90000 gives a clock whose TimeSpanLeft is
        /// 90000. style and fontColor are converted by the shared enum helpers before they are
        /// used.
        /// </summary>
        public static VariableValue Hnd_timer(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var tooltip = parameters[0].CastToString();
            var linkedAction = parameters[1].CastToString();
            var milliseconds = parameters[2].CastToInt();
            var style = parameters[3].CastToString();
            var fontColor = parameters[4].CastToString();
            var font = parameters[5].CastToString();
            var x = parameters[6].CastToInt();
            var y = parameters[7].CastToInt();
            var width = parameters[8].CastToInt();
            var layername = parameters[9].CastToString();


            GameControls.Controls.CommonGui.CountdownClock.EClockStyle style_ENUM = Helpers.Enums.Parse_EClockStyle(style);
            GuiCommons.Types.Color fontColor_ENUM = Helpers.Enums.Parse_Color(fontColor);
            // Unlike buttons, clocks take no alignment argument: AnchorType is fixed to TopLeft,
            // and the face is drawn black with 0.65 transparency and no frame. These initializer
            // values are set before the helper calls below run on the clock.
            var clock = new GameControls.Controls.CommonGui.CountdownClock
            {
                Enabled = true,
                Padding = new GuiCommons.Types.Sides(0),
                FrameDrawingMethod = GuiCommons.Types.EFrameDrawingMethod.DoNotDraw,
                FaceDrawingMethod = GuiCommons.Types.EFaceDrawingMethod.UseColorWithTransparency,
                FaceBuiltInColor = "ColorBlack",
                Transparency = 0.65f,
                AnchorType = GuiCommons.Types.EAnchorType.TopLeft,
                AnchorX = x,
                AnchorY = y
            };
            // Height is passed as -1, and borders are zeroed instead of receiving the default
            // borders a button gets.
            Helpers.Control.SetWidthAndHeight(clock, width, -1, true);
            Helpers.Control.SetZeroBorders(clock);
            Helpers.Control.SetDefaultPaddings(clock);
            clock.Visible = true;
            clock.LinkedAction = linkedAction;
            clock.TimeSpanLeft = milliseconds;
            clock.ClockStyle = style_ENUM;
            // Placeholder text is installed first. The next two lines cast Content to TextContent
            // with as and set its font and colour, so if ForButtonText returned another content
            // type the member access would throw NullReferenceException.
            clock.Content = GameControls.UFactory.Content.FctText.ForButtonText(".. : ..");
            (clock.Content as GuiControls.Content.TextContent).Font = font;
            (clock.Content as GuiControls.Content.TextContent).TextColor = fontColor_ENUM;
            // The tooltip is assigned even when it is empty, unlike the button handlers, which
            // skip an empty tooltip.
            clock.Tooltip = GameControls.UFactory.Content.FctText.ForTooltip(tooltip);
            // StartTimer is called before the clock is added to the layer and refreshed.
            // resumeTimer later calls the same method to continue a paused clock.
            clock.StartTimer();
            GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layername).AddComponent(clock.Id, clock);
            clock.Refresh();
            // The returned string is the clock's Id, the timerId that every other handler in this
            // class expects.
            var toReturnX = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
            toReturnX.SetValue(clock.Id);
            return toReturnX;
        }
        /// <summary>
        /// Same steps as Hnd_timer, but it builds a CountupClock. Its style is still parsed into
        /// the CountdownClock style enum, and milliseconds is stored in TimeSpanLeft in the same
        /// way.
        /// </summary>
        public static VariableValue Hnd_countUpTimer(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var tooltip = parameters[0].CastToString();
            var linkedAction = parameters[1].CastToString();
            var milliseconds = parameters[2].CastToInt();
            var style = parameters[3].CastToString();
            var fontColor = parameters[4].CastToString();
            var font = parameters[5].CastToString();
            var x = parameters[6].CastToInt();
            var y = parameters[7].CastToInt();
            var width = parameters[8].CastToInt();
            var layername = parameters[9].CastToString();


            GameControls.Controls.CommonGui.CountdownClock.EClockStyle style_ENUM = Helpers.Enums.Parse_EClockStyle(style);
            GuiCommons.Types.Color fontColor_ENUM = Helpers.Enums.Parse_Color(fontColor);
            var clock = new GameControls.Controls.CommonGui.CountupClock
            {
                Enabled = true,
                Padding = new GuiCommons.Types.Sides(0),
                FrameDrawingMethod = GuiCommons.Types.EFrameDrawingMethod.DoNotDraw,
                FaceDrawingMethod = GuiCommons.Types.EFaceDrawingMethod.UseColorWithTransparency,
                FaceBuiltInColor = "ColorBlack",
                Transparency = 0.65f,
                AnchorType = GuiCommons.Types.EAnchorType.TopLeft,
                AnchorX = x,
                AnchorY = y
            };
            Helpers.Control.SetWidthAndHeight(clock, width, -1, true);
            Helpers.Control.SetZeroBorders(clock);
            Helpers.Control.SetDefaultPaddings(clock);
            clock.Visible = true;
            clock.LinkedAction = linkedAction;
            clock.TimeSpanLeft = milliseconds;
            clock.ClockStyle = style_ENUM;
            clock.Content = GameControls.UFactory.Content.FctText.ForButtonText(".. : ..");
            (clock.Content as GuiControls.Content.TextContent).Font = font;
            (clock.Content as GuiControls.Content.TextContent).TextColor = fontColor_ENUM;
            clock.Tooltip = GameControls.UFactory.Content.FctText.ForTooltip(tooltip);
            clock.StartTimer();
            GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layername).AddComponent(clock.Id, clock);
            clock.Refresh();
            var toReturnX = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
            toReturnX.SetValue(clock.Id);
            return toReturnX;
        }

        /// <summary>
        /// Looks the control up by Id on the named layer of the active screen and tries both clock
        /// types with as. A control of any other type, or a null result, is skipped without error.
        /// Returns null, so the script call yields no value.
        /// </summary>
        public static VariableValue Hnd_pauseTimer(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var timerId = parameters[0].CastToString();
            var layerName = parameters[1].CastToString();

            GuiCommons.Types.IFrameControl control = GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName).GetComponent(timerId);
            var countDownClock = control as GameControls.Controls.CommonGui.CountdownClock;
            if (countDownClock != null)
            {
                countDownClock.PauseTimer();
            }
            var countUpClock = control as GameControls.Controls.CommonGui.CountupClock;
            if (countUpClock != null)
            {
                countUpClock.PauseTimer();
            }
            return null;
        }
        /// <summary>
        /// Resuming is done by calling StartTimer on whichever clock type matches. As with pause,
        /// other types are skipped and null is returned.
        /// </summary>
        public static VariableValue Hnd_resumeTimer(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var timerId = parameters[0].CastToString();
            var layerName = parameters[1].CastToString();

            GuiCommons.Types.IFrameControl control = GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName).GetComponent(timerId);
            var countDownClock = control as GameControls.Controls.CommonGui.CountdownClock;
            if (countDownClock != null)
            {
                countDownClock.StartTimer();
            }
            var countUpClock = control as GameControls.Controls.CommonGui.CountupClock;
            if (countUpClock != null)
            {
                countUpClock.StartTimer();
            }
            return null;
        }

        /// <summary>
        /// Returns a bool value. A CountupClock is matched by pattern, and any other control is
        /// cast directly to CountdownClock, so a component of a different type makes the cast throw
        /// InvalidCastException instead of yielding false.
        /// </summary>
        public static VariableValue Hnd_isPaused(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var timerId = parameters[0].CastToString();
            var layerName = parameters[1].CastToString();

            GuiCommons.Types.IFrameControl control = GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName).GetComponent(timerId);
            var ret = control is GameControls.Controls.CommonGui.CountupClock countUpClock ? countUpClock.IsPaused() : ((GameControls.Controls.CommonGui.CountdownClock)control).IsPaused();
            var toReturnX = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("bool"));
            toReturnX.SetValue(ret);
            return toReturnX;
        }


        /// <summary>
        /// Reads TimeSpanPassed from a countdown clock and returns it as an int value. The
        /// component must be a CountdownClock, or the explicit cast throws.
        /// </summary>
        public static VariableValue Hnd_timerTimePassed(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var timerId = parameters[0].CastToString();
            var layerName = parameters[1].CastToString();

            var ret = ((GameControls.Controls.CommonGui.CountdownClock)GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName).GetComponent(timerId)).TimeSpanPassed;
            var toReturnX = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("int"));
            toReturnX.SetValue(ret);
            return toReturnX;
        }

        /// <summary>
        /// Count-up counterpart of Hnd_timerTimePassed, bound to the two-parameter
        /// coountUpTimerTimePassed entry and returning TimeSpanPassed as an int value.
        /// </summary>
        public static VariableValue Hnd_coountUpTimerTimePassed_Alt01(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var timerId = parameters[0].CastToString();
            var layerName = parameters[1].CastToString();

            var ret = ((GameControls.Controls.CommonGui.CountupClock)GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName).GetComponent(timerId)).TimeSpanPassed;
            var toReturnX = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("int"));
            toReturnX.SetValue(ret);
            return toReturnX;
        }
        /// <summary>
        /// Setter bound to the three-parameter coountUpTimerTimePassed entry. It writes timePassed,
        /// read from index 1, into the count-up clock's TimeSpanPassed and returns null; for
        /// example, arguments (id, 5000, layer) set TimeSpanPassed to 5000.
        /// </summary>
        public static VariableValue Hnd_coountUpTimerTimePassed(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var timerId = parameters[0].CastToString();
            var timePassed = parameters[1].CastToInt();
            var layerName = parameters[2].CastToString();

            ((GameControls.Controls.CommonGui.CountupClock)GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName).GetComponent(timerId)).TimeSpanPassed = timePassed;
            return null;
        }


        /// <summary>
        /// Returns the countdown clock's TimeSpanLeft as an int. It starts as the milliseconds
        /// argument given to the timer creator.
        /// </summary>
        public static VariableValue Hnd_timerTimeLeft(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var timerId = parameters[0].CastToString();
            var layerName = parameters[1].CastToString();

            var ret = ((GameControls.Controls.CommonGui.CountdownClock)GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName).GetComponent(timerId)).TimeSpanLeft;
            var toReturnX = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("int"));
            toReturnX.SetValue(ret);
            return toReturnX;
        }

        /// <summary>
        /// Reads TimeSpanLeft from a CountupClock, the property that the countUpTimer creator
        /// filled from its milliseconds argument. The component must be a CountupClock, or the
        /// explicit cast throws.
        /// </summary>
        public static VariableValue Hnd_coountUpTimerTimeLeft(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var timerId = parameters[0].CastToString();
            var layerName = parameters[1].CastToString();

            var ret = ((GameControls.Controls.CommonGui.CountupClock)GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName).GetComponent(timerId)).TimeSpanLeft;
            var toReturnX = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("int"));
            toReturnX.SetValue(ret);
            return toReturnX;
        }
    }
}
