/*
 * Switches screens and manages layers on the active screen through the ScreenData singleton. The
 * Set overloads write the screen name and one kind of start action into shared state, then ask the
 * screen flow manager to switch screens. The layer methods each look up
 * ScreenFlowManager.ActiveScreen when called, so after a Set they act on whatever screen has
 * become active.
 */
using System.Collections.Generic;
using GuiCommons.Types;
using GuiControls;
using GuiCommons.LinkableAction;
using GameFacade;
using GameFacade.Facades.Managers;
using GuiCommons.Types.LayerTypes;

namespace GameScriptHandler.Modules
{
    public static class ScreensAndLayers
    {
        /// <summary>
        /// The script entry point is a string, so the alternative LinkedAction in SysConfig.Main is
        /// cleared. That keeps a value left by an earlier call to the other overload out of the
        /// way.
        /// </summary>
        public static void Set(string screenHandlerName, string linkedAction)
        {
			ScreenData.Instance.ScreenName = screenHandlerName;
			ScreenData.Instance.ScriptEntryPoint = linkedAction;
			SysConfig.Main.ScreenStartLinkedActionAlt = null;
			ScreenData.Instance.ScreenFlowManager.SetScreen();
        }

        /// <summary>
        /// The mirror case: the string entry point is emptied and the LinkedAction goes into
        /// SysConfig.Main.ScreenStartLinkedActionAlt.
        /// </summary>
        public static void Set(string screenHandlerName, LinkedAction linkedAction)
        {
            ScreenData.Instance.ScreenName = screenHandlerName;
            ScreenData.Instance.ScriptEntryPoint = "";
            SysConfig.Main.ScreenStartLinkedActionAlt = linkedAction;
            ScreenData.Instance.ScreenFlowManager.SetScreen();
        }

        /// <summary>
        /// Clears both kinds of start action, so the screen is set with its name alone.
        /// </summary>
        public static void Set(string screenHandlerName)
        {
            ScreenData.Instance.ScreenName = screenHandlerName;
            ScreenData.Instance.ScriptEntryPoint = "";
            SysConfig.Main.ScreenStartLinkedActionAlt = null;
            ScreenData.Instance.ScreenFlowManager.SetScreen();
        }

        public static void RemoveAllLayers()
        {
            ScreenData.Instance.ScreenFlowManager.ActiveScreen.RemoveAllLayers();
        }

        public static void AddLayer(string layerName, string layerCapabilities, int inputOrder)
        {
			// The capability text is turned into an ELayerCapability by
			// ForceParse_ELayerCapability, then the call goes to the same AddLayer as the enum
			// overload.
			ELayerCapability layerCapabilitiesParsed = BrileDexHandlers.Helpers.Enums.ForceParse_ELayerCapability(layerCapabilities);
            ScreenData.Instance.ScreenFlowManager.ActiveScreen.AddLayer(layerCapabilitiesParsed, layerName, inputOrder);
        }

        public static void AddLayer(string layerName, ELayerCapability layerCapabilities, int inputOrder)
        {
            ScreenData.Instance.ScreenFlowManager.ActiveScreen.AddLayer(layerCapabilities, layerName, inputOrder);
        }

        /// <summary>
        /// A layer name that is not found returns null and is ignored, so a wrong name does not
        /// stop a script.
        /// </summary>
        public static void ShowLayer(string layerName, bool layerVisible)
        {
            IScreenLayer layer = ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName);
            if(layer != null)
            {
                layer.Visible = layerVisible;
            }
        }

        /// <summary>
        /// No null check is made here, unlike ShowLayer, so the layer name must exist on the active
        /// screen.
        /// </summary>
        public static void ClearLayerComponents(string layerName)
        {
            ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName).ClearComponents();
        }

        public static void ClearComponentsAllLayers()
        {
            IGameScreen screen = ScreenData.Instance.ScreenFlowManager.ActiveScreen;
            IEnumerable<string> layerCodes = screen.GetAllLayerCodes();
            IScreenLayer layer;

            foreach (string layerCode in layerCodes)
            {
                layer = screen.GetLayerByCode(layerCode);
                // A layer is cleared only when its capability is not a subset of EventsReceiver,
                // of EventSender or of UserInput alone. For example, a layer that is exactly
                // UserInput gives UserInput | UserInput == UserInput and is skipped. A layer with
                // no flags is skipped too, because 0 | X == X.
                if ((layer.LayerCapability | ELayerCapability.EventsReceiver) != ELayerCapability.EventsReceiver
                    && (layer.LayerCapability | ELayerCapability.EventSender) != ELayerCapability.EventSender
                    && (layer.LayerCapability | ELayerCapability.UserInput) != ELayerCapability.UserInput)
                {
                    screen.GetLayerByCode(layerCode).ClearComponents();
                }
            }
        }

        public static void RefreshCursorAndTooltipLayer()
        {
            ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetCursorAndTooltipLayer().Init();
        }
    }
}
