/*
 * Gives scripts a named-hook system: they can attach action names to a hook and trigger a hook by
 * its type and name. Hnd_subscribe stores subscriptions in the shared game data as a two-level
 * lookup, from hook type to a group and then from hook name to a list of action names. It creates
 * each level the first time it is needed. Hnd_call passes the type and name on to
 * GameFacade.Modules2.Hooks.Call. RegisterModules must run before scripts can reach either handler
 * under "modules.hooks".
 */
using RalveTra;
using GameData;
using System.Collections.Generic;
using System.Threading;



namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons
{
    /// <summary>
    /// functionalities related to hooks 
    /// </summary>
    static class Hooks
    {
        /// <summary>
        /// registers the modules and all their strings 
        /// </summary>
        public static void RegisterModules()
        {
            // The three arguments arrive in this order, which is the index order Hnd_subscribe
            // reads: hookType, hookName, then linkedAction.
            var lparams = new List<DocumentedParameter>() {
                new DocumentedParameter {ElementName = "hookType", ElementType = "string", ElementDocumentation = ""},
                new DocumentedParameter {ElementName = "hookName", ElementType = "string", ElementDocumentation = ""},
                new DocumentedParameter {ElementName = "linkedAction", ElementType = "string", ElementDocumentation = ""}
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.hooks", new Documented
            {
                ElementName = "subscribe",
                ElementDocumentation = ""
            }, lparams.ToArray(), Hnd_subscribe);



            lparams = new List<DocumentedParameter>() {
                new DocumentedParameter {ElementName = "hookType", ElementType = "string", ElementDocumentation = ""},
                new DocumentedParameter {ElementName = "hookName", ElementType = "string", ElementDocumentation = ""}
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.hooks", new Documented
            {
                ElementName = "call",
                ElementDocumentation = ""
            }, lparams.ToArray(), Hnd_call);
        }

        /// <summary>
        /// subscribes a particular action to a particular hook.
        /// You can have any number of hooks, and any number of subscribers to the same hook.
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_subscribe(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var gd = GameData.Singleton.Instance.GameData;
            string hookType = parameters[0].CastToString();
            string hookName = parameters[1].CastToString();
            string linkedAction = parameters[2].CastToString();

            GameData.Modules2.Hooks.SpecializedSubscribtion subscribtionGroup;

            // The first subscription for a hook type creates its group, with an empty
            // name-to-subscription dictionary that is keyed by the group's Specialization.
            if (!gd.Subscriptions.AllSubscriptions.ContainsKey(hookType))
            {
                subscribtionGroup = new GameData.Modules2.Hooks.SpecializedSubscribtion();
                subscribtionGroup.Specialization = hookType;
                subscribtionGroup.Subscribers = new Dictionary<string, GameData.Modules2.Hooks.Subscribtion>();
                gd.Subscriptions.AllSubscriptions.Add(subscribtionGroup.Specialization, subscribtionGroup);
            }

            // The group is read back from the dictionary, so both the new-group case and the
            // existing-group case continue with the stored instance.
            subscribtionGroup = gd.Subscriptions.AllSubscriptions[hookType];

            GameData.Modules2.Hooks.Subscribtion subscribtion;

            // The same lazy creation is repeated one level down for the hook name within its type.
            if (!subscribtionGroup.Subscribers.ContainsKey(hookName))
            {
                subscribtion = new GameData.Modules2.Hooks.Subscribtion();
                subscribtion.Name=hookName;
                subscribtion.Subscribers = new List<string>();
                subscribtionGroup.Subscribers.Add(subscribtion.Name, subscribtion);
            }

            // After this lookup, the subscription is always the one held in the group's
            // Subscribers dictionary.
            subscribtion = subscribtionGroup.Subscribers[hookName];

            // The action name is appended to a List, so subscribing the same action to the same
            // hook twice stores it twice.
            subscribtion.Subscribers.Add(linkedAction);

            return null;
        }

        /// <summary>
        /// calls a particular hook of a given hook type
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_call(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string hookType = parameters[0].CastToString();
            string hookName = parameters[1].CastToString();

            // Whatever the call does with the subscribed actions is left to
            // GameFacade.Modules2.Hooks.Call. This handler only passes the two names through and
            // returns no value.
            GameFacade.Modules2.Hooks.Call(hookType, hookName);

            return null;
        }


    }
}
