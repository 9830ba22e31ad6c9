/*
 * Registers every DirectUI script function by calling RegisterModules on each handler group in
 * turn. The order is Initialization, Layers and Sounds from this namespace, then the control
 * handlers, then the helper handlers, and Cursor last. It holds no state; each call runs every
 * group's registrations once.
 */
using System;
using RalveTra;
using BrileDexManager;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.DirectUI
{
    public static class Toc
    {
        /// <summary>
        /// Entry point for the whole set; running it twice would repeat every registration call.
        /// </summary>
        public static void RegisterModules()
        {
            // Basic initialization
            Initialization.RegisterModules();
            Layers.RegisterModules();
            Sounds.RegisterModules();

            // Controls
            BrileDexHandlers.ModelExtensions.DirectUI.Controls.Button.RegisterModules();
            // Controls are reached through their full namespace path under
            // BrileDexHandlers.ModelExtensions.DirectUI.
            BrileDexHandlers.ModelExtensions.DirectUI.Controls.CountDown.RegisterModules();
            BrileDexHandlers.ModelExtensions.DirectUI.Controls.Label.RegisterModules();
            BrileDexHandlers.ModelExtensions.DirectUI.Controls.Metronome.RegisterModules();
            BrileDexHandlers.ModelExtensions.DirectUI.Controls.Pbar.RegisterModules();
            BrileDexHandlers.ModelExtensions.DirectUI.Controls.Region.RegisterModules();
            BrileDexHandlers.ModelExtensions.DirectUI.Controls.Zone.RegisterModules();

            // Helpers
            BrileDexHandlers.ModelExtensions.DirectUI.Helpers.EventHandler.RegisterModules();
            BrileDexHandlers.ModelExtensions.DirectUI.Helpers.Exists.RegisterModules();
            BrileDexHandlers.ModelExtensions.DirectUI.Helpers.IdFromName.RegisterModules();
            BrileDexHandlers.ModelExtensions.DirectUI.Helpers.Remove.RegisterModules();
            BrileDexHandlers.ModelExtensions.DirectUI.Helpers.SetName.RegisterModules();
            BrileDexHandlers.ModelExtensions.DirectUI.Helpers.Tooltip.RegisterModules();
            BrileDexHandlers.ModelExtensions.DirectUI.Helpers.Visible.RegisterModules();
            BrileDexHandlers.ModelExtensions.DirectUI.Helpers.ZIndex.RegisterModules();
            // Cursor is named without a namespace prefix, unlike the helper groups above it.
            Cursor.RegisterModules();
        }
    }
}
