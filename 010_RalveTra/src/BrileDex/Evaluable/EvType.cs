/*
 * Carries a parsed type reference as a ValueTypeDef for other code to read; DebugInfo shows the
 * quoted type name, and Evaluate returns null.
 */
using RalveTra;
using System.Threading;

namespace BrileDex.Evaluable
{
    /// <summary>
    /// A value containing type information. "typeof" 
    /// </summary>
    public class EvType : IEvaluable
    {
        public ValueTypeDef ValueTypeDef { get; set; }

        public string DebugInfo { get { return "type:\"" + ValueTypeDef.TypeName + "\""; } }

        public void AutoBind()
        {
        }

        public VariableValue Evaluate(Evaluator evaluator, CancellationToken ct, string threadId)
        {
            return null;
        }
    } 
}
