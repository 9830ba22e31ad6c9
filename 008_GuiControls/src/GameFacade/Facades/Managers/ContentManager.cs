namespace GameFacade.Facades.Managers
{
    /// <summary>
    /// Named content managers of the engine, each reading from its root folder.
    /// </summary>
    public static class ContentManager
    {
        public static void Register(string cmName, string rootFolder)
        {
            Engine3DProxy.Singleton.Instance.RegisterContentManager(cmName, rootFolder);
        }

        public static void Unregister(string cmName)
        {
            Engine3DProxy.Singleton.Instance.UnregisterContentManager(cmName);
        }
    }
}
