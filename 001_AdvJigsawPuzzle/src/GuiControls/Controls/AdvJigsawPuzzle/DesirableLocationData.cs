using GuiCommons.Types;

namespace GuiControls.Controls.AdvJigsawPuzzle
{
    /// <summary>
    /// Plain mutable holder; every property starts at zero until a caller sets it.
    /// </summary>
    public class DesirableLocationData
    {
        public int MustBeIndex { get; set; }
        public int DesiredCenterX { get; set; } //the desired location
        public int DesiredCenterY { get; set; } //the desired location
        /// <summary>
        /// Nothing here keeps the debug values in step with the desired center.
        /// </summary>
        public int DebugDesiredX { get; set; } //debug purposes
        public int DebugDesiredY { get; set; } //debug purposes
        public int DebugDesiredWidth { get; set; } //debug purposes
        public int DebugDesiredHeight { get; set; } //debug purposes


        public DesirableLocationData()
        {
        }
    }
}
