using System.Collections.Generic;

namespace GameData.Modules2.Hooks
{
    /// <summary>
    /// One hook and the linked actions subscribed to it.
    /// </summary>
    public class Subscribtion
    {
        public string Name { get; set; }

        public List<string> Subscribers { get; set; }
    }
}
