/*
 * Gives scripts the current mouse position. RegisterModules registers two parameterless commands
 * under modules.ui, and each handler reads the shared GUI input state and wraps one coordinate as
 * an integer script value.
 */
using System.Collections.Generic;
using System.Linq;
using RalveTra;
using BrileDexManager;
using System.Threading;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.DirectUI
{
    public static class Cursor
    {
        public static void RegisterModules()
        {
            List<DocumentedParameter> doc;
            doc = new List<DocumentedParameter>();
            Solver.Instance.RegisterSolver("modules.ui", new Documented
            {
                ElementName = "getCursorX",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_getCursorX);


            doc = new List<DocumentedParameter>();
            Solver.Instance.RegisterSolver("modules.ui", new Documented
            {
                ElementName = "getCursorY",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_getCursorY);

        }


        public static VariableValue Hnd_getCursorX(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // The coordinate is read when the script calls the command, not at registration, so
            // each call returns the position held in the shared input state at that moment.
            return VariableValue.FromInt(GuiCommons.Singleton.Instance.UserInputState.MouseState.X);
        }

        public static VariableValue Hnd_getCursorY(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            return VariableValue.FromInt(GuiCommons.Singleton.Instance.UserInputState.MouseState.Y);
        }
    }
}
