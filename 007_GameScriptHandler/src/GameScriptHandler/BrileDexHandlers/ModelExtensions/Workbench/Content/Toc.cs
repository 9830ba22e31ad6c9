/*
 * Wires workbench content scripting into the solver. RegisterModules first lets each content class
 * and helper class register its own modules. It then adds two solvers of its own under
 * "modules.workbench.content": clear and tooltipTextColor. Both handlers reach the content bench
 * of whichever workbench is active at call time through the game data singleton, and both return
 * null instead of a value.
 */
using System.Collections.Generic;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Content
{
    static class Toc
    {
        public static void RegisterModules()
        {
            // Content
            Content.AB.RegisterModules();
            Content.Chart.RegisterModules();
            Content.Text.RegisterModules();
            Content.Pbar.RegisterModules();
            Content.Texture.RegisterModules();

            // Helpers
            Helpers.Constrains.RegisterModules();
            Helpers.Destroy.RegisterModules();
            Helpers.TintColor.RegisterModules();

            // clear takes no arguments, so its parameter array is built from an empty list.
            List<RalveTra.DocumentedParameter> docPars = new List<RalveTra.DocumentedParameter>();
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new RalveTra.Documented() { ElementName = "clear", ElementDocumentation = "" }, docPars.ToArray(), Hnd_clear);

            // Entry order here is what Hnd_tooltipTextColor relies on: contentId is read at index
            // 0 and the colour text at index 1.
            docPars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter() { ElementName = "contentId" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "tooltipTextColor" , ElementType = "string" , ElementDocumentation = "" },
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new RalveTra.Documented() { ElementName = "tooltipTextColor", ElementDocumentation = "" }, docPars.ToArray(), Hnd_tooltipTextColor);
        }

        public static RalveTra.VariableValue Hnd_clear(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // Reads no parameters and acts on the bench that is active at the moment the script
            // runs.
            GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.ContentBench.Clear();
            return null;
        }


        public static RalveTra.VariableValue Hnd_tooltipTextColor(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string contentId = parameters[0].CastToString();
            string tooltipTextColor = parameters[1].CastToString();

            GameData.AllGameData gd = GameData.Singleton.Instance.GameData;

            // The colour text is turned into a Color by the shared enum parser before the content
            // entry is looked up and cast to IRichContent.
            GuiCommons.Types.Color ttc = GameScriptHandler.BrileDexHandlers.Helpers.Enums.Parse_Color(tooltipTextColor);

            ((GuiCommons.Types.IRichContent)gd.WorkbenchManager.ActiveBench.ContentBench.Get(contentId)).TooltipTextColor = ttc;

            return null;
        }
    }
}
