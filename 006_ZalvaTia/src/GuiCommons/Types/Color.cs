namespace GuiCommons.Types
{
    /// <summary>
    /// A colour as 8-bit alpha, red, green and blue. Value is the KnownColor number of a colour made from a known colour,
    /// else the packed ARGB number: either one gives the colour back through new Color((KnownColor)Value).
    /// </summary>
    public struct Color
    {
        private readonly uint _argb;

        public Color(KnownColor knownColor)
        {
            if (System.Enum.IsDefined(knownColor))
            {
                _argb = (uint)System.Drawing.Color.FromKnownColor((System.Drawing.KnownColor)knownColor).ToArgb();
                Value = (uint)knownColor;
            }
            else
            {
                _argb = (uint)knownColor;
                Value = _argb;
            }
        }

        private Color(uint argb)
        {
            _argb = argb;
            Value = argb;
        }

        public uint Value { get; }

        public byte A => (byte)(_argb >> 24);
        public byte R => (byte)(_argb >> 16);
        public byte G => (byte)(_argb >> 8);
        public byte B => (byte)_argb;

        public static Color FromArgb(int a, int r, int g, int b)
        {
            return new Color(((uint)(byte)a << 24) | ((uint)(byte)r << 16) | ((uint)(byte)g << 8) | (byte)b);
        }

        public static Color White => new Color(KnownColor.White);
        public static Color Black => new Color(KnownColor.Black);
        public static Color Magenta => new Color(KnownColor.Magenta);
        public static Color RoyalBlue => new Color(KnownColor.RoyalBlue);
        public static Color Red => new Color(KnownColor.Red);
        public static Color Green => new Color(KnownColor.Green);
        public static Color DimGray => new Color(KnownColor.DimGray);
        public static Color Brown => new Color(KnownColor.Brown);
    }
}
