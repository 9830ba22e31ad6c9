using BrileDexManager;

namespace GameFacade.Modules2
{
    /// <summary>
    /// Calling a hook runs, in the main thread, every script subscribed to it (modules.hooks.subscribe).
    /// </summary>
    public static class Hooks
    {
        public static void Call(string hookType, string hookName)
        {
            var subscriptions = GameData.Singleton.Instance.GameData.Subscriptions.AllSubscriptions;
            if (subscriptions.TryGetValue(hookType, out var group) && group.Subscribers.TryGetValue(hookName, out var subscription))
            {
                foreach (var linkedAction in subscription.Subscribers.ToArray())
                {
                    ScriptCaller.Instance.ExecuteInMainThread(linkedAction);
                }
            }
        }
    }
}
