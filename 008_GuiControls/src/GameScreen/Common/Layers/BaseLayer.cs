/*
 * Holds a layer's controls by key and keeps them sorted by ZIndex, so every frame pass, draw,
 * input and update, walks them in a fixed order. The sorted list is rebuilt each time the set of
 * controls changes, so the passes never sort. The frame and sink passes forward to each control;
 * Draw and ProcessInput do so only while the layer is Visible. Serialize and Deserialize write and
 * read the layer's fields and controls as eight child blocks in one fixed order.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;
using GuiCommons.Types.LayerTypes;

namespace GameScreen.Common.Layers
{
    /// <summary>
    /// A screen layer holding controls. A smaller ZIndex is nearer the player: such a control is drawn later and asked
    /// for input first.
    /// </summary>
    public class BaseLayer : IScreenLayer
    {
        /// <summary>
        /// Controls by key; adding under a key that is already used replaces that control.
        /// </summary>
        protected ConcurrentDictionary<string, IGuiControl> _components = new ConcurrentDictionary<string, IGuiControl>();
        protected string _name = "";
        /// <summary>
        /// The controls sorted by ascending ZIndex. SortComponents rebuilds it from _components
        /// after each change, so it must never be edited directly.
        /// </summary>
        private List<IGuiControl> _byInputOrder = new List<IGuiControl>();

        /// <summary>
        /// Default constructor required for serialization to work.
        /// </summary>
        public BaseLayer()
        {
        }

        public BaseLayer(IGameScreen parentScreen)
        {
            ParentScreen = parentScreen;
        }

        public string Name
        {
            get => _name;
            set => _name = value;
        }

        public bool Visible { get; set; } = true;

        public string Sink_Click_Hnd { get; set; }

        public string Sink_TooltipAvailable_Hnd { get; set; }

        public IGameScreen ParentScreen { get; set; }

        public int DrawingOrder { get; set; }

        public int InputAccessOrder { get; set; }

        public ELayerCapability LayerCapability { get; set; }

        #region Components

        public virtual void ClearComponents()
        {
            _components.Clear();
            SortComponents();
        }

        public void SortComponents()
        {
            // OrderBy sorts ascending: ZIndex values 2, -1, 0 give the order -1, 0, 2, the nearest
            // control first.
            _byInputOrder = _components.Values.OrderBy(x => x.ZIndex).ToList();
        }

        public virtual void AddComponent(string key, IFrameControl component)
        {
            _components[key] = component;
            SortComponents();
        }

        public virtual void RemoveComponent(string key)
        {
            // A missing key is ignored; the list is still rebuilt.
            _components.TryRemove(key, out _);
            SortComponents();
        }

        public IFrameControl GetComponent(string key)
        {
            // Null when the key is missing or its control is not an IFrameControl.
            return _components.TryGetValue(key, out var component) ? component as IFrameControl : null;
        }

        public bool HasComponent(string key)
        {
            return _components.ContainsKey(key);
        }

        public IGuiControl GetComponentByName(string name)
        {
            // Searches by the controls' Name, not by their keys; null when no control matches.
            return _components.Values.FirstOrDefault(x => x.Name == name);
        }

        /// <summary>
        /// The controls, nearest first.
        /// </summary>
        protected IGuiControl[] InInputOrder()
        {
            // A copy, so a control may add or remove controls while a pass walks the array without
            // breaking the loop; such changes are seen from the next pass on.
            return _byInputOrder.ToArray();
        }

        #endregion

        #region Frame

        public virtual void Init()
        {
        }

        public virtual void LoadContent()
        {
        }

        public virtual void Draw()
        {
            if (!Visible)
            {
                return;
            }
            // Walked backwards so the nearest control is drawn last, over the others: for ZIndex
            // values -1, 0, 2 the draw order is 2, 0, -1.
            var components = InInputOrder();
            for (int i = components.Length - 1; i >= 0; i--)
            {
                components[i].Draw();
            }
        }

        public virtual void DrawToTexture()
        {
            foreach (var component in InInputOrder())
            {
                component.DrawToTexture();
            }
        }

        public virtual void UpdateBeforeInput()
        {
            foreach (var component in InInputOrder())
            {
                component.UpdateBeforeInput();
            }
        }

        public virtual void ProcessInput()
        {
            if (!Visible)
            {
                return;
            }
            // Nearest first, so a near control can handle the input before the controls behind it.
            foreach (var component in InInputOrder())
            {
                component.ProcessInput();
            }
        }

        public virtual void UpdateAfterInput()
        {
            foreach (var component in InInputOrder())
            {
                component.UpdateAfterInput();
            }
        }

        #endregion

        #region Serialization

        public virtual SaveBlock Serialize()
        {
            var block = new SaveBlock();
            // Deserialize reads these blocks back by position, so their order and count must stay
            // the same in both methods.
            block.Childs.Add(_name.ToBlock());
            block.Childs.Add(Visible.ToBlock());
            block.Childs.Add(DrawingOrder.ToBlock());
            block.Childs.Add(InputAccessOrder.ToBlock());
            block.Childs.Add(((int)LayerCapability).ToBlock());
            block.Childs.Add(Sink_Click_Hnd.ToBlock());
            block.Childs.Add(Sink_TooltipAvailable_Hnd.ToBlock());
            block.Childs.Add(_components.ToBlock());
            return block;
        }

        public virtual int Deserialize(SaveBlock block)
        {
            _name = block.Childs[0].ToStr();
            Visible = block.Childs[1].ToBool();
            DrawingOrder = block.Childs[2].ToInt();
            InputAccessOrder = block.Childs[3].ToInt();
            LayerCapability = (ELayerCapability)block.Childs[4].ToInt();
            Sink_Click_Hnd = block.Childs[5].ToStr();
            Sink_TooltipAvailable_Hnd = block.Childs[6].ToStr();
            // The dictionary is replaced, so the sorted list must be rebuilt before any pass uses
            // it.
            _components = block.Childs[7].ToIBlockSerializableStringsConcurrentDictionary<IGuiControl>();
            SortComponents();
            // The number of child blocks this layer read.
            return 8;
        }

        public virtual void RestoreReferences()
        {
            foreach (var component in InInputOrder())
            {
                component.RestoreReferences();
            }
        }

        public virtual void RegisterSinks()
        {
            foreach (var component in InInputOrder())
            {
                component.RegisterSinks();
            }
        }

        public virtual void UnregisterSinks()
        {
            foreach (var component in InInputOrder())
            {
                component.UnregisterSinks();
            }
        }

        #endregion
    }
}
