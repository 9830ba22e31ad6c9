using System;
using System.Threading.Tasks;

namespace GameScriptHandler.BrileDexHandlers
{
    /// <summary>
    /// Runs asynchronous work to its end for the synchronous script handlers; a failure comes as an AggregateException.
    /// </summary>
    public static class AsyncHelpers
    {
        public static T RunSync<T>(Func<Task<T>> task)
        {
            return Task.Run(task).Result;
        }
    }
}
