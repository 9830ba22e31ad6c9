using System.Collections.Generic;
using GameData.Modules2.Hooks;

namespace GameData
{
    /// <summary>
    /// The hooks scripts subscribe to, by hook type.
    /// </summary>
    public class Subscriptions
    {
        public Dictionary<string, SpecializedSubscribtion> AllSubscriptions { get; set; } =
            new Dictionary<string, SpecializedSubscribtion>();
    }
}
