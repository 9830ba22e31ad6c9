/*
 * Registers six zone variants with the script solver under "modules.workbench.frames": plain,
 * debug and advanced forms of zone and of ghostZone. Each handler reads arguments by fixed
 * position and converts each with the Cast call matching its declared type. It hands them in
 * reading order to the same-named create method of the Zone module, then wraps the returned string
 * in a string-typed VariableValue. The plain forms declare five arguments and the debug forms add
 * a colour name. The advanced forms add face and frame drawing settings, two transparencies and a
 * border size. No state is kept between calls.
 */
using System.Collections.Generic;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls
{
    public static class Zone
    {
        /// <summary>
        /// All six names must be registered here before scripts can call any zone variant.
        /// </summary>
        public static void RegisterModules()
        {
            // Plain layout: linkedAction, X, Y, width and height. The handlers read these back as
            // indices 0 to 4.
            List<RalveTra.DocumentedParameter> docPars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter() { ElementName = "linkedAction" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "X" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "Y" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "width" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "height" , ElementType = "int" , ElementDocumentation = "" } ,
            };
            // Every variant here shares this namespace string, so only ElementName separates them.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented() { ElementName = "zone", ElementDocumentation = "" }, docPars.ToArray(), Hnd_zone);

            // Debug layout: the five base entries plus builtInColorForFrame at index 5.
            docPars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter() { ElementName = "linkedAction" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "X" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "Y" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "width" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "height" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "builtInColorForFrame" , ElementType = "string" , ElementDocumentation = "" } ,
            };
            // zoneDebug is bound to Hnd_zoneDebug, which reads all six entries of this list.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented() { ElementName = "zoneDebug", ElementDocumentation = "" }, docPars.ToArray(), Hnd_zoneDebug);

            // Advanced layout: the five base entries, then the face method and its parameter at 5
            // and 6, and the frame method and its parameter at 7 and 8. Transparency and hovered
            // transparency follow as floats at 9 and 10, and borderSize as an int at 11.
            docPars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter() { ElementName = "linkedAction" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "X" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "Y" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "width" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "height" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "faceDrawingMethod" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "faceDrawingParameter" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "frameDrawingMethod" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "frameDrawingParameter" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "transparency" , ElementType = "float" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "transparencyHovered" , ElementType = "float" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "borderSize" , ElementType = "int" , ElementDocumentation = "" }
            };
            // zoneAdvanced takes the longest list in this class, twelve entries, all read by
            // Hnd_zoneAdvanced.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented() { ElementName = "zoneAdvanced", ElementDocumentation = "" }, docPars.ToArray(), Hnd_zoneAdvanced);

            // ghostZone repeats the plain zone layout entry for entry; only the handler and the
            // module method differ.
            docPars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter() { ElementName = "linkedAction" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "X" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "Y" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "width" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "height" , ElementType = "int" , ElementDocumentation = "" } ,
            };
            // Bound to Hnd_ghostZone, whose reads mirror Hnd_zone exactly.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented() { ElementName = "ghostZone", ElementDocumentation = "" }, docPars.ToArray(), Hnd_ghostZone);

            // Same six entries as the zoneDebug list.
            docPars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter() { ElementName = "linkedAction" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "X" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "Y" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "width" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "height" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "builtInColorForFrame" , ElementType = "string" , ElementDocumentation = "" } ,
            };
            // Registered under the name ghostZoneDebug, bound to Hnd_ghostZoneDebug.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented() { ElementName = "ghostZoneDebug", ElementDocumentation = "" }, docPars.ToArray(), Hnd_ghostZoneDebug);

            // Same twelve entries as the zoneAdvanced list. Hnd_ghostZoneAdvanced reads them at
            // the same indices as Hnd_zoneAdvanced.
            docPars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter() { ElementName = "linkedAction" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "X" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "Y" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "width" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "height" , ElementType = "int" , ElementDocumentation = "" } ,
                new RalveTra.DocumentedParameter() { ElementName = "faceDrawingMethod" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "faceDrawingParameter" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "frameDrawingMethod" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "frameDrawingParameter" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "transparency" , ElementType = "float" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "transparencyHovered" , ElementType = "float" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "borderSize" , ElementType = "int" , ElementDocumentation = "" }
            };
            // Last registration; after it all six zone names resolve to their handlers.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented() { ElementName = "ghostZoneAdvanced", ElementDocumentation = "" }, docPars.ToArray(), Hnd_ghostZoneAdvanced);
        }

        /// <summary>
        /// Reads indices 0 to 4 and passes them to CreateZone in that same order. Reordering the
        /// registered list changes which value lands in each CreateZone argument.
        /// </summary>
        public static RalveTra.VariableValue Hnd_zone(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // Index 0 is the only string among the plain arguments; the other four are read with
            // CastToInt.
            string animateVM = parameters[0].CastToString();
            int animateType = parameters[1].CastToInt();
            int x = parameters[2].CastToInt();
            int y = parameters[3].CastToInt();
            int width = parameters[4].CastToInt();

            // The module's string result is returned as it is, with no check for null or empty.
            string result = GameScriptHandler.Modules.Workbench.Frames.Zone.CreateZone(animateVM, animateType, x, y, width);
            RalveTra.VariableValue ret = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
            ret.SetValue(result);
            return ret;
        }

        /// <summary>
        /// The same five reads as Hnd_zone, plus the colour name at index 5. The colour name goes
        /// unparsed to CreateZoneDebug as its last argument.
        /// </summary>
        public static RalveTra.VariableValue Hnd_zoneDebug(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string animateVM = parameters[0].CastToString();
            int animateType = parameters[1].CastToInt();
            int x = parameters[2].CastToInt();
            int y = parameters[3].CastToInt();
            int width = parameters[4].CastToInt();
            string builtInColorForFrame = parameters[5].CastToString();

            // Six values go to CreateZoneDebug, in reading order.
            string result = GameScriptHandler.Modules.Workbench.Frames.Zone.CreateZoneDebug(animateVM, animateType, x, y, width, builtInColorForFrame);
            RalveTra.VariableValue ret = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
            ret.SetValue(result);
            return ret;
        }

        /// <summary>
        /// Twelve reads in registration order. The drawing method names stay strings here and are
        /// handed to CreateZoneAdvanced unparsed.
        /// </summary>
        public static RalveTra.VariableValue Hnd_zoneAdvanced(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string animateVM = parameters[0].CastToString();
            int animateType = parameters[1].CastToInt();
            int x = parameters[2].CastToInt();
            int y = parameters[3].CastToInt();
            int width = parameters[4].CastToInt();
            // Face method and face parameter travel as a pair at indices 5 and 6; the frame pair
            // follows at 7 and 8.
            string faceDrawingMethod = parameters[5].CastToString();
            string faceDrawingParameter = parameters[6].CastToString();
            string frameDrawingMethod = parameters[7].CastToString();
            string frameDrawingParameter = parameters[8].CastToString();
            // Indices 9 and 10 are the only floats in this call, read with CastToFloat to match
            // their declared type.
            float transparency = parameters[9].CastToFloat();
            float transparencyHovered = parameters[10].CastToFloat();
            // borderSize at index 11 is the last value. A call supplying fewer than twelve values
            // makes this indexer throw ArgumentOutOfRangeException.
            int borderSize = parameters[11].CastToInt();

            // All twelve values are forwarded in the order they were read.
            string result = GameScriptHandler.Modules.Workbench.Frames.Zone.CreateZoneAdvanced(animateVM, animateType, x, y, width, faceDrawingMethod, faceDrawingParameter, frameDrawingMethod, frameDrawingParameter, transparency, transparencyHovered, borderSize);
            // The result is wrapped in two steps, first a "string" type definition and then
            // SetValue, the same wrap every handler in this class uses.
            RalveTra.VariableValue ret = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
            ret.SetValue(result);
            return ret;
        }

        /// <summary>
        /// Identical reads to Hnd_zone; only the module method, CreateGhostZone, differs.
        /// </summary>
        public static RalveTra.VariableValue Hnd_ghostZone(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string animateVM = parameters[0].CastToString();
            int animateType = parameters[1].CastToInt();
            int x = parameters[2].CastToInt();
            int y = parameters[3].CastToInt();
            int width = parameters[4].CastToInt();

            // Five values go to CreateGhostZone in the same order as Hnd_zone passes them to
            // CreateZone.
            string result = GameScriptHandler.Modules.Workbench.Frames.Zone.CreateGhostZone(animateVM, animateType, x, y, width);
            RalveTra.VariableValue ret = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
            ret.SetValue(result);
            return ret;
        }

        /// <summary>
        /// Reads indices 0 to 4 and calls CreateGhostZoneDebug with those five values.
        /// </summary>
        public static RalveTra.VariableValue Hnd_ghostZoneDebug(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string animateVM = parameters[0].CastToString();
            int animateType = parameters[1].CastToInt();
            int x = parameters[2].CastToInt();
            int y = parameters[3].CastToInt();
            int width = parameters[4].CastToInt();

            // The returned string is wrapped exactly as in the other handlers.
            string result = GameScriptHandler.Modules.Workbench.Frames.Zone.CreateGhostZoneDebug(animateVM, animateType, x, y, width);
            RalveTra.VariableValue ret = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
            ret.SetValue(result);
            return ret;
        }

        /// <summary>
        /// Same twelve reads as Hnd_zoneAdvanced, forwarded in the same order to
        /// CreateGhostZoneAdvanced.
        /// </summary>
        public static RalveTra.VariableValue Hnd_ghostZoneAdvanced(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string animateVM = parameters[0].CastToString();
            int animateType = parameters[1].CastToInt();
            int x = parameters[2].CastToInt();
            int y = parameters[3].CastToInt();
            int width = parameters[4].CastToInt();
            string faceDrawingMethod = parameters[5].CastToString();
            string faceDrawingParameter = parameters[6].CastToString();
            string frameDrawingMethod = parameters[7].CastToString();
            string frameDrawingParameter = parameters[8].CastToString();
            // The two float transparencies again sit at indices 9 and 10, as in the zoneAdvanced
            // list.
            float transparency = parameters[9].CastToFloat();
            float transparencyHovered = parameters[10].CastToFloat();
            int borderSize = parameters[11].CastToInt();

            // The argument order matches the CreateZoneAdvanced call, so the two advanced handlers
            // stay interchangeable apart from the method they call.
            string result = GameScriptHandler.Modules.Workbench.Frames.Zone.CreateGhostZoneAdvanced(animateVM, animateType, x, y, width, faceDrawingMethod, faceDrawingParameter, frameDrawingMethod, frameDrawingParameter, transparency, transparencyHovered, borderSize);
            // The return value is declared as "string", like every handler in this class.
            RalveTra.VariableValue ret = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
            ret.SetValue(result);
            return ret;
        }

    }
}
