/*
 * Adds an integer AbsoluteSet to the base save format, stored as the child block right after the
 * ones the base writes.
 */
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;

namespace GuiControls.ContentV2
{
    public class DoubleBaseAbs : DoubleBase
    {
        public int AbsoluteSet { get; set; }

        public override SaveBlock Serialize()
        {
            var b = base.Serialize();
            b.Childs.Add(AbsoluteSet.ToBlock());
            return b;
        }

        public override int Deserialize(SaveBlock block)
        {
            // The base returns the next unread child index, so AbsoluteSet is read there and i + 1
            // is returned for a further subclass to continue from.
            int i = base.Deserialize(block);

            AbsoluteSet = block.Childs[i].ToInt();
            return i + 1;
        }
    }
}
