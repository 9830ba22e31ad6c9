/*
 * Exposes a script function "button" in the "modules.workbench.frames" namespace that creates a
 * frame button and hands its id back to the script. RegisterModules adds three registrations under
 * that one name, all routed to Hnd_button. Their parameter lists grow from eight entries to nine,
 * then ten, by appending transparency and then transparencyWhenHoovered. Hnd_button reads the
 * arguments by position and fills any absent trailing ones with 0. It passes everything to
 * FrameButton.CreateButton and wraps the returned id in a string script value.
 */
using System.Collections.Generic;
using System.Threading;
using BrileDex;
using RalveTra;
using BrileDexManager;
using FrameButton = GameScriptHandler.Modules.Workbench.Frames.Button;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls
{
    public static class Button
    {
        public static void RegisterModules()
        {
            // Base signature with eight parameters. Hnd_button reads its arguments by index in
            // exactly this order, so reordering entries here without changing the handler would
            // hand values to the wrong arguments.
            var parameters = new List<DocumentedParameter>
            {
                new DocumentedParameter
                {
                    ElementName = "linkedAction",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "enabled",
                    ElementType = "bool",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "X",
                    ElementType = "int",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "Y",
                    ElementType = "int",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "alignmentName",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "width",
                    ElementType = "int",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "height",
                    ElementType = "int",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "colorset",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            // First of three registrations under the same element name; only the length of the
            // parameter list tells them apart.
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "button",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_button);


            // The same eight parameters, plus transparency as the ninth.
            parameters = new List<DocumentedParameter>
            {
                new DocumentedParameter
                {
                    ElementName = "linkedAction",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "enabled",
                    ElementType = "bool",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "X",
                    ElementType = "int",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "Y",
                    ElementType = "int",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "alignmentName",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "width",
                    ElementType = "int",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "height",
                    ElementType = "int",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "colorset",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "transparency",
                    ElementType = "float",
                    ElementDocumentation = ""
                }
            };
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "button",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_button);


            // The same nine parameters, plus transparencyWhenHoovered as the tenth. All three
            // lists share an identical prefix, so indices 0 to 7 mean the same thing in every
            // form.
            parameters = new List<DocumentedParameter>
            {
                new DocumentedParameter
                {
                    ElementName = "linkedAction",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "enabled",
                    ElementType = "bool",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "X",
                    ElementType = "int",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "Y",
                    ElementType = "int",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "alignmentName",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "width",
                    ElementType = "int",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "height",
                    ElementType = "int",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "colorset",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "transparency",
                    ElementType = "float",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "transparencyWhenHoovered",
                    ElementType = "float",
                    ElementDocumentation = ""
                }
            };
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "button",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_button);
        }

        /// <summary>
        /// Serves every form of the button call. Indices 0 to 7 are always read, so an argument
        /// list with fewer than eight entries makes the List indexer throw before any button is
        /// created.
        /// </summary>
        public static VariableValue Hnd_button(string method, List<VariableValue> parameters, CancellationToken ct,
            string threadId)
        {
            string linkedAction = parameters[0].CastToString();
            bool enabled = parameters[1].CastToBool();
            int x = parameters[2].CastToInt();
            int y = parameters[3].CastToInt();
            string alignmentName = parameters[4].CastToString();
            int width = parameters[5].CastToInt();
            int height = parameters[6].CastToInt();
            string colorSet = parameters[7].CastToString();
            // These defaults stay in effect when the script uses the eight-parameter form.
            float transparensy = 0;
            float transparencyWhenHoovered = 0;
            // Nine arguments set only transparency; ten set both values. For example, nine
            // arguments ending in 0.5 pass transparency 0.5 and transparencyWhenHoovered 0.
            // Entries beyond the tenth are never read.
            if (parameters.Count >= 9)
            {
                transparensy = parameters[8].CastToFloat();
                if (parameters.Count >= 10)
                    transparencyWhenHoovered = parameters[9].CastToFloat();
            }

            // The value CreateButton returns is the only piece of the new button that goes back to
            // the script.
            var id = FrameButton.CreateButton(linkedAction, enabled, x, y, alignmentName, width, height, colorSet,
                transparensy, transparencyWhenHoovered);
            // Wrapped as a string-typed script value. This call therefore yields the id, while the
            // helper functions in this namespace return null.
            var v = new VariableValue(new ValueTypeDef("string"));
            v.SetValue(id);
            return v;
        }
    }
}
