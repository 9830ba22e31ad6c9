/*
 * Adds a float PercentSet to the base save format, stored as the child block right after the ones
 * the base writes.
 */
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;

namespace GuiControls.ContentV2
{
    public class DoubleBasePercent : DoubleBase
    {
        public float PercentSet { get; set; }

        public override SaveBlock Serialize()
        {
            var b = base.Serialize();
            b.Childs.Add(PercentSet.ToBlock());
            return b;
        }

        public override int Deserialize(SaveBlock block)
        {
            // The base returns the next unread child index, so PercentSet is read there and i + 1
            // is returned, matching the order Serialize appends in.
            int i = base.Deserialize(block);

            PercentSet = block.Childs[i].ToFloat();
            return i + 1;
        }
    }
}
