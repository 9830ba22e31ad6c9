/*
 * Registers the script element "label" under "modules.workbench.frames" with eight positional
 * parameters. Its handler casts each argument in that order and calls the module
 * Label.CreateLabel, returning the new frame id as a string value. The drawing method and its
 * parameter are two strings that this layer passes on without reading them.
 */
using System.Collections.Generic;
using System.Threading;
using BrileDex;
using RalveTra;
using GameScriptHandler.Modules.Workbench.Frames;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls
{
    public static class Label
    {
        public static void RegisterModules()
        {
            // The order here fixes the indexes Hnd_label reads. Position and alignment come first,
            // then size, then the drawing method and its parameter, then backcolorTransparency as
            // a float at position 7.
            List<DocumentedParameter> parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter { ElementName = "X", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "Y", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "alignmentName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "width", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "height", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "drawingMethod", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "drawingMethodParameter", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "backcolorTransparency", ElementType = "float", ElementDocumentation = "" }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "label",
                ElementDocumentation = "",
            }, parameters.ToArray(), Hnd_label);
        }
        /// <summary>
        /// All eight positions are read with no count check and no optional tail. Every declared
        /// argument must be supplied, and each value reaches CreateLabel as cast.
        /// </summary>
        public static VariableValue Hnd_label(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            int X = parameters[0].CastToInt();
            int Y = parameters[1].CastToInt();
            string alignmentName = parameters[2].CastToString();
            int width = parameters[3].CastToInt();
            int height = parameters[4].CastToInt();
            string drawingMethod = parameters[5].CastToString();
            string drawingMethodParameter = parameters[6].CastToString();
            float backcolorTransparency = parameters[7].CastToFloat();
            string frameId = Modules.Workbench.Frames.Label.CreateLabel(X, Y, alignmentName, width, height, drawingMethod, drawingMethodParameter, backcolorTransparency);

            VariableValue retour = new VariableValue(new ValueTypeDef("string"));
            retour.SetValue(frameId);
            return retour;
        }




    }
}
