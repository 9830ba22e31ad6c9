using BrileDex.EngineManagement;

namespace BrileDexManager
{
    /// <summary>
    /// Holds the one execution space the script caller works with.
    /// </summary>
    public static class ExecutionSpaceManager
    {
        /// <summary>
        /// Built once on first use of the class; every caller shares this one space.
        /// </summary>
        public static ExecutionSpace Instance { get; } = new ExecutionSpace();
    }
}
