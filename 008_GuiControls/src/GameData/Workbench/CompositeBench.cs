/*
 * Groups three keyed stores, one each for frame controls, modal dialogs and guest content, all
 * created empty on construction. Clear empties all three, and HasContent is true if any of them
 * holds an entry. The properties are settable, so a store can be replaced from outside.
 */
using System.Collections.Concurrent;
using GuiCommons.Types;

namespace GameData.Workbench
{
    public class CompositeBench
    {
        public GenericWorkBench<IFrameControl> FrameBench { get; set; }
        public GenericWorkBench<IModalDialog> FormsBench { get; set; }
        public GenericWorkBench<IGuestContent> ContentBench { get; set; }

        public CompositeBench() {
            ContentBench = new GenericWorkBench<IGuestContent>();
            FormsBench = new GenericWorkBench<IModalDialog>();
            FrameBench = new GenericWorkBench<IFrameControl>();
        }

        public void Clear() {
            FrameBench.Clear();
            FormsBench.Clear();
            ContentBench.Clear();
        }

        public bool HasContent() {
            return ContentBench.HasContent() || FormsBench.HasContent() || FrameBench.HasContent();
        }
    }
}
