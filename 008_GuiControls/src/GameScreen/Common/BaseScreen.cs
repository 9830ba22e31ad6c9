/*
 * Hosts a game screen as a set of named layers and drives them through a per-frame cycle of
 * UpdateBeforeInput, ProcessInput, UpdateAfterInput and drawing. LoadContent builds the standard
 * layers through AddLayer, which turns one order number into an input order and an opposite
 * drawing order. GetOrdered caches the two sorted lists that the per-frame loops walk. Clicks,
 * tooltips and linked actions arrive as Pipeline sinks and become ScriptCaller calls, and queued
 * calls from shared game data run only after a draw. Serialize and Deserialize must agree on the
 * order of child blocks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Threading;
using BrileDex;
using BrileDexManager;
using Engine3DProxy.Helpers;
using GameScreen.Common.Layers;
using GuiCommons;
using GuiCommons.LinkableAction;
using GuiCommons.Messaging;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;
using GuiCommons.Types.GUI;
using GuiCommons.Types.LayerTypes;
using GuiControls;
using GuiControls.Controls;
using GuiControls.SpriteStructures;

namespace GameScreen.Common
{
    public class BaseScreen : IGameScreen, IScreenHandle, IBlockSerializable
    {
        /// <summary>
        /// Static, so one lock is shared by every screen instance: drawing and the three update
        /// phases of all screens never overlap each other.
        /// </summary>
        private static readonly object syncRoot = new();

        /// <summary>
        /// Runs once per type rather than per screen, so the ScriptCaller events are subscribed a
        /// single time however many screens are created.
        /// </summary>
        static BaseScreen()
        {
            ScriptCaller.Instance.TaskStarted += Instance_TaskStarted;
            ScriptCaller.Instance.TaskCompleted += Instance_TaskCompleted;
            ScriptCaller.Instance.QueryFileContent += Instance_QueryFileContent;
        }

        /// <summary>
        /// Supplies script source on request by reading "&lt;ScriptId&gt;.c-cup" from the
        /// configured data folder; for example ScriptId "intro" reads intro.c-cup there.
        /// </summary>
        private static void Instance_QueryFileContent(object sender, QuertyFileContentEventArgs e)
        {
            var cupFileName = $"{e.ScriptId}.c-cup";
            var fileFullPath = Path.Combine(SysConfig.Main.DataFolder, cupFileName);
            e.ScriptContent = FileHelper.DoReadFile(fileFullPath);
        }

        /// <summary>
        /// Keyed by layer code; ImmutableDictionary.Add throws when a code is added twice with a
        /// different layer, so each layer code must be unique per screen.
        /// </summary>
        protected ImmutableDictionary<string, IScreenLayer> _allLayers =
            ImmutableDictionary<string, IScreenLayer>.Empty;

        protected GameScreen.Common.Layers.CursorAndTooltipLayer _cursorAndTooltip;
        protected ImmutableList<IScreenLayer> _layersByDrawingOrder = ImmutableList<IScreenLayer>.Empty;
        protected ImmutableList<IScreenLayer> _layersByInputAccessOrder = ImmutableList<IScreenLayer>.Empty;
        protected string _contentManagerName;
        private string _sink_Click;
        private string _sink_TooltipAvailable;
        private string _sink_ExceptionAcknowledge;

        /// <summary>
        /// The three handles are set through their properties, so each assignment also registers
        /// the matching sink under a fresh GUID. The content manager name starts as "shared".
        /// </summary>
        public BaseScreen()
        {
            Pipeline.Instance.RegisterTooltipAvailableSink(_AnyLayer_TooltipAvailableSink);
            Pipeline.Instance.RegisterLinkedActionSink(_AnyLayer_LinkedActionSink);
            Pipeline.Instance.RegisterMakeExternalCallSink(AnyLayer_MakeExternalCallSink);

            Sink_Click_Hnd = Guid.NewGuid().ToString();
            Sink_TooltipAvailable_Hnd = Guid.NewGuid().ToString();
            Sink_ExceptionAcknowledge_Hnd = Guid.NewGuid().ToString();
            _contentManagerName = "shared";
        }

        private static void Instance_TaskCompleted(object sender, TaskCompletedEventArgs e)
        {
            GameData.AllGameData gd = GameData.Singleton.Instance.GameData;
            // Drops the finished task's cancellation source, pairing with the TryAdd made when the
            // task started.
            gd.ThreadCancellationSources.TryRemove(e.TaskId, out _);

            if (!gd.RunningTasks.TryGetValue(e.TaskId, out var resultData) || resultData.RememberTaskResult)
            {
                return;
            }

            gd.RunningTasks.TryGetValue(e.TaskId, out var tkRefData);
        }

        /// <summary>
        /// Every started task records its cancellation source, but its reference data is kept in
        /// RunningTasks only when RememberTaskResult is set.
        /// </summary>
        private static void Instance_TaskStarted(object sender, TaskStartedEventArgs e)
        {
            GameData.AllGameData gd = GameData.Singleton.Instance.GameData;
            gd.ThreadCancellationSources.TryAdd(e.TaskId, e.TokenSource);
            if (e.TaskRefData.RememberTaskResult)
            {
                gd.RunningTasks.TryAdd(e.TaskId, e.TaskRefData);
            }
        }

        /// <summary>
        /// Attaches an already built layer and points it at this screen's click and tooltip sinks.
        /// It does not call GetOrdered, so the caller must do that before the layer is drawn or
        /// updated.
        /// </summary>
        protected void AddLayer(IScreenLayer layer)
        {
            layer.Sink_TooltipAvailable_Hnd = Sink_TooltipAvailable_Hnd;
            layer.Sink_Click_Hnd = Sink_Click_Hnd;
            _allLayers = _allLayers.Add(layer.Name, layer);
        }

        /// <summary>
        /// Only Button senders with a non-blank LinkedAction produce a script call; other senders
        /// and empty actions are ignored.
        /// </summary>
        public virtual void _AnyLayer_ClickOnComponent(object sender, EventArgs e)
        {
            if (sender is not Button)
            {
                return;
            }

            var myBtn = (Button) sender;
            if (string.IsNullOrWhiteSpace(myBtn.LinkedAction))
            {
                return;
            }

            ScriptCaller.Instance.ExecuteInMainThread(myBtn.LinkedAction);
        }

        /// <summary>
        /// Rebuilds both cached lists after any change to _allLayers. The per-frame loops read only
        /// these lists, so a layer missing from them is neither drawn nor given input.
        /// </summary>
        protected void GetOrdered()
        {
            _layersByDrawingOrder = _allLayers.Values.OrderBy(x => x.DrawingOrder).ToImmutableList();
            _layersByInputAccessOrder = _allLayers.Values.OrderBy(x => x.InputAccessOrder).ToImmutableList();
        }

        #region internal events

        public void _AnyLayer_TooltipAvailable(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fills the cursor layer with the hovered component's control, tooltip text and whether it
        /// has an action. UpdateBeforeInput clears these values each frame, so a tooltip stays only
        /// while some layer keeps reporting it.
        /// </summary>
        public void _AnyLayer_TooltipAvailableSink(object sender, EventArgs e)
        {
            var chSender = (ILinkedToLinkedToAction) sender;
            if (_cursorAndTooltip != null)
            {
                _cursorAndTooltip.TooltipedControl = chSender.LinkedToActionComponent.GuiControl;
                _cursorAndTooltip.TooltipContent = chSender.LinkedToActionComponent.Tooltip;
                _cursorAndTooltip.ShowClicker(chSender.LinkedToActionComponent.HasAction);
            }
        }

        /// <summary>
        /// Runs the linked action of the component that raised the event on the main script thread.
        /// </summary>
        public void _AnyLayer_LinkedActionSink(object sender, EventArgs e)
        {
            var chSender = (ILinkedToLinkedToAction) sender;
            ScriptCaller.Instance.ExecuteInMainThread(chSender.LinkedToActionComponent.LinkedAction);
        }

        /// <summary>
        /// External calls go through Execute with no cancellation and the "MAIN_THREAD" target.
        /// </summary>
        private void AnyLayer_MakeExternalCallSink(object sender, MakeExternalCallEventArgs e)
        {
            ScriptCaller.Instance.Execute(e.ExternalCall, CancellationToken.None, "MAIN_THREAD");
        }

        #endregion

        /// <summary>
        /// Walks layers in drawing order, skipping null entries.
        /// </summary>
        public virtual void DrawToTexture()
        {
            for (var ix = 0; ix < _layersByDrawingOrder.Count; ix++)
            {
                if (_layersByDrawingOrder[ix] != null)
                {
                    _layersByDrawingOrder[ix].DrawToTexture();
                }
            }
        }

        public virtual void Initialize()
        {
        }

        /// <summary>
        /// The third argument is the layer's order number: lower numbers get input first and are
        /// drawn last, so CursorAndTooltip (0) is on top and BackgroundDecorations (13) is drawn
        /// first. The init script flag is reset at the end, so the next ProcessInput runs
        /// LoadContent_InitializationScript again.
        /// </summary>
        public virtual void LoadContent()
        {
            AddLayer(ELayerCapability.Visuals, "CursorAndTooltip", 0);
            AddLayer(ELayerCapability.ModalDialogs, "ErrorMessages", 3);
            AddLayer(ELayerCapability.Controls, "CommonGUI", 10);
            AddLayer(ELayerCapability.Controls, "BackgroundDecorations", 13);
            AddLayer(ELayerCapability.SpritesAndFx, "Sprites", 12);
            AddLayer(ELayerCapability.Controls, "Overlay", 11);
            AddLayer(ELayerCapability.ModalDialogs, "ModalDialogOverTopGUI", 4);
            AddLayer(ELayerCapability.ModalDialogs, "ModalOverCommonGUI", 9);
            AddLayer(ELayerCapability.OupsSprites, "OupsSprites", 7);
            AddLayer(ELayerCapability.FlyersQueue, "FlyersQueue", 5);
            AddLayer(ELayerCapability.DebugInfo, "Debug", 1);
            AddLayer(ELayerCapability.DeveloperInfo, "Developer", 2);

            var debugBoard = new GameControls.Controls.CommonGui.DebugBoard();
            debugBoard.Init();
            _allLayers["Debug"].AddComponent(debugBoard.Id, debugBoard);

            var devBoard = new GameControls.Controls.CommonGui.DeveloperBoard();
            devBoard.Init();
            // Adds a DeveloperBoard and re-sorts the Developer layer's components.
            IScreenLayer devLayer = _allLayers["Developer"];
            devLayer.AddComponent(devBoard.Id, devBoard);
            devLayer.SortComponents();

            GetOrdered();
            _scriptInitialized = false;
        }

        private bool _scriptInitialized;
        /// <summary>
        /// Queue state used by CallSync and DrawInMainBatch: 0 idle, 1 calls waiting for a draw, 2
        /// a draw has happened and the queues can be drained.
        /// </summary>
        private int _processQueuedCalls;

        /// <summary>
        /// Runs the initialization script at most once per LoadContent. The flag is set before the
        /// call, so if the script throws it is not retried.
        /// </summary>
        protected void EnsureInitialized()
        {
            if (_scriptInitialized)
            {
                return;
            }

            _scriptInitialized = true;
            LoadContent_InitializationScript();
        }

        public virtual void DrawInMainBatch()
        {
            lock (syncRoot)
            {
                for (var ix = 0; ix < _layersByDrawingOrder.Count; ix++)
                {
                    if (_layersByDrawingOrder[ix] != null)
                    {
                        _layersByDrawingOrder[ix].Draw();
                    }
                }

                // Moves the queue state from 1 to 2, letting the next UpdateAfterInput drain the
                // queued calls only once a frame has been drawn.
                if (_processQueuedCalls == 1)
                {
                    _processQueuedCalls = 2;
                }
            }
        }

        public virtual void UpdateBeforeInput()
        {
            lock (syncRoot)
            {
                // Clears last frame's tooltip before layers handle input, so only controls still
                // hovered this frame set it again through the tooltip sink.
                if (_cursorAndTooltip != null)
                {
                    _cursorAndTooltip.TooltipedControl = null;
                    _cursorAndTooltip.TooltipContent = null;
                    _cursorAndTooltip.ShowClicker(false);
                }

                // Layers are visited in input order, lowest order number first, followed by
                // sprites that belong to no layer.
                for (var ix = 0; ix < _layersByInputAccessOrder.Count; ix++)
                {
                    if (_layersByInputAccessOrder[ix] != null)
                    {
                        _layersByInputAccessOrder[ix].UpdateBeforeInput();
                    }
                }

                NonLayeredSpritesUpdater.UpdateBeforeInput();
            }
        }

        public virtual void ProcessInput()
        {
            lock (syncRoot)
            {
                // The first input pass after LoadContent runs the initialization script before any
                // layer sees input.
                EnsureInitialized();

                for (var ix = 0; ix < _layersByInputAccessOrder.Count; ix++)
                {
                    if (_layersByInputAccessOrder[ix] != null)
                    {
                        _layersByInputAccessOrder[ix].ProcessInput();
                    }
                }
            }
        }

        public virtual void UpdateAfterInput()
        {
            lock (syncRoot)
            {
                // Queued calls are handled before layers update, so their effects are visible in
                // this frame's layer updates.
                CallSync();

                for (var ix = 0; ix < _layersByInputAccessOrder.Count; ix++)
                {
                    if (_layersByInputAccessOrder[ix] != null)
                    {
                        _layersByInputAccessOrder[ix].UpdateAfterInput();
                    }
                }

                NonLayeredSpritesUpdater.UpdateAfterInput();
            }
        }

        private void ExceptionDialogOk_Click(object sender, EventArgs e)
        {
        }

        public ICursorAndTooltipLayer GetCursorAndTooltipLayer()
        {
            return _cursorAndTooltip;
        }

        /// <summary>
        /// Uses the dictionary indexer, so an unknown layer code throws KeyNotFoundException.
        /// </summary>
        public IScreenLayer GetLayerByCode(string layerCode)
        {
            return _allLayers[layerCode];
        }

        public string[] GetAllLayerCodes()
        {
            return _allLayers.Keys.ToArray();
        }

        /// <summary>
        /// An empty or null action returns string.Empty without running a script. Otherwise it runs
        /// the script synchronously on the main thread and converts the result to a string.
        /// </summary>
        public string GetScriptResult(string linkedAction)
        {
            return string.IsNullOrEmpty(linkedAction)
                ? string.Empty
                : ScriptCaller.Instance.Execute(linkedAction, "string", CancellationToken.None, "MAIN_THREAD")
                    .CastToString();
        }

        public void CallScript(string linkedAction)
        {
            ScriptCaller.Instance.ExecuteInMainThread(linkedAction);
        }

        public IGameScreen ActiveScreen => this;

        /// <summary>
        /// Builds a layer for the given capability. Visuals also becomes the screen's cursor and
        /// tooltip layer, and any capability not listed throws. The order number is mapped to both
        /// sort keys: 0 gives input order int.MinValue and drawing order int.MaxValue, and 13 gives
        /// int.MinValue+13 and int.MaxValue-13. Input order therefore ascends and drawing order
        /// descends with the number, which holds for non-negative values.
        /// </summary>
        public void AddLayer(ELayerCapability capabilities, string layerCode, int inputOrder)
        {
            IScreenLayer myLayer;
            switch (capabilities)
            {
                case ELayerCapability.Visuals:
                    _cursorAndTooltip = new GameScreen.Common.Layers.CursorAndTooltipLayer(this);
                    _cursorAndTooltip.Init();
                    _cursorAndTooltip.LoadContent();
                    myLayer = _cursorAndTooltip;
                    break;
                case ELayerCapability.DebugInfo:
                    myLayer = new GameScreen.Common.Layers.DebugInfoLayer(this);
                    var debugBoard = new GameControls.Controls.CommonGui.DebugBoard();
                    debugBoard.Init();
                    myLayer.AddComponent(debugBoard.Id, debugBoard);
                    myLayer.SortComponents();
                    break;
                case ELayerCapability.DeveloperInfo:
                    myLayer = new GameScreen.Common.Layers.DeveloperInfoLayer(this);
                    var devBoard = new GameControls.Controls.CommonGui.DeveloperBoard();
                    devBoard.Init();
                    myLayer.AddComponent(devBoard.Id, devBoard);
                    myLayer.SortComponents();
                    break;
                case ELayerCapability.FlyersQueue:
                    myLayer = new GameScreen.Common.Layers.FlyersQueueLayer(this);
                    break;
                case ELayerCapability.ModalDialogs:
                    myLayer = new GameScreen.Common.Layers.ModalDialogsLayer(this);
                    break;
                case ELayerCapability.OupsSprites:
                    myLayer = new GameScreen.Common.Layers.OupsSpritesLayer(this);
                    break;
                case ELayerCapability.SpritesAndFx:
                    myLayer = new GameScreen.Common.Layers.SpritesLayer(this);
                    break;
                case ELayerCapability.SpritesFx:
                    myLayer = new GameScreen.Common.Layers.SpritesFXLayer(this);
                    break;
                case ELayerCapability.Controls:
                    myLayer = new GameScreen.Common.Layers.CommonGUILayer(this);
                    break;
                default:
                    throw new Exception("Unknown capability requested!");
            }

            myLayer.LayerCapability = capabilities;

            myLayer.Init();
            myLayer.LoadContent();
            myLayer.InputAccessOrder = int.MinValue + inputOrder;
            myLayer.DrawingOrder = int.MaxValue - inputOrder;
            myLayer.Sink_TooltipAvailable_Hnd = Sink_TooltipAvailable_Hnd;
            myLayer.Sink_Click_Hnd = Sink_Click_Hnd;
            myLayer.Name = layerCode;
            // Adding a layer code that already exists throws here, after the layer has been
            // initialized and loaded.
            _allLayers = _allLayers.Add(layerCode, myLayer);
            myLayer.SortComponents();
            GetOrdered();
            myLayer.ParentScreen = this;
        }

        /// <summary>
        /// The cached order lists are rebuilt as empty, so the per-frame loops visit no layers
        /// until new ones are added.
        /// </summary>
        public void RemoveAllLayers()
        {
            _allLayers = _allLayers.Clear();
            _cursorAndTooltip = null;
            GetOrdered();
        }

        /// <summary>
        /// Three-step handshake with DrawInMainBatch. When state 0 finds either queue non-empty it
        /// moves to 1 and returns. DrawInMainBatch turns 1 into 2, and the next call drains both
        /// queues and returns to 0. So a call queued before frame N's update runs in frame N+1's
        /// UpdateAfterInput.
        /// </summary>
        protected void CallSync()
        {
            var rt = GameData.Singleton.Instance.GameData;

            switch (_processQueuedCalls)
            {
                case 0:
                    if (rt.SyncCallsQueue.IsEmpty && rt.SyncCallsQueueAlt.IsEmpty)
                    {
                        return;
                    }

                    _processQueuedCalls = 1;
                    break;
                case 1:
                    return;
                case 2:
                    _processQueuedCalls = 0;
                    // The state is reset before draining, so items queued while scripts run here
                    // are picked up by a later handshake or by these loops if they arrive before
                    // the queue empties.
                    while (!rt.SyncCallsQueue.IsEmpty)
                    {
                        if (rt.SyncCallsQueue.TryDequeue(out var linkedAction))
                        {
                            CallScript(linkedAction);
                        }
                    }

                    // The alternate queue holds LinkedAction objects that are evaluated directly
                    // rather than run as script text.
                    while (!rt.SyncCallsQueueAlt.IsEmpty)
                    {
                        if (rt.SyncCallsQueueAlt.TryDequeue(out var altAction))
                        {
                            LinkedAction.Evaluate(altAction);
                        }
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException("Unexpected queue processing status!");
            }
        }

        /// <summary>
        /// Setting a handle first unregisters the sink under the old handle and then registers the
        /// click handler under the new one, so a handle change moves the sink instead of leaving
        /// both active.
        /// </summary>
        public string Sink_Click_Hnd
        {
            get => _sink_Click;
            set
            {
                Pipeline.Instance.UnregisterSink(Sink_Click_Hnd);
                _sink_Click = value;
                Pipeline.Instance.RegisterSink(Sink_Click_Hnd, _AnyLayer_ClickOnComponent);
            }
        }

        public string Sink_TooltipAvailable_Hnd
        {
            get => _sink_TooltipAvailable;
            set
            {
                Pipeline.Instance.UnregisterSink(Sink_TooltipAvailable_Hnd);
                _sink_TooltipAvailable = value;
                Pipeline.Instance.RegisterSink(Sink_TooltipAvailable_Hnd, _AnyLayer_TooltipAvailable);
            }
        }

        public string Sink_ExceptionAcknowledge_Hnd
        {
            get => _sink_ExceptionAcknowledge;
            set
            {
                Pipeline.Instance.UnregisterSink(Sink_ExceptionAcknowledge_Hnd);
                _sink_ExceptionAcknowledge = value;
                Pipeline.Instance.RegisterSink(Sink_ExceptionAcknowledge_Hnd, ExceptionDialogOk_Click);
            }
        }

        protected virtual void LoadContent_InitializationScript()
        {
        }

        #region Serialization

        /// <summary>
        /// Child order is fixed and read back by index in Deserialize: layers dictionary, cursor
        /// layer, content manager name, then the click, tooltip and exception handles.
        /// </summary>
        public virtual SaveBlock Serialize()
        {
            var rez = new SaveBlock
            {
                Childs = new List<SaveBlock>()
            };

            var dictTmp = _allLayers.ToDictionary(p => p.Key, p => p.Value);
            rez.Childs.Add(dictTmp.ToBlock());

            rez.Childs.Add(_cursorAndTooltip.ToBlock());
            rez.Childs.Add(_contentManagerName.ToBlock());
            rez.Childs.Add(Sink_Click_Hnd.ToBlock());
            rez.Childs.Add(Sink_TooltipAvailable_Hnd.ToBlock());
            rez.Childs.Add(Sink_ExceptionAcknowledge_Hnd.ToBlock());
            return rez;
        }


        /// <summary>
        /// Child 1 is not read. The cursor layer is found instead by scanning the restored layers
        /// for the first CursorAndTooltipLayer. The handles are assigned through their properties,
        /// which registers the sinks again. Each layer's ParentScreen is then pointed back at this
        /// screen before the order lists are rebuilt.
        /// </summary>
        public virtual int Deserialize(SaveBlock block)
        {
            var sLay = block.Childs[0].ToIBlockSerializableStringsDictionary<IScreenLayer>();
            foreach (var lyKey in sLay.Keys.ToArray())
            {
                if (sLay[lyKey] is CursorAndTooltipLayer)
                {
                    _cursorAndTooltip = (CursorAndTooltipLayer) sLay[lyKey];
                    break;
                }
            }

            _allLayers = sLay.ToImmutableDictionary();
            _contentManagerName = block.Childs[2].ToStr();
            Sink_Click_Hnd = block.Childs[3].ToStr();
            Sink_TooltipAvailable_Hnd = block.Childs[4].ToStr();
            Sink_ExceptionAcknowledge_Hnd = block.Childs[5].ToStr();
            _cursorAndTooltip.ParentScreen = this;
            foreach (var lyKey in _allLayers.Keys)
            {
                _allLayers[lyKey].ParentScreen = this;
            }

            GetOrdered();
            return 7;
        }

        /// <summary>
        /// Must follow Deserialize, since it relies on _cursorAndTooltip and _allLayers being
        /// restored.
        /// </summary>
        public void RestoreReferences()
        {
            _cursorAndTooltip.RestoreReferences();
            foreach (var lyKey in _allLayers.Keys)
            {
                _allLayers[lyKey].RestoreReferences();
            }
        }

        /// <summary>
        /// Registers this screen's sinks under the stored handles and then asks the cursor layer
        /// and every layer to register their own.
        /// </summary>
        public virtual void RegisterSinks()
        {
            Pipeline.Instance.RegisterSink(Sink_Click_Hnd, _AnyLayer_ClickOnComponent);
            Pipeline.Instance.RegisterSink(Sink_TooltipAvailable_Hnd, _AnyLayer_TooltipAvailable);
            Pipeline.Instance.RegisterTooltipAvailableSink(_AnyLayer_TooltipAvailableSink);
            Pipeline.Instance.RegisterSink(Sink_ExceptionAcknowledge_Hnd, ExceptionDialogOk_Click);
            _cursorAndTooltip.RegisterSinks();
            foreach (var lyKey in _allLayers.Keys)
            {
                _allLayers[lyKey].RegisterSinks();
            }
        }

        /// <summary>
        /// Removes the three handle-based sinks and asks the cursor layer and every layer to do the
        /// same. The tooltip-available sink registered through RegisterTooltipAvailableSink is not
        /// removed here.
        /// </summary>
        public virtual void UnregisterSinks()
        {
            Pipeline.Instance.UnregisterSink(Sink_Click_Hnd);
            Pipeline.Instance.UnregisterSink(Sink_TooltipAvailable_Hnd);
            Pipeline.Instance.UnregisterSink(Sink_ExceptionAcknowledge_Hnd);
            _cursorAndTooltip.UnregisterSinks();
            foreach (var lyKey in _allLayers.Keys)
            {
                _allLayers[lyKey].UnregisterSinks();
            }
        }

        #endregion
    }
}
