using GameScriptHandler.BrileDexHandlers.Helpers;
using RalveTra;
using System.Collections.Generic;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Content.Content
{
    static class Text
    {
        public static void RegisterModules()
        {
            // One list serves both text and largeText. Both handlers read positions 0 to 8, so
            // this order must hold for both.
            var methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName ="text", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="textColor", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginL", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginT", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginR", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginB", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="vAlign", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="hAlign", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="font", ElementType = "string", ElementDocumentation = "" }
                };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "text", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_text);
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "largeText", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_largeText);
        }

        public static VariableValue Hnd_text(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // Colour and alignments are passed on as raw strings. Any interpretation happens
            // inside CreateText.
            string cmEId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(
                parameters[0].CastToString(), parameters[1].CastToString(),
                parameters[2].CastToInt(), parameters[3].CastToInt(), parameters[4].CastToInt(), parameters[5].CastToInt(),
                parameters[6].CastToString(), parameters[7].CastToString(), parameters[8].CastToString());
            return VariableValue.FromString(cmEId);
        }

        public static VariableValue Hnd_largeText(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // Here colour and alignments are parsed through Enums before the call, so an unknown
            // name is handled by those parsers and not by CreateLargeText.
            string cmEId = GameScriptHandler.Modules.Workbench.Content.Text.CreateLargeText(
                parameters[0].CastToString(), Enums.Parse_Color(parameters[1].CastToString()),
                parameters[2].CastToInt(), parameters[3].CastToInt(), parameters[4].CastToInt(), parameters[5].CastToInt(),
                Enums.Parse_EVerticalAlignment(parameters[6].CastToString()), Enums.Parse_EHorizontalAlignment(parameters[7].CastToString()),
                parameters[8].CastToString());
            return VariableValue.FromString(cmEId);
        }
    }
}
