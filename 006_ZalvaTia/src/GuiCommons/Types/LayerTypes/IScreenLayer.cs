using GuiCommons;
using GuiCommons.Types;

namespace GuiCommons.Types.LayerTypes {
    /// <summary>
    /// Describe basic functions every screen layer needs to support
    /// </summary>
    public interface IScreenLayer : IGuiItem {
        /// <summary>
        /// ResourceHandler for signal for when user is meant to be able to make another click.
        /// Reserved signals for default handlers should contain handler for the situation and a message to text based form
        /// {_Backup_Sink_.OneMouseEvent_To_ActiveLayers_Hnd}
        /// {_Backup_Sink_.OnActiveControl_Click_Hnd}
        /// {_Backup_Sink_.OnBackground_Click_Hnd}
        /// {_Backup_Sink_._Sink_Click_or_Noop_Hnd}
        /// {_Backup_Sink_.QueueFullscreenToggle}
        /// {_Backup_Sink_.Fail}
        /// Default value: _Backup_Sink_.ClearQueue
        /// </summary>
        string Sink_Click_Hnd { get; set; }

        /// <summary>
        /// ResourceHandler for signal for this control has tooltip and is currently displaying it
        /// {_Backup_Sink_.Display_Tooltip}
        /// {_Backup_Sink_.SkipHandler}
        /// </summary>
        string Sink_TooltipAvailable_Hnd { get; set; }

        /// <summary>
        /// Set share screen context for this layer
        /// </summary>
        IGameScreen ParentScreen { get; set; }

        /// <summary>
        /// Indicate order of this screen layer display in the catalog of ordered layers.
        /// </summary>
        int DrawingOrder { get; set; }

        /// <summary>
        /// Indicate order of this screen layer is given priority to evaluate input reports in the catalog of ordered layers.
        /// </summary>
        int InputAccessOrder { get; set; }

        /// <summary>
        /// Indicates extent of user interaction capabilities of this screen layer
        /// </summary>
        ELayerCapability LayerCapability { get; set; }

        /// <summary>
        /// Removes all components from this screen layer
        /// </summary>
        void ClearComponents();

        /// <summary>
        /// Sort components by DrawingOrder so that they are rendered in the proper order
        /// </summary>
        void SortComponents();

        /// <summary>
        /// Adds component to this screen layer
        /// </summary>
        /// <param name="key">Name of the component</param>
        /// <param name="component">Control component</param>
        void AddComponent(string key, IFrameControl component);

        /// <summary>
        /// Remove component with a specified name from screen layer
        /// </summary>
        /// <param name="key">Name of the component to remove</param>
        void RemoveComponent(string key);

        /// <summary>
        /// Get component with specified name from screen layer
        /// </summary>
        /// <param name="key">name of the component to get</param>
        /// <returns>Control component</returns>
        IFrameControl GetComponent(string key);

        /// <summary>
        /// Indicate whether screen layer has component with specified name
        /// </summary>
        /// <param name="key">name of the control to check existence</param>
        /// <returns>True for component exists</returns>
        bool HasComponent(string key);

        /// <summary>
        /// Get control component, if any, on this screen layer with the name.
        /// Naming is performed in an automatic manner and this function seeks names
        /// based on the pattern for created AutomaticControls
        /// </summary>
        /// <param name="name">The name to look for</param>
        /// <returns>control component with the name if any, or null otherwise</returns>
        IGuiControl GetComponentByName(string name);
    }
}
