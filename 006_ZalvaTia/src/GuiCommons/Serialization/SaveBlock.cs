using System.Collections.Generic;

namespace GuiCommons.Serialization
{
    /// <summary>
    /// One node of saved GUI state: a value, or child blocks, or null.
    /// </summary>
    public class SaveBlock
    {
        public List<SaveBlock> Childs { get; set; } = new List<SaveBlock>();
        public string Value { get; set; }
        public bool Null { get; set; }
        public string Hint { get; set; }
    }
}
