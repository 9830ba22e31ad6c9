using GuiCommons.Serialization;
using GuiCommons.Types;

namespace GameControls.Content
{
    /// <summary>
    /// The content of the oups view's click-away control: it shows nothing itself, the oups sprites are drawn by their layer.
    /// </summary>
    public class OupsContent : IGuestContent
    {
        public ContainerViewport ContainerViewport { get; set; }

        public ContainerViewport ParentContainerViewport { get; set; }

        public Color TintColor { get; set; } = Color.White;

        public bool IsDisposed { get; private set; }

        public void Init()
        {
        }

        public void MarkAsChanged()
        {
        }

        public Size Measure(Size maxSize)
        {
            return new Size(0, 0);
        }

        public void Draw(Rectangle target, float transparency)
        {
        }

        public SaveBlock Serialize()
        {
            return new SaveBlock();
        }

        public int Deserialize(SaveBlock saveBlock)
        {
            return 0;
        }

        public void RestoreReferences()
        {
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
