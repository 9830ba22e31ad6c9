/*
 * Registers three width functions for frames, each identifying the frame by id and delegating to
 * FrameHelpers. "getWidth" returns a frame's width, "setWidth" sets one width, and "unlockWidth"
 * passes a minimum and a maximum. Only getWidth gives the script a value back; the other two
 * return null.
 */
using System.Collections.Generic;
using System.Threading;
using BrileDex;
using RalveTra;
using BrileDexManager;
using FrameHelpers = GameScriptHandler.Modules.Workbench.Frames.Helpers;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers
{
    public static class Width
    {
        public static void RegisterModules()
        {
            var parameters = new List<DocumentedParameter>
            {
                new DocumentedParameter
                {
                    ElementName = "frameId",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            // Single-parameter signature for reading the width.
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "getWidth",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_getWidth);

            parameters = new List<DocumentedParameter>
            {
                new DocumentedParameter
                {
                    ElementName = "frameId",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "width",
                    ElementType = "int",
                    ElementDocumentation = ""
                }
            };
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "setWidth",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_setWidth);

            parameters = new List<DocumentedParameter>
            {
                new DocumentedParameter
                {
                    ElementName = "frameId",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "min",
                    ElementType = "int",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "max",
                    ElementType = "int",
                    ElementDocumentation = ""
                }
            };
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "unlockWidth",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_unlockWidth);
        }

        /// <summary>
        /// Reads the width through FrameHelpers.GetWidth and wraps it in an "int"-typed script
        /// value. It is the one handler in this file with a result.
        /// </summary>
        public static VariableValue Hnd_getWidth(string method, List<VariableValue> parameters,
            CancellationToken ct, string threadId)
        {
            string id = parameters[0].CastToString();
            int width = FrameHelpers.GetWidth(id);
            var result = new VariableValue(new ValueTypeDef("int"));
            result.SetValue(width);
            return result;
        }

        public static VariableValue Hnd_setWidth(string method, List<VariableValue> parameters,
            CancellationToken ct, string threadId)
        {
            string id = parameters[0].CastToString();
            int width = parameters[1].CastToInt();
            // The width goes to FrameHelpers.SetWidth exactly as CastToInt produced it.
            FrameHelpers.SetWidth(id, width);
            return null;
        }

        /// <summary>
        /// min and max are read from positions 1 and 2 and passed on in that order. This handler
        /// does not compare them; any range rule is applied inside FrameHelpers.UnlockWidth.
        /// </summary>
        public static VariableValue Hnd_unlockWidth(string method, List<VariableValue> parameters,
            CancellationToken ct, string threadId)
        {
            string id = parameters[0].CastToString();
            int min = parameters[1].CastToInt();
            int max = parameters[2].CastToInt();

            FrameHelpers.UnlockWidth(id, min, max);
            return null;
        }
    }
}
