/*
 * Keeps the open modal windows as a stack whose last entry is the top. Each pushed window gets a
 * ZIndex one below the top window's, so BaseLayer draws it last and sorts it first. A named
 * pipeline sink pops the top window. Pops notify the window and drop its control. While any window
 * is open, only the top window and the layer's controls that are not dialogs get input.
 */
using System.Collections.Generic;
using System.Linq;
using GuiCommons;
using GuiCommons.Messaging;
using GuiCommons.Types;
using GuiCommons.Types.LayerTypes;

namespace GameScreen.Common.Layers
{
    /// <summary>
    /// A stack of modal windows: all are drawn, only the top one gets input, and while one is open nothing under the
    /// layer gets the mouse.
    /// </summary>
    public class ModalDialogsLayer : BaseLayer, IDialogsLayer
    {
        /// <summary>
        /// The open windows, oldest first; the last one is the top.
        /// </summary>
        private readonly List<IModalDialog> _windows = new List<IModalDialog>();
        private string _sinkSimplyJustCloseWindow;

        /// <summary>
        /// Default constructor required for serialization to work.
        /// </summary>
        public ModalDialogsLayer()
        {
        }

        public ModalDialogsLayer(IGameScreen parentScreen) : base(parentScreen)
        {
            _name = "ModalDialogs";
        }

        /// <summary>
        /// The sink that closes the top window.
        /// </summary>
        public string Sink_SimplyJustCloseWindow
        {
            get => _sinkSimplyJustCloseWindow;
            set
            {
                Pipeline.Instance.UnregisterSink(_sinkSimplyJustCloseWindow);
                _sinkSimplyJustCloseWindow = value;
                // Setting a new name moves the handler: the old sink name is unregistered before
                // the new one is registered.
                Pipeline.Instance.RegisterSink(_sinkSimplyJustCloseWindow, (sender, e) => RemoveTopWindow());
            }
        }

        public void AddTopWindow(IModalDialog window)
        {
            window.LayerName = _name;
            // The first window gets 0, then -1, -2 and so on, so each new window is nearer than
            // the one below it.
            window.ZIndex = _windows.Count == 0 ? 0 : _windows[_windows.Count - 1].ZIndex - 1;
            _windows.Add(window);
            AddComponent(window.Id, window);
        }

        public void RemoveTopWindow()
        {
            if (_windows.Count == 0)
            {
                return;
            }
            var window = _windows[_windows.Count - 1];
            // The window leaves the stack before NotifyClosing runs, so anything the notification
            // does sees the next window as the top.
            _windows.RemoveAt(_windows.Count - 1);
            window.NotifyClosing();
            RemoveComponent(window.Id);
        }

        public void RemoveAllWindows()
        {
            while (_windows.Count > 0)
            {
                // Closes from the top down, so each window is notified in turn.
                RemoveTopWindow();
            }
        }

        public override void ClearComponents()
        {
            // Unlike RemoveAllWindows, this drops the windows without calling NotifyClosing.
            _windows.Clear();
            base.ClearComponents();
        }

        public override void ProcessInput()
        {
            var components = InInputOrder();
            if (_windows.Count == 0)
            {
                foreach (var component in components)
                {
                    component.ProcessInput();
                }
                return;
            }
            _windows[_windows.Count - 1].ProcessInput();
            // Windows below the top get no input; any other controls still do.
            foreach (var component in components.Where(x => !(x is IModalDialog)))
            {
                component.ProcessInput();
            }
            Singleton.Instance.UserInputState.MouseInputHandled = true;
        }
    }
}
