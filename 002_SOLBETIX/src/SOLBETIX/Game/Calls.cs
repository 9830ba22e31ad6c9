/*
 * Each method turns a delegate into a LinkedAction through LinkedAction.FromAction, or takes a
 * ready-made one, and hands it to a single dispatcher: LinkedAction.Evaluate,
 * Scripts.QueueSyncCall or Scripts.MakeAsyncCall. Arguments keep the order action, parameters,
 * identifier, caller, and omitted ones are passed as null.
 */
using System;
using System.Collections.Generic;
using GameScriptHandler.Modules;
using GuiCommons.LinkableAction;

namespace SOLBETIX.Game {
    /// <summary>
    /// Wraps methods into linked actions and evaluates them right away, queues them for synchronous execution,
    /// or starts them as asynchronous operations.
    /// </summary>
    public static class Calls {
        public static void CallNow(Action<object, string, List<SimpleValue>> action, List<SimpleValue> paramenters = null, string identifier = null, object caller = null) {
            LinkedAction.Evaluate(LinkedAction.FromAction(action, paramenters, identifier, caller));
        }

        public static void CallNow(LinkedAction action) {
            LinkedAction.Evaluate(action);
        }

        /// <summary>
        /// A call with a string as the second argument binds here, because a string cannot convert
        /// to the List parameter of the other overload; parameters and caller are null.
        /// </summary>
        public static void QueueSync(Action<object, string, List<SimpleValue>> action, string identifier) {
            Scripts.QueueSyncCall(LinkedAction.FromAction(action, null, identifier, null));
        }

        public static void QueueSync(Action<object, string, List<SimpleValue>> action, List<SimpleValue> paramenters = null, string identifier = null, object caller = null) {
            Scripts.QueueSyncCall(LinkedAction.FromAction(action, paramenters, identifier, caller));
        }

        public static void StartAsyncOperation(Action<object, string, List<SimpleValue>> action, List<SimpleValue> paramenters = null, string identifier = null, object caller = null) {
            Scripts.MakeAsyncCall(LinkedAction.FromAction(action, paramenters, identifier, caller));
        }
    }
}
