/*
 * Container control that keeps guest controls in a concurrent dictionary keyed by Id and sets
 * itself as each guest's Container. Lifecycle calls are forwarded to the guests. Guests are drawn
 * in descending ZIndex order, but updated and given input in ascending order, so the lowest ZIndex
 * is painted last and polled first. Each update gives guests the panel's own Viewport carrying the
 * parent's slides. It also computes the virtual size as the extent of visible guests measured from
 * the panel's top-left. FindById searches nested panels depth-first.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using GuiCommons;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;

namespace GuiControls.Controls
{
    public class Panel : SimpleControl, IPanel
    {
        private static readonly Object syncRoot = new Object();

        #region constructor & destructor

        public int VirtualWidth { get; set; }

        public int VirtualHeight { get; set; }

        /// <summary>
        /// TryAdd is used when adding, so a second guest with an existing Id is silently not
        /// stored.
        /// </summary>
        public ConcurrentDictionary<string, IGuiControl> GuestContentDictionary { get; set; }

        public Panel()
        {
            GuestContentDictionary = new ConcurrentDictionary<string, IGuiControl>();
        }

        #endregion

        public override SaveBlock Serialize()
        {
            var x = base.Serialize();
            // Child order is guests, VirtualWidth, VirtualHeight, matching the reads in
            // Deserialize.
            x.Childs.Add(GuestContentDictionary.ToBlock());
            x.Childs.Add(VirtualWidth.ToBlock());
            x.Childs.Add(VirtualHeight.ToBlock());
            return x;
        }

        public override int Deserialize(SaveBlock block)
        {
            var x = base.Deserialize(block);
            GuestContentDictionary = block.Childs[x].ToIBlockSerializableStringsConcurrentDictionary<IGuiControl>();
            VirtualWidth = block.Childs[x + 1].ToInt();
            VirtualHeight = block.Childs[x + 2].ToInt();
            return x + 2 + 1; //VirtualWidth + VirtualHeight + Controls
        }

        public override void RestoreReferences()
        {
            base.RestoreReferences();

            if (GuestContentDictionary != null)
            {
                foreach (var key in GuestContentDictionary.Keys.ToArray())
                {
                    var temp = GuestContentDictionary[key];
                    temp.RestoreReferences();
                }
            }
        }

        public override void RegisterSinks()
        {
            base.RegisterSinks();

            foreach (var key in GuestContentDictionary.Keys.ToArray())
            {
                var temp = GuestContentDictionary[key];
                temp.RegisterSinks();
            }
        }

        public override void UnregisterSinks()
        {
            base.UnregisterSinks();

            foreach (var key in GuestContentDictionary.Keys.ToArray())
            {
                var temp = GuestContentDictionary[key];
                temp.UnregisterSinks();
            }
        }
        public override void Init()
        {
            UpdateBeforeInput();
        }

        public override void Draw()
        {
            if (Visible)
            {
                base.Draw();
                // The highest ZIndex is drawn first, so guests with lower ZIndex paint over it;
                // ToList draws from a snapshot.
                foreach (var control in GuestContentDictionary.Values.OrderByDescending(x => x.ZIndex).ToList())
                {
                    control.Draw();
                }
            }
        }


        public override void DrawToTexture()
        {

            if (Visible)
            {
                base.DrawToTexture();
                foreach (var control in GuestContentDictionary.Values.OrderByDescending(x => x.ZIndex).ToList())
                {
                    control.DrawToTexture();
                }
            }
        }

        public override void UpdateBeforeInput()
        {
            base.UpdateBeforeInput();
            int virtualWidth = 0;
            int virtualHeight = 0;

            // Ids are snapshotted in ascending ZIndex; TryGetValue skips any guest removed while
            // the loop runs.
            var guests = GuestContentDictionary.Values.OrderBy(x => x.ZIndex).Select(x => x.Id).ToList();
            for (var index = 0; index < guests.Count; index++)
            {
                if (GuestContentDictionary.TryGetValue(guests[index], out IGuiControl c))
                {
                    if (c.Visible)
                    {
                        // The panel's own viewport takes the parent's scroll slides before each
                        // guest updates against it.
                        Viewport.XSlide = ParentViewport.XSlide;
                        Viewport.YSlide = ParentViewport.YSlide;
                        c.ParentViewport = Viewport;
                        c.UpdateBeforeInput();
                        if (virtualWidth<(c.Rectangle.Left + c.Rectangle.Width))
                        {
                            virtualWidth = (c.Rectangle.Left + c.Rectangle.Width);
                        }

                        if (virtualHeight<(c.Rectangle.Top + c.Rectangle.Height))
                        {
                            virtualHeight = (c.Rectangle.Top + c.Rectangle.Height);
                        }
                    }
                }
            }
            // Converts absolute edges into sizes from the panel's top-left. Example: panel left
            // 100 with guests ending at 250 and 180 gives 150. With no visible guest the result is
            // -Rectangle.Left.
            VirtualWidth = virtualWidth - Rectangle.Left;
            VirtualHeight = virtualHeight - Rectangle.Top;

            base.UpdateBeforeInput();
        }

        public override void ProcessInput()
        {
            // While a gesture runs, the panel's pressed and not-pressed tracking fields are reset.
            if (Singleton.Instance.UserInputState.GestureInProgress)
            {
                _mouseWasPressed = false;
                _mouseWasNOTPressed = true;
            }

            // Read before the guests run, so the flag can be compared afterwards to see whether a
            // guest claimed the mouse.
            var parentMouseHandled = Singleton.Instance.UserInputState.MouseInputHandled;

            List<IGuiControl> controls = new List<IGuiControl>();
            foreach (var control in GuestContentDictionary.Values)
            {
                controls.Add(control);
            }

            controls = GuestContentDictionary.Values.OrderBy(x=>x.ZIndex).ToList();
            for (int i = 0; i < controls.Count; i++)
            {
                var control = controls[i];
                // If a guest has left the dictionary during this loop, for example through an
                // earlier guest's input handling, the remaining guests are skipped for this pass.
                if (!GuestContentDictionary.ContainsKey(control.Id))
                {
                    break;
                }
                else
                {
                    control.ProcessInput();
                }
            }

            var childMouseHandled = Singleton.Instance.UserInputState.MouseInputHandled;
            // True only when the mouse was unhandled before the guests ran and handled after.
            MouseOverChild = !parentMouseHandled & childMouseHandled;


            base.ProcessInput();
        }

        public override void Offset(int x, int y)
        {
            base.Offset(x, y);
            // Snapshot via ToArray, so every guest moves with the panel even if the dictionary
            // changes.
            foreach (var control in GuestContentDictionary.Values.ToArray())
            {
                control.Offset(x, y);
            }
        }

        public override void UpdateAfterInput()
        {
            // Guests finish their post-input update before the panel's base does.
            foreach (var control in GuestContentDictionary.Values.ToArray())
            {
                control.UpdateAfterInput();
            }
            base.UpdateAfterInput();
        }

        #region Disposing

        private bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            // The flag makes guest disposal run once; base.Dispose is still called on every call.
            if (!disposedValue)
            {
                if (disposing)
                {
                    var keys = GuestContentDictionary.Keys.ToArray();
                    var controlArray = GuestContentDictionary.Values.ToArray();
                    foreach (var k in keys)
                    {
                        // Null entries and guests already disposed are skipped.
                        var control = GuestContentDictionary[k];
                        if (control != null)
                        {
                            if (!control.IsDisposed)
                            {
                                control.Dispose();
                            }
                        }

                    }

                    GuestContentDictionary.Clear();
                }
                disposedValue = true;
            }

            // call base class implementation
            base.Dispose(disposing);
        }

        #endregion

        #region IPanel implementation

        /// <summary>
        /// Virtual so derived panels can expose a different guest set or area through IPanel.
        /// </summary>
        public virtual ConcurrentDictionary<string, IGuiControl> ApparentGuestContentDictionary => GuestContentDictionary;

        public virtual Rectangle GuestArea => _clientRectangle;

        public virtual void AddGuestControl(IGuiControl control)
        {
            // The guest is shifted by the client top-left, so its coordinates become absolute.
            control.Offset(_clientRectangle.Left, _clientRectangle.Top);
            SetGuestContainer(control);
            GuestContentDictionary.TryAdd(control.Id, control);
        }

        protected virtual void SetGuestContainer(IGuiControl guest)
        {
            guest.Container = this;
        }

        public virtual void RemoveGuestControl(IGuiControl control)
        {
            // Container is cleared only when the Id was actually present.
            GuestContentDictionary.TryRemove(control.Id, out var val);
            if (val != null)
            {
                val.Container = null;
            }
        }

        public virtual void ClearGuestControls()
        {
            var keys = GuestContentDictionary.Keys.ToArray();
            for (int i = 0; i < keys.Length; i++)
            {
                // Each removed guest loses its Container link; the Clear afterwards also drops
                // entries added meanwhile, without unlinking them.
                GuestContentDictionary.TryRemove(keys[i], out var val);
                if (val != null)
                {
                    val.Container = null;
                }
            }
            GuestContentDictionary.Clear();
        }

        public virtual IGuiControl GetGuestByName(string guestName)
        {
            // Returns the first guest with that Name in dictionary order, or null; only direct
            // guests are searched.
            return GuestContentDictionary.Values.FirstOrDefault(x => x.Name == guestName);
        }

        public virtual IGuiControl GetGuestById(string guestId)
        {
            // Unknown Ids throw KeyNotFoundException here, whereas FindById returns null.
            return GuestContentDictionary[guestId];
        }

        public virtual IGuiControl FindById(string id)
        {
            // Direct guests are checked first, then each guest that is itself an IPanel is
            // searched recursively; the first match wins.
            if (GuestContentDictionary.ContainsKey(id))
            {
                return GuestContentDictionary[id];
            }
            else
            {
                foreach (var guest in GuestContentDictionary.Values)
                {
                    if (guest is IPanel panel)
                    {
                        var ctl = panel.FindById(id);
                        if (ctl != null)
                        {
                            return ctl;
                        }
                    }
                }
            }
            return null;
        }

        #endregion
    }
}
