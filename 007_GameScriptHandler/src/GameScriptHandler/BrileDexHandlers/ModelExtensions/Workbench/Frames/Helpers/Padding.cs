/*
 * Registers three padding functions for frames on the active workbench. "setPaddingAuto" scales a
 * named colorset's border paddings by a multiplier, assigns the result and refreshes the control.
 * "setPadding" is registered twice under one name: a five-parameter form with explicit sides and a
 * two-parameter form with a single value, each bound to its own handler. Every handler looks the
 * control up by id and returns null, changing nothing, when it is not found.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BrileDex;
using RalveTra;
using BrileDexManager;
using GameData;
using GuiCommons;
using GuiCommons.Types;
using Singleton = GameData.Singleton;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers
{
    public static class Padding
    {
        public static void RegisterModules()
        {
            var parameters = new List<DocumentedParameter>
            {
                new DocumentedParameter {ElementName = "controlId", ElementType = "string", ElementDocumentation = ""},
                new DocumentedParameter
                    {ElementName = "colorsetName", ElementType = "string", ElementDocumentation = ""},
                new DocumentedParameter {ElementName = "multiplier", ElementType = "float", ElementDocumentation = ""}
            };
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "setPaddingAuto",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_setPaddingAuto);

            // Five-parameter form of setPadding, handled by Hnd_setPadding2.
            parameters = new List<DocumentedParameter>
            {
                new DocumentedParameter {ElementName = "controlId", ElementType = "string", ElementDocumentation = ""},
                new DocumentedParameter {ElementName = "left", ElementType = "int", ElementDocumentation = ""},
                new DocumentedParameter {ElementName = "top", ElementType = "int", ElementDocumentation = ""},
                new DocumentedParameter {ElementName = "right", ElementType = "int", ElementDocumentation = ""},
                new DocumentedParameter {ElementName = "bottom", ElementType = "int", ElementDocumentation = ""}
            };
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "setPadding",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_setPadding2);

            // Two-parameter form, registered under the same name "setPadding" but bound to
            // Hnd_setPadding.
            parameters = new List<DocumentedParameter>
            {
                new DocumentedParameter {ElementName = "controlId", ElementType = "string", ElementDocumentation = ""},
                new DocumentedParameter {ElementName = "value", ElementType = "int", ElementDocumentation = ""}
            };
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "setPadding",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_setPadding);
        }

        public static VariableValue Hnd_setPaddingAuto(string method, List<VariableValue> parameters,
            CancellationToken ct, string threadId)
        {
            string id = parameters[0].CastToString();
            string colorSetName = parameters[1].CastToString();
            float multiplier = parameters[2].CastToFloat();

            var allData = Singleton.Instance.GameData;
            var control = allData.WorkbenchManager.ActiveBench.FrameBench.Get(id);
            // ButtonRectangles supplies the border paddings of the named colorset. They are the
            // base for all four sides.
            Sides colorSetPadding = ButtonRectangles.Instance.GetColorSetBorderPaddings(colorSetName);

            // Each side is multiplied and rounded with Math.Round to zero decimals, which rounds
            // halves to even. A base of 5 with multiplier 0.5 gives 2.5, which becomes 2. A base
            // of 7 gives 3.5, which becomes 4. A base of 6 with multiplier 1.5 gives 9.
            int paddingLeft = (int) Math.Round(colorSetPadding.Left * multiplier, 0);
            int paddingTop = (int) Math.Round(colorSetPadding.Top * multiplier, 0);
            int paddingRight = (int) Math.Round(colorSetPadding.Right * multiplier, 0);
            int paddingBottom = (int) Math.Round(colorSetPadding.Bottom * multiplier, 0);

            // An id that matches no control ends the call here with null.
            if (control == null)
                return null;
            control.Padding = new Sides(paddingLeft, paddingTop, paddingRight, paddingBottom);

            // Only this handler calls Refresh after assigning Padding; both setPadding forms just
            // assign the new Sides.
            control.Refresh();
            return null;
        }

        public static VariableValue Hnd_setPadding(string method, List<VariableValue> parameters,
            CancellationToken ct, string threadId)
        {
            string id = parameters[0].CastToString();
            int value = parameters[1].CastToInt();

            var allData = Singleton.Instance.GameData;
            var control = allData.WorkbenchManager.ActiveBench.FrameBench.Get(id);
            if (control == null)
                return null;

            // Sides is built through its one-argument constructor from the single value.
            control.Padding = new Sides(value);
            return null;
        }

        public static VariableValue Hnd_setPadding2(string method, List<VariableValue> parameters,
            CancellationToken ct, string threadId)
        {
            string id = parameters[0].CastToString();
            int left = parameters[1].CastToInt();
            int top = parameters[2].CastToInt();
            int right = parameters[3].CastToInt();
            int bottom = parameters[4].CastToInt();

            var allData = Singleton.Instance.GameData;
            var control = allData.WorkbenchManager.ActiveBench.FrameBench.Get(id);
            if (control == null)
                return null;

            // Sides takes left, top, right, bottom, the same order as the registered parameters.
            control.Padding = new Sides(left, top, right, bottom);
            return null;
        }
    }
}
