/*
 * Makes list box frames callable by scripts under "modules.workbench.frames" through four entries.
 * listbox creates one and returns its frame id. toListBox passes a list view id and a frame id to
 * the module ToListBox. getListboxScroll and setListboxScroll read and write a scroll value as an
 * int. The creation signature matches label's in names, types and order, so the two creators
 * differ only in the module method they call. setListboxScroll returns the int that the module
 * call gives back, not the argument the script passed.
 */
using System.Collections.Generic;
using System.Threading;
using BrileDex;
using RalveTra;
using GameScriptHandler.Modules.Workbench.Frames;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls
{
    public static class ListBox
    {
        public static void RegisterModules()
        {
            // Same eight parameters, in the same order, as the label element, read at the same
            // positions by Hnd_listbox.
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
                ElementName = "listbox",
                ElementDocumentation = "",
            }, parameters.ToArray(), Hnd_listbox);

            // listViewId is declared at position 0 and frameId at position 1, and Hnd_toListBox
            // reads them in that order.
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter { ElementName = "listViewId", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "frameId", ElementType = "string", ElementDocumentation = "" },

            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "toListBox",
                ElementDocumentation = "",
            }, parameters.ToArray(), Hnd_toListBox);
            // The scroll getter takes only the frame id.
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter { ElementName = "frameId", ElementType = "string", ElementDocumentation = "" },
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "getListboxScroll",
                ElementDocumentation = "",
            }, parameters.ToArray(), Hnd_getListboxScroll);
            // The scroll setter takes the frame id and an int value.
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter { ElementName = "frameId", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "value", ElementType = "int", ElementDocumentation = "" },
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "setListboxScroll",
                ElementDocumentation = "",
            }, parameters.ToArray(), Hnd_setListboxScroll);
        }
        /// <summary>
        /// The casts mirror the eight declared positions, and the values are passed to
        /// CreateListBox unchanged.
        /// </summary>
        public static VariableValue Hnd_listbox(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            int X = parameters[0].CastToInt();
            int Y = parameters[1].CastToInt();
            string alignmentName = parameters[2].CastToString();
            int width = parameters[3].CastToInt();
            int height = parameters[4].CastToInt();
            string drawingMethod = parameters[5].CastToString();
            string drawingMethodParameter = parameters[6].CastToString();
            float backcolorTransparency = parameters[7].CastToFloat();
            string frameId = Modules.Workbench.Frames.ListBox.CreateListBox(X, Y, alignmentName, width, height, drawingMethod, drawingMethodParameter, backcolorTransparency);

            VariableValue retour = new VariableValue(new ValueTypeDef("string"));
            retour.SetValue(frameId);
            return retour;
        }
        /// <summary>
        /// Forwards both ids to ToListBox, list view id first, and returns null.
        /// </summary>
        public static VariableValue Hnd_toListBox(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string listViewId = parameters[0].CastToString();
            string frameId = parameters[1].CastToString();
            Modules.Workbench.Frames.ListBox.ToListBox(listViewId, frameId);
            return null;
        }

        /// <summary>
        /// Wraps GetListBoxScroll's int in an int-typed VariableValue. The wrapper is created
        /// before the call, but that order does not affect the result.
        /// </summary>
        public static VariableValue Hnd_getListboxScroll(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string frameId = parameters[0].CastToString();

            VariableValue retour = new VariableValue(new ValueTypeDef("int"));
            int value = Modules.Workbench.Frames.ListBox.GetListBoxScroll(frameId);
            retour.SetValue(value);
            return retour;
        }

        /// <summary>
        /// value is overwritten with SetListBoxScroll's return, so the script receives the module's
        /// result rather than its own request. For example, a request of 150 comes back as whatever
        /// the module returns for 150.
        /// </summary>
        public static VariableValue Hnd_setListboxScroll(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string frameId = parameters[0].CastToString();
            int value = parameters[1].CastToInt();
            value = Modules.Workbench.Frames.ListBox.SetListBoxScroll(frameId, value);

            VariableValue retour = new VariableValue(new ValueTypeDef("int"));
            retour.SetValue(value);
            return retour;
        }





    }
}
