/*
 * Lets scripts create a draggable button frame. One handler is registered three times under the
 * same element name "dagableButton", with 10, 11 and 12 parameters. The three lists share the same
 * first ten entries in the same order. The second adds transparency and the third adds
 * transparencyWhenHoovered after it. The handler reads the shared ten by fixed position and uses
 * the argument count to decide whether the trailing floats are present, defaulting each to 0. It
 * then calls the module DragableButton.CreateDragableButton and returns the resulting id as a
 * string value.
 */
using System.Collections.Generic;
using System.Threading;
using BrileDex;
using RalveTra;
using GameScriptHandler.Modules.Workbench.Frames;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls
{
    public static class DragableButton
    {
        /// <summary>
        /// Each registration builds a fresh list, and only the tail differs. A change to the first
        /// ten entries must be made in all three lists, or one signature will no longer match the
        /// indexes the handler reads.
        /// </summary>
        public static void RegisterModules()
        {
            // The base signature has three strings for the drag start, drag and drag stop events,
            // then the enabled flag, position, alignment name, size and colorset.
            List<DocumentedParameter> parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter { ElementName = "onDragStart", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "onDrag", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "onDragStop", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "enabled", ElementType = "bool", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "X", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "Y", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "alignmentName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "width", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "height", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "colorset", ElementType = "string", ElementDocumentation = "" }
            };
            // Registers the ten-argument form. For this form the handler passes 0 for both
            // transparency values.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "dagableButton",
                ElementDocumentation = "",
            }, parameters.ToArray(), Hnd_dagableButton);
            // The same ten entries, plus transparency as a float at position 10.
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter { ElementName = "onDragStart", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "onDrag", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "onDragStop", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "enabled", ElementType = "bool", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "X", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "Y", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "alignmentName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "width", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "height", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "colorset", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "transparency", ElementType = "float", ElementDocumentation = "" }
            };
            // Uses the same element name and the same handler as the other two registrations. Only
            // the length of the parameter array distinguishes it.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "dagableButton",
                ElementDocumentation = "",
            }, parameters.ToArray(), Hnd_dagableButton);
            // The eleven entries of the previous list, plus transparencyWhenHoovered at position
            // 11.
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter { ElementName = "onDragStart", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "onDrag", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "onDragStop", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "enabled", ElementType = "bool", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "X", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "Y", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "alignmentName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "width", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "height", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "colorset", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "transparency", ElementType = "float", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "transparencyWhenHoovered", ElementType = "float", ElementDocumentation = "" }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "dagableButton",
                ElementDocumentation = "",
            }, parameters.ToArray(), Hnd_dagableButton);
        }
        /// <summary>
        /// Positions 0 through 9 are read without any count check. A call with fewer than ten
        /// arguments would make the List indexer throw ArgumentOutOfRangeException before the
        /// module is reached.
        /// </summary>
        public static VariableValue Hnd_dagableButton(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string onDragStart = parameters[0].CastToString();
            string onDrag = parameters[1].CastToString();
            string onDragStop = parameters[2].CastToString();
            bool enabled = parameters[3].CastToBool();
            int X = parameters[4].CastToInt();
            int Y = parameters[5].CastToInt();
            string alignmentName = parameters[6].CastToString();
            int width = parameters[7].CastToInt();
            int height = parameters[8].CastToInt();
            string colorset = parameters[9].CastToString();
            // Both transparency values start at 0 and keep it when their argument is absent. For
            // example, a ten-argument call passes 0 and 0. An eleven-argument call with 0.5 passes
            // 0.5 and 0. A twelve-argument call with 0.5 and 0.8 passes both.
            float transparency = 0;
            float transparencyWhenHoovered = 0;
            // The nesting mirrors the three signatures. The hover value sits after transparency at
            // index 11, so it is read only when the count is at least 12, which also implies index
            // 10 exists.
            if (parameters.Count >= 11)
            {
                transparency = parameters[10].CastToFloat();
                if (parameters.Count >= 12)
                {
                    transparencyWhenHoovered = parameters[11].CastToFloat();
                }
            }
            // All twelve values go to the module in the declared order, with the two optional
            // floats last. The returned id is wrapped as a string, as the other frame creators do.
            string frameId = Modules.Workbench.Frames.DragableButton.CreateDragableButton(onDragStart, onDrag, onDragStop, enabled, X, Y, alignmentName, width, height, colorset, transparency, transparencyWhenHoovered);

            VariableValue retour = new VariableValue(new ValueTypeDef("string"));
            retour.SetValue(frameId);
            return retour;
        }




    }
}
