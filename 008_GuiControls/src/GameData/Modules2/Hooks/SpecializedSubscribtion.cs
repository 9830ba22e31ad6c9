using System.Collections.Generic;

namespace GameData.Modules2.Hooks
{
    /// <summary>
    /// The hooks of one hook type, by hook name.
    /// </summary>
    public class SpecializedSubscribtion
    {
        public string Specialization { get; set; }

        public Dictionary<string, Subscribtion> Subscribers { get; set; }
    }
}
