/*
 * Plugs the jigsaw-puzzle board into the script engine: Register declares the namespace chain
 * modules, modules.workbench and modules.workbench.frames, then has RegisterModules attach the
 * puzzle commands under the last one.
 */
using AdvJigsawPuzzle;
using GuiCommons;

using RalveTra;


namespace AdvJigsawPuzzle
{
    public class Registar : ICCupExtension
    {
        public void Register()
        {

            BrileDexManager.Solver.Instance.RegisterNamespace(new Documented() { ElementName = "modules", ElementDocumentation = "" });
            BrileDexManager.Solver.Instance.RegisterNamespace(new Documented() { ElementName = "modules.workbench", ElementDocumentation = "" });
            BrileDexManager.Solver.Instance.RegisterNamespace(new Documented() { ElementName = "modules.workbench.frames", ElementDocumentation = "" });
            GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls.AdvJigsawPuzzle.RegisterModules();
        }
    }


}
