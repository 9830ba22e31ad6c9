/*
 * A disposable per-frame GUI item with an id, a z-order, bounds, its container and viewport, and a
 * way to move by an offset.
 */
using System;

namespace GuiCommons.Types
{
    public interface IGuiControl : IGuiItem, IDisposable
    {
        string Id { get; }
        int ZIndex { get; set; }
        Rectangle Rectangle { get; }
        int Top { get; }
        IFrameControl Container { get; set; }
        ContainerViewport ParentViewport { get; set; }
        bool IsDisposed { get; }
        void Offset(int x, int y);
    }
}
