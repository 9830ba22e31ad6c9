/*
 * Registers two forms of "tint", one with a face tint only and one with both face and border
 * tints. Each color string is converted with ColorHelper.ConvertFromHexOrName and then handed to
 * the matching FrameHelpers.Tint overload. Neither form returns a value to the script.
 */
using System.Collections.Generic;
using System.Threading;
using BrileDex;
using RalveTra;
using BrileDexManager;
using FrameHelpers = GameScriptHandler.Modules.Workbench.Frames.Helpers;
using GuiCommons.Types;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers
{
    public static class Tint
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
                },
                new DocumentedParameter
                {
                    ElementName = "faceTint",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "tint",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_tint);

            // Same name with three parameters; routed to Hnd_tint2.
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
                    ElementName = "faceTint",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "borderTint",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "tint",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_tint2);
        }

        public static VariableValue Hnd_tint(string method, List<VariableValue> parameters,
            CancellationToken ct, string threadId)
        {
            string id = parameters[0].CastToString();
            // The single color string is converted before Tint is called, so Tint receives a Color
            // rather than the script's text.
            Color tint = ColorHelper.ConvertFromHexOrName(parameters[1].CastToString());
            FrameHelpers.Tint(id, tint);
            return null;
        }

        public static VariableValue Hnd_tint2(string method, List<VariableValue> parameters,
            CancellationToken ct, string threadId)
        {
            string id = parameters[0].CastToString();
            Color faceTint = ColorHelper.ConvertFromHexOrName(parameters[1].CastToString());
            // Both colors are converted before Tint runs. If either conversion throws, the frame
            // is left untouched.
            Color borderTint = ColorHelper.ConvertFromHexOrName(parameters[2].CastToString());
            FrameHelpers.Tint(id, faceTint, borderTint);
            return null;
        }
    }
}
