using System.Collections.Generic;
using System.Threading;
using RalveTra;

namespace GameCommons
{
    /// <summary>
    /// Answers the BrileDex calls of one module: its global values and its methods.
    /// </summary>
    public interface ICCupCallProcessor
    {
        VariableValue Get(string name, CancellationToken ct, string threadId);

        VariableValue Set(string name, VariableValue value, CancellationToken ct, string threadId);

        VariableValue Process(string signature, string method, List<VariableValue> parameters, CancellationToken ct,
            string threadId);
    }
}
