using GameScriptHandler.BrileDexHandlers.Helpers;
using GuiCommons;
using GuiCommons.Types;
using GuiCommons.Types.GUI;
using GuiCommons.Types.GUI.Enums;
using GuiCommons.Types.LayerTypes;
using GuiControls;
using GuiControls.Controls;

namespace GameScriptHandler.Modules.DirectUI
{
    public static class Helpers
    {
        /// <summary>
        /// Removes a control from a layer.
        /// </summary>
        /// <param name="controlId">Id of the control to remove</param>
        /// <param name="layerName">Name of the layer holding the control</param>
        public static void Remove(
            string controlId,
            string layerName)
        {
            // layerName must name a layer on the active screen. The lookup result is used without
            // a null check.
            IScreenLayer layer = ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName);
            // Checking first makes removing an absent control id a no-op.
            if (layer.HasComponent(controlId))
            {
                layer.RemoveComponent(controlId);
            }
        }
    }
}
