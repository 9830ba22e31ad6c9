/*
 * Exposes countdown and countup timer controls to scripts as two solvers under
 * "modules.workbench.frames". Registration builds two identical thirteen-entry parameter
 * descriptions. Each handler reads the arguments back by fixed index in that same order, converts
 * each with the Cast call matching its declared type, and passes them unchanged to the CountDown
 * module's create method. The string that method returns is wrapped in a string-typed
 * VariableValue for the script. Nothing is kept between calls, and the two handlers share no
 * state.
 */
using System.Collections.Generic;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls
{
    public static class CountDown
    {
        /// <summary>
        /// Must run before scripts can call countdown or countup, since this is where both names
        /// are bound to their handlers.
        /// </summary>
        public static void RegisterModules()
        {
            // The position of each entry is the contract with Hnd_countdown. Reordering, inserting
            // or dropping an entry shifts every parameters[i] read below, because the handler does
            // not look arguments up by name.
            List<RalveTra.DocumentedParameter> docPars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter() { ElementName = "linkedAction" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "milliseconds" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "style" , ElementType = "string" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "fontColor" , ElementType = "string" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "font" , ElementType = "string" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "X" , ElementType = "int" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "Y" , ElementType = "int" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "alignmentName" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "width" , ElementType = "int" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "height" , ElementType = "int" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "drawingMethod" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "drawingMethodParameter" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "backcolorTransparency" , ElementType = "float" , ElementDocumentation = "" }
            };
            // Both solvers share this namespace string, so only ElementName tells them apart; here
            // it is countdown.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented() { ElementName = "countdown", ElementDocumentation = "" }, docPars.ToArray(), Hnd_countdown);

            // A fresh list is built instead of reusing the first one; the countup description
            // repeats the countdown one entry for entry.
            docPars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter() { ElementName = "linkedAction" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "milliseconds" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "style" , ElementType = "string" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "fontColor" , ElementType = "string" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "font" , ElementType = "string" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "X" , ElementType = "int" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "Y" , ElementType = "int" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "alignmentName" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "width" , ElementType = "int" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "height" , ElementType = "int" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "drawingMethod" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "drawingMethodParameter" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "backcolorTransparency" , ElementType = "float" , ElementDocumentation = "" }
            };
            // Bound to Hnd_countup, which differs from Hnd_countdown only in the module method it
            // calls.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented() { ElementName = "countup", ElementDocumentation = "" }, docPars.ToArray(), Hnd_countup);
        }

        /// <summary>
        /// Reads thirteen arguments by position. If the list holds fewer than thirteen, the List
        /// indexer throws ArgumentOutOfRangeException at the first missing index.
        /// </summary>
        public static RalveTra.VariableValue Hnd_countdown(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string linkedAction = parameters[0].CastToString();
            int milliseconds = parameters[1].CastToInt();
            string style = parameters[2].CastToString();
            string fontColor = parameters[3].CastToString();
            string font = parameters[4].CastToString();
            int x = parameters[5].CastToInt();
            int y = parameters[6].CastToInt();
            string alignmentName = parameters[7].CastToString();
            int width = parameters[8].CastToInt();
            int height = parameters[9].CastToInt();
            // The drawing method stays a raw name here. Unlike ListOnScreen, no enum parsing
            // happens in this class; the text goes to the module as it is.
            string fdmName = parameters[10].CastToString();
            string drawingMethodParameter = parameters[11].CastToString();
            // backcolorTransparency is the only float among the thirteen, so it is read with
            // CastToFloat to match its declared type.
            float backcolorTransparency = parameters[12].CastToFloat();

            // Arguments are passed in the same order they were read, and whatever string
            // CreateCountdown returns is handed back without further checks.
            string result = GameScriptHandler.Modules.Workbench.Frames.CountDown.CreateCountdown(linkedAction, milliseconds, style, fontColor, font, x, y, alignmentName, width, height, fdmName, drawingMethodParameter, backcolorTransparency);
            // The value is built with a "string" type definition first and then filled by
            // SetValue, so its declared type matches what CreateCountdown produced.
            RalveTra.VariableValue ret = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
            ret.SetValue(result);
            return ret;
        }

        /// <summary>
        /// Mirror of Hnd_countdown: same indices, same conversions and same wrapping of the result.
        /// Only CreateCountup is called instead.
        /// </summary>
        public static RalveTra.VariableValue Hnd_countup(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string linkedAction = parameters[0].CastToString();
            int milliseconds = parameters[1].CastToInt();
            string style = parameters[2].CastToString();
            string fontColor = parameters[3].CastToString();
            string font = parameters[4].CastToString();
            int x = parameters[5].CastToInt();
            int y = parameters[6].CastToInt();
            string alignmentName = parameters[7].CastToString();
            int width = parameters[8].CastToInt();
            int height = parameters[9].CastToInt();
            string fdmName = parameters[10].CastToString();
            string drawingMethodParameter = parameters[11].CastToString();
            float backcolorTransparency = parameters[12].CastToFloat();

            // The same thirteen values, in the same order as for CreateCountdown, go to
            // CreateCountup.
            string result = GameScriptHandler.Modules.Workbench.Frames.CountDown.CreateCountup(linkedAction, milliseconds, style, fontColor, font, x, y, alignmentName, width, height, fdmName, drawingMethodParameter, backcolorTransparency);
            RalveTra.VariableValue ret = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
            ret.SetValue(result);
            return ret;
        }
    }
}
