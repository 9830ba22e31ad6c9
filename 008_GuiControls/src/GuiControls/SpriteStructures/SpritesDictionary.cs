/*
 * Versioned container of sprites keyed by id. The sprites sit in a concurrent dictionary
 * serialized with full type names, alongside a z-ordered list that JSON skips and that therefore
 * starts empty after deserialization.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using GuiCommons;
using Newtonsoft.Json;

namespace GuiControls.SpriteStructures
{
    public class SpritesDictionary : Versionable
    {
        [JsonProperty(TypeNameHandling = TypeNameHandling.All)]
        public ConcurrentDictionary<string, SpriteStructure> Sprites { get; set; } = new ConcurrentDictionary<string, SpriteStructure>();

        [JsonIgnore]
        public List<SpriteStructure> ZIndexedSprites { get; set; } = new List<SpriteStructure>();
    }
}
