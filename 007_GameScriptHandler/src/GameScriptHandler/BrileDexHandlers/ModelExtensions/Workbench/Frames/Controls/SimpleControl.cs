/*
 * Makes a plain control creatable from scripts through one solver entry, "simpleControl", in the
 * "modules.workbench.frames" group. It takes the same eight parameters as panel and
 * modalBackground. The handler reads them by index and forwards them to
 * GameScriptHandler.Modules.Workbench.Frames.SimpleControl.CreateSimpleControl. The string that
 * call produces is returned to the script as a "string" value.
 */
using System.Collections.Generic;
using System.Linq;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls
{
    public static class SimpleControl
    {
        public static void RegisterModules()
        {
            List<RalveTra.DocumentedParameter> pars = null;
            // Declared order is X, Y, alignmentName, width, height, drawingMethod,
            // drawingMethodParameter and backcolorTransparency, the same indexes 0 to 7 that
            // Hnd_simpleControl reads.
            pars = new List<RalveTra.DocumentedParameter>() 
            {
                new RalveTra.DocumentedParameter(){ ElementName = "X", ElementDocumentation = "", ElementType="int"},
                new RalveTra.DocumentedParameter(){ ElementName = "Y", ElementDocumentation = "", ElementType="int"},
                new RalveTra.DocumentedParameter(){ ElementName = "alignmentName", ElementDocumentation = "", ElementType="string"},
                new RalveTra.DocumentedParameter(){ ElementName = "width", ElementDocumentation = "", ElementType="int"},
                new RalveTra.DocumentedParameter(){ ElementName = "height", ElementDocumentation = "", ElementType="int"},
                new RalveTra.DocumentedParameter(){ ElementName = "drawingMethod", ElementDocumentation = "", ElementType="string"},
                new RalveTra.DocumentedParameter(){ ElementName = "drawingMethodParameter", ElementDocumentation = "", ElementType="string"},
                new RalveTra.DocumentedParameter(){ ElementName = "backcolorTransparency", ElementDocumentation = "", ElementType="float"},
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented() 
            { ElementName = $"simpleControl", ElementDocumentation = "" },
            pars.ToArray(),
            Hnd_simpleControl);
        }

        /// <summary>
        /// The method, ct and threadId arguments are not read. A call with fewer than eight
        /// arguments fails on the List indexer before anything is created.
        /// </summary>
        public static RalveTra.VariableValue Hnd_simpleControl(  string method, List<RalveTra.VariableValue> parameters,System.Threading.CancellationToken ct, string threadId)
        {
            int X = parameters[0].CastToInt();
            int Y = parameters[1].CastToInt();
            string alignmentName = parameters[2].CastToString();
            int width = parameters[3].CastToInt();
            int height = parameters[4].CastToInt();
            string drawingMethod = parameters[5].CastToString();
            string drawingMethodParameter = parameters[6].CastToString();
            float backcolorTransparency = parameters[7].CastToFloat();

            // The module class is fully qualified because a bare SimpleControl here would resolve
            // to this handler class.
            string ret = GameScriptHandler.Modules.Workbench.Frames.SimpleControl.CreateSimpleControl(X, Y, alignmentName, width, height, drawingMethod, drawingMethodParameter, backcolorTransparency);
            var toReturn = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
            toReturn.SetValue(ret);
            return toReturn;
        }
    }
}
