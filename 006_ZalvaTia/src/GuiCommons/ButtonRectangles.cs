/*
 * Keeps a process-wide registry of colour sets, each a nine-slice cut of a sprite sheet stored
 * under a "name|state" key in case-insensitive concurrent dictionaries, beside per-set compactors
 * and paddings. Register calls slice rectangles and fill the dictionaries. GetBorders turns a
 * control state into one of the four part names and falls back from the disabled variant to the
 * set's own part and then to its normal unpressed part. The other getters build on GetBorders or
 * read the side tables with defaults.
 */
using System;
using System.Collections.Concurrent;
using GuiCommons.Types;
using GuiCommons.Types.GUI.Enums;

namespace GuiCommons
{
    /// <summary>
    /// The colour sets: nine-slice images of buttons, frames and panels, one part for each of the states
    /// "normalunpressed", "normalpressed", "hoveredunpressed" and "hoveredpressed". A disabled control uses the colour set
    /// of the same name with "_DISABLED" after it, where one is registered.
    /// </summary>
    public sealed class ButtonRectangles
    {
        public const string STATE_NORMAL_UNPRESSED = "normalunpressed";
        public const string STATE_NORMAL_PRESSED = "normalpressed";
        public const string STATE_HOVERED_UNPRESSED = "hoveredunpressed";
        public const string STATE_HOVERED_PRESSED = "hoveredpressed";
        private const string DISABLED_SUFFIX = "_DISABLED";
        /// <summary>
        /// Side of the square block a classic colour set takes from its sheet; a third of it, 40
        /// pixels, is the border width.
        /// </summary>
        private const int CLASSIC_BLOCK = 120;
        /// <summary>
        /// Compactor that GetColorSetBorder uses when none was set for the colour set.
        /// </summary>
        private const float DEFAULT_COMPACTOR = 0.25f;

        public static ButtonRectangles Instance { get; } = new ButtonRectangles();

        /// <summary>
        /// The nine parts of one colour-set image.
        /// </summary>
        public class ButtonBorders
        {
            public string AssetName { get; set; }
            public int HIndent { get; set; }
            public int VIndent { get; set; }
            public Rectangle TopLeft { get; set; }
            public Rectangle TopMiddle { get; set; }
            public Rectangle TopRight { get; set; }
            public Rectangle MiddleLeft { get; set; }
            public Rectangle MiddleMiddle { get; set; }
            public Rectangle MiddleRight { get; set; }
            public Rectangle BottomLeft { get; set; }
            public Rectangle BottomMiddle { get; set; }
            public Rectangle BottomRight { get; set; }

            /// <summary>
            /// Cuts the rectangle into a 3 x 3 grid: the corners are hIndent by vIndent, the edges
            /// stretch between them and the middle takes the rest. Example: x 0, width 120 and
            /// hIndent 40 give columns starting at 0, 40 and 80, each 40 wide.
            /// </summary>
            public static ButtonBorders Slice(string assetName, int x, int y, int width, int height, int hIndent, int vIndent)
            {
                int innerWidth = width - 2 * hIndent, innerHeight = height - 2 * vIndent;
                return new ButtonBorders
                {
                    AssetName = assetName,
                    HIndent = hIndent,
                    VIndent = vIndent,
                    TopLeft = new Rectangle(x, y, hIndent, vIndent),
                    TopMiddle = new Rectangle(x + hIndent, y, innerWidth, vIndent),
                    TopRight = new Rectangle(x + width - hIndent, y, hIndent, vIndent),
                    MiddleLeft = new Rectangle(x, y + vIndent, hIndent, innerHeight),
                    MiddleMiddle = new Rectangle(x + hIndent, y + vIndent, innerWidth, innerHeight),
                    MiddleRight = new Rectangle(x + width - hIndent, y + vIndent, hIndent, innerHeight),
                    BottomLeft = new Rectangle(x, y + height - vIndent, hIndent, vIndent),
                    BottomMiddle = new Rectangle(x + hIndent, y + height - vIndent, innerWidth, vIndent),
                    BottomRight = new Rectangle(x + width - hIndent, y + height - vIndent, hIndent, vIndent)
                };
            }
        }

        /// <summary>
        /// Keyed by Key(name, state), while the two tables below are keyed by the colour set name
        /// alone. All of them compare ignoring case, so "Blue" and "BLUE" are one set.
        /// </summary>
        private readonly ConcurrentDictionary<string, ButtonBorders> _parts = new ConcurrentDictionary<string, ButtonBorders>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentDictionary<string, float> _compactors = new ConcurrentDictionary<string, float>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentDictionary<string, Sides> _paddings = new ConcurrentDictionary<string, Sides>(StringComparer.OrdinalIgnoreCase);

        private ButtonRectangles()
        {
        }

        /// <summary>
        /// A classic colour set: one 120 x 120 block of the sheet, a third of it the border, the same for every state.
        /// </summary>
        public void RegisterColorSet(string assetName, string colorSetName, int x, int y)
        {
            // With a 120 block and a 40 indent, every part is 40 x 40, the middle one included.
            var borders = ButtonBorders.Slice(assetName, x, y, CLASSIC_BLOCK, CLASSIC_BLOCK, CLASSIC_BLOCK / 3, CLASSIC_BLOCK / 3);
            foreach (var state in new[] { STATE_NORMAL_UNPRESSED, STATE_NORMAL_PRESSED, STATE_HOVERED_UNPRESSED, STATE_HOVERED_PRESSED })
            {
                // All four states share one ButtonBorders object, so a change to its settable
                // properties shows in every state; registering the set again replaces it.
                _parts[Key(colorSetName, state)] = borders;
            }
        }

        public void RegisterColorSetPart(string assetName, string colorSetName, string state, int x, int y, int width, int height, int hIndent, int vIndent)
        {
            // Replaces any part already registered for this set and state, including one put there
            // by RegisterColorSet.
            _parts[Key(colorSetName, state)] = ButtonBorders.Slice(assetName, x, y, width, height, hIndent, vIndent);
        }

        public void SetColorSetBorderCompactor(string colorSetName, float compactor)
        {
            _compactors[colorSetName] = compactor;
        }

        public void SetColorSetBorderPaddings(string colorSetName, Sides paddings)
        {
            _paddings[colorSetName] = paddings;
        }

        public Sides GetColorSetBorderPaddings(string colorSetName)
        {
            // A colour set with no paddings set gets Sides(0) instead of a failed lookup.
            return _paddings.TryGetValue(colorSetName, out var paddings) ? paddings : new Sides(0);
        }

        /// <summary>
        /// The width of one side of the colour set's frame as drawn: the part's indent times the colour set's compactor.
        /// </summary>
        public float GetColorSetBorder(string colorSetName, EPaddingSide side)
        {
            // Normal is neither hovered nor pressed, so it maps to the normalunpressed part; a set
            // with no parts at all has a border of 0.
            var borders = GetBorders(EControlState.Normal, colorSetName);
            if (borders == null)
            {
                return 0;
            }
            if (!_compactors.TryGetValue(colorSetName, out float compactor))
            {
                compactor = DEFAULT_COMPACTOR;
            }
            // Left and right use the horizontal indent, top and bottom the vertical one; for
            // example HIndent 40 with no compactor set gives 40 x 0.25 = 10.
            int indent = side == EPaddingSide.Left || side == EPaddingSide.Right ? borders.HIndent : borders.VIndent;
            return indent * compactor;
        }

        public string GetSourceAsset(EControlState state, string colorSetName)
        {
            return GetBorders(state, colorSetName)?.AssetName;
        }

        /// <summary>
        /// The parts the colour set draws in this state, or null when it has none.
        /// </summary>
        public ButtonBorders GetBorders(EControlState state, string colorSetName)
        {
            if (colorSetName == null)
            {
                return null;
            }
            // Depends on the enum's values: every state whose value is not below Disabled counts
            // as disabled.
            bool disabled = state >= EControlState.Disabled;
            bool hovered = state == EControlState.Hovered || state == EControlState.HoveredSelected
                || state == EControlState.DisabledHovered || state == EControlState.DisabledHoveredSelected;
            bool pressed = state == EControlState.Selected || state == EControlState.HoveredSelected
                || state == EControlState.DisabledSelected || state == EControlState.DisabledHoveredSelected;
            // Example: HoveredSelected and DisabledHoveredSelected both map to "hoveredpressed",
            // and Normal maps to "normalunpressed".
            string part = hovered
                ? (pressed ? STATE_HOVERED_PRESSED : STATE_HOVERED_UNPRESSED)
                : (pressed ? STATE_NORMAL_PRESSED : STATE_NORMAL_UNPRESSED);

            // The lookup order is the "_DISABLED" set's part (disabled states only), then the
            // set's own part, then the set's normal unpressed part. For a disabled, pressed state
            // on "Blue" it tries "Blue_DISABLED|normalpressed", then "Blue|normalpressed", then
            // "Blue|normalunpressed".
            if ((disabled && _parts.TryGetValue(Key(colorSetName + DISABLED_SUFFIX, part), out var borders))
                || _parts.TryGetValue(Key(colorSetName, part), out borders)
                || _parts.TryGetValue(Key(colorSetName, STATE_NORMAL_UNPRESSED), out borders))
            {
                return borders;
            }
            return null;
        }

        /// <summary>
        /// Example: ("Blue", "normalpressed") gives "Blue|normalpressed".
        /// </summary>
        private static string Key(string colorSetName, string state)
        {
            return colorSetName + "|" + state;
        }
    }
}
