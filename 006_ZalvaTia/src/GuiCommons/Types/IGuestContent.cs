using System;
using GuiCommons.Serialization;

namespace GuiCommons.Types
{
    /// <summary>
    /// What a control shows inside its client rectangle: text, a texture, ...
    /// </summary>
    public interface IGuestContent : IBlockSerializable, IDisposable
    {
        ContainerViewport ContainerViewport { get; set; }
        ContainerViewport ParentContainerViewport { get; set; }
        Color TintColor { get; set; }
        bool IsDisposed { get; }
        void Init();
        void Draw(Rectangle target, float transparency);
        Size Measure(Size maxSize);
        void MarkAsChanged();
    }
}
