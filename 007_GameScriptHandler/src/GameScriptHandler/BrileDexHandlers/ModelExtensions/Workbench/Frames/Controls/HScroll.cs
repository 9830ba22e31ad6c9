/*
 * Makes a horizontal scroll control callable by scripts under "modules.workbench.frames". One
 * entry creates the control, and six more take a frameId string, the same kind of value the
 * creator returns, to read or configure it. Each handler reads its arguments by position in the
 * order declared in RegisterModules and passes them unchanged to a static method of the
 * module-level HScroll class. Two handlers return values: hscroll returns the frame id as a
 * string, and getHscrollSlide returns an int. The setter, tooltip, content, thumb area and debug
 * handlers return null.
 */
using System.Collections.Generic;
using System.Threading;
using BrileDex;
using RalveTra;
using GameScriptHandler.Modules.Workbench.Frames;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls
{
    public static class HScroll
    {
        /// <summary>
        /// Seven registrations are made, all in the same namespace. The list variable is reassigned
        /// before each one. The positions in each list must stay in step with the indexes read by
        /// its paired handler.
        /// </summary>
        public static void RegisterModules()
        {
            // The ten creation arguments begin with a string action, the slider width sliderW and
            // an int max. They end with the enabled flag, position, alignment name, size and
            // colorset, in the same order the draggable button uses.
            List<DocumentedParameter> parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter { ElementName = "linkedAction", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "sliderW", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "max", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "enabled", ElementType = "bool", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "X", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "Y", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "alignmentName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "width", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "height", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "colorset", ElementType = "string", ElementDocumentation = "" }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "hscroll",
                ElementDocumentation = "",
            }, parameters.ToArray(), Hnd_hscroll);

            // Reading the slide takes only the frame id.
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter { ElementName = "frameId", ElementType = "string", ElementDocumentation = "" }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "getHscrollSlide",
                ElementDocumentation = "",
            }, parameters.ToArray(), Hnd_getHscrollSlide);
            // Writing the slide takes the frame id and an int value, read at positions 0 and 1.
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter { ElementName = "frameId", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "value", ElementType = "int", ElementDocumentation = "" }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "setHscrollSlide",
                ElementDocumentation = "",
            }, parameters.ToArray(), Hnd_setHscrollSlide);
            // The tooltip is given as a second id string after the frame id.
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter { ElementName = "frameId", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "tooltipId", ElementType = "string", ElementDocumentation = "" }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "hscrollTooltip",
                ElementDocumentation = "",
            }, parameters.ToArray(), Hnd_hscrollTooltip);
            // The slider content is also given as an id string at position 1.
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter { ElementName = "frameId", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "contentId", ElementType = "string", ElementDocumentation = "" }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "sliderContent",
                ElementDocumentation = "",
            }, parameters.ToArray(), Hnd_sliderContent);
            // The thumb area takes two int radii, horizontal at position 1 and vertical at
            // position 2.
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter { ElementName = "frameId", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "radiusHorizontal", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "radiusVertical", ElementType = "int", ElementDocumentation = "" }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "thumbArea",
                ElementDocumentation = "",
            }, parameters.ToArray(), Hnd_thumbArea);
            // The debug entry takes an on/off flag and a color name after the frame id.
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter { ElementName = "frameId", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "debugOn", ElementType = "bool", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "colorName", ElementType = "string", ElementDocumentation = "" }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "debugThumbArea",
                ElementDocumentation = "",
            }, parameters.ToArray(), Hnd_debugThumbArea);
        }
        /// <summary>
        /// sliderW, max and the geometry values go to CreateHScroll exactly as cast. Zero or
        /// negative values are not filtered here.
        /// </summary>
        public static VariableValue Hnd_hscroll(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string linkedActions = parameters[0].CastToString();
            int sliderW = parameters[1].CastToInt();
            int max = parameters[2].CastToInt();
            bool enabled = parameters[3].CastToBool();
            int X = parameters[4].CastToInt();
            int Y = parameters[5].CastToInt();
            string alignmentName = parameters[6].CastToString();
            int width = parameters[7].CastToInt();
            int height = parameters[8].CastToInt();
            string colorset = parameters[9].CastToString();
            string frameId = Modules.Workbench.Frames.HScroll.CreateHScroll(linkedActions, sliderW, max, enabled, X, Y, alignmentName, width, height, colorset);

            VariableValue retour = new VariableValue(new ValueTypeDef("string"));
            retour.SetValue(frameId);
            return retour;
        }
        /// <summary>
        /// Passes the frame id to GetHscrollSlide and wraps its int result in an int-typed
        /// VariableValue.
        /// </summary>
        public static VariableValue Hnd_getHscrollSlide(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string frameId = parameters[0].CastToString();
            int value = Modules.Workbench.Frames.HScroll.GetHscrollSlide(frameId);
            VariableValue retour = new VariableValue(new ValueTypeDef("int"));
            retour.SetValue(value);
            return retour;
        }
        /// <summary>
        /// The int is passed straight to SetHscrollSlidePercentage with no clamping. The handler
        /// returns null, so the script gets no confirmation value.
        /// </summary>
        public static VariableValue Hnd_setHscrollSlide(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string frameId = parameters[0].CastToString();
            int value = parameters[1].CastToInt();
            Modules.Workbench.Frames.HScroll.SetHscrollSlidePercentage(frameId, value);
            return null;
        }
        /// <summary>
        /// Passes the frame id and tooltip id to SetHScrollSliderTooltip in that order and returns
        /// null.
        /// </summary>
        public static VariableValue Hnd_hscrollTooltip(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string frameId = parameters[0].CastToString();
            string tooltipId = parameters[1].CastToString();
            Modules.Workbench.Frames.HScroll.SetHScrollSliderTooltip(frameId, tooltipId);
            return null;
        }
        /// <summary>
        /// Passes the frame id and content id to SetHScrollSliderContent and returns null.
        /// </summary>
        public static VariableValue Hnd_sliderContent(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string frameId = parameters[0].CastToString();
            string contentId = parameters[1].CastToString();
            Modules.Workbench.Frames.HScroll.SetHScrollSliderContent(frameId, contentId);
            return null;
        }
        /// <summary>
        /// The radii are read from positions 1 and 2 in the declared order and passed to
        /// CreateThumbArea without range checks.
        /// </summary>
        public static VariableValue Hnd_thumbArea(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string frameId = parameters[0].CastToString();
            int radiusHorizontal = parameters[1].CastToInt();
            int radiusVertical = parameters[2].CastToInt();
            Modules.Workbench.Frames.HScroll.CreateThumbArea(frameId, radiusHorizontal, radiusVertical);
            return null;
        }
        /// <summary>
        /// Passes the flag and color name to DebugThumbArea unchanged. Both turning debug on and
        /// turning it off go through this one call.
        /// </summary>
        public static VariableValue Hnd_debugThumbArea(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string frameId = parameters[0].CastToString();
            bool debugOn = parameters[1].CastToBool();
            string colorName = parameters[2].CastToString();
            Modules.Workbench.Frames.HScroll.DebugThumbArea(frameId, debugOn, colorName);
            return null;
        }
    }
}
