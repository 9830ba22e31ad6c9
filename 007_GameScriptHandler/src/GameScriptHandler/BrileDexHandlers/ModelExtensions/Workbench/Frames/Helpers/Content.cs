/*
 * Registers "content", which looks up a frame and a content item by id on the active workbench and
 * attaches the content to the frame; the script receives null.
 */
using System.Collections.Generic;
using System.Threading;
using BrileDex;
using RalveTra;
using BrileDexManager;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers
{
    public static class Content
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
                    ElementName = "contentId",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "content",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_content);
        }

        public static VariableValue Hnd_content(string method, List<VariableValue> parameters,
            CancellationToken ct, string threadId)
        {
            // Holds the script's frameId argument, used here as frameControlId.
            string frameControlId = parameters[0].CastToString();
            string contentId = parameters[1].CastToString();

            var allData = GameData.Singleton.Instance.GameData;
            var frame = allData.WorkbenchManager.ActiveBench.FrameBench.Get(frameControlId);
            var content = allData.WorkbenchManager.ActiveBench.ContentBench.Get(contentId);

            // If no frame is found for the id, both Init and the assignment are skipped and the
            // call does nothing. Otherwise Init runs first, then the frame gets whatever
            // ContentBench.Get returned; the content itself is not null-checked.
            frame?.Init();
            if (frame != null) frame.Content = content;
            return null;
        }
    }
}
