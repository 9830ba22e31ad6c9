/*
 * Holds a set of mutable display settings with defaults: shown, panel hidden, empty text, font and
 * background names, 0.65 transparency, and white text and tint colors.
 */
using GuiCommons.Exceptions;
using GuiCommons.Types;
using System.Collections.Concurrent;

namespace GameData
{
    public class Developer
    {
        public bool Display { get; set; } = true;

        public bool PanelVisible { get; set; } = false;

        public string TextLines { get; set; } = "";

        public string TracerFont { get; set; } = string.Empty;

        public float TracerTransparency { get; set; } = 0.65f;

        public string TracerBackground { get; set; } = string.Empty;

        public Color TracerTextColor { get; set; } = Color.White;
        public Color TracerBackgroundTint { get; set; } = Color.White;
    }
}
