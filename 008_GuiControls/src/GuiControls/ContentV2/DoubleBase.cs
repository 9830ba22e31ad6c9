using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;

namespace GuiControls.ContentV2
{
    /// <summary>
    /// A content made of two contents, A and B, that the derived classes place side by side or over each other.
    /// </summary>
    public class DoubleBase : IGuestContent
    {
        /// <summary>
        /// A's size, as the last Measure found it.
        /// </summary>
        protected Size _aSize;

        public IGuestContent A { get; set; }

        public IGuestContent B { get; set; }

        public ContainerViewport ContainerViewport { get; set; }

        public ContainerViewport ParentContainerViewport { get; set; }

        public Color TintColor { get; set; } = Color.White;

        public bool IsDisposed { get; private set; }

        public virtual void Draw(Rectangle rectangle, float baseTranparency)
        {
        }

        public virtual Size Measure(Size maxSize)
        {
            return new Size(0, 0);
        }

        /// <summary>
        /// Called before the parts are drawn.
        /// </summary>
        protected virtual void PrepareDraw()
        {
        }

        public void Init()
        {
            A?.Init();
            B?.Init();
        }

        public void MarkAsChanged()
        {
            A?.MarkAsChanged();
            B?.MarkAsChanged();
        }

        public virtual SaveBlock Serialize()
        {
            var block = new SaveBlock();
            block.Childs.Add(A.ToBlock());
            block.Childs.Add(B.ToBlock());
            return block;
        }

        public virtual int Deserialize(SaveBlock block)
        {
            A = block.Childs[0].ToIBlockSerializable<IGuestContent>();
            B = block.Childs[1].ToIBlockSerializable<IGuestContent>();
            return 2;
        }

        public void RestoreReferences()
        {
            A?.RestoreReferences();
            B?.RestoreReferences();
        }

        public void Dispose()
        {
            A?.Dispose();
            B?.Dispose();
            IsDisposed = true;
        }
    }
}
