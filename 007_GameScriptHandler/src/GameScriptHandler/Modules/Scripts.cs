/*
 * Runs linked actions in one of three ways. They can go onto one of two queues in the shared game
 * data, the first for actions named by a string and the second for LinkedAction objects. They can
 * also be started on a thread-pool task.
 */
using System;
using System.Threading.Tasks;
using GuiCommons.LinkableAction;

namespace GameScriptHandler.Modules
{
    public static class Scripts
    {
        public static void QueueSyncCall(string linkedAction)
        {
            GameData.Singleton.Instance.GameData.SyncCallsQueue.Enqueue(linkedAction);
        }

        public static void QueueSyncCall(LinkedAction linkedAction)
        {
            GameData.Singleton.Instance.GameData.SyncCallsQueueAlt.Enqueue(linkedAction);
        }

        /// <summary>
        /// Returns as soon as the task is started; the caller gets no handle and cannot wait on the
        /// action.
        /// </summary>
        public static void MakeAsyncCall(LinkedAction linkedAction)
        {
            Task.Factory.StartNew(() => { TyCatchForAsyncCall(linkedAction); });
        }

        /// <summary>
        /// Any exception from the action is caught and dropped, so the task always ends normally
        /// and nothing is reported back.
        /// </summary>
        public static void TyCatchForAsyncCall(LinkedAction linkedAction)
        {
            try
            {
                LinkedAction.Evaluate(linkedAction);
            }
            catch(Exception)
            {
            }
        }
    }
}
