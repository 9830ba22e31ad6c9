/*
 * Converts colours between hex strings, known-colour names and the Color type, and between RGB and
 * HSV. ConvertToHex writes a string that ConvertFromHex reads back, and HsvToRgb undoes RgbToHsv
 * up to rounding.
 */
using System;
using System.Globalization;

namespace GuiCommons.Types
{
    public static class ColorHelper
    {
        /// <summary>
        /// "#RRGGBB" or "#AARRGGBB" to a colour.
        /// </summary>
        public static Color ConvertFromHex(string hex)
        {
            // Takes surrounding spaces and the leading '#' off before parsing, so " #FF8000 "
            // gives the digits "FF8000".
            string digits = hex.Trim().TrimStart('#');
            uint value = uint.Parse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            // Six digits or fewer carry no alpha, so the colour is made opaque: "FF8000" becomes
            // 0xFFFF8000, which is A 255, R 255, G 128, B 0. Eight digits keep their own alpha, so
            // "80FF0000" gives A 128, R 255.
            if (digits.Length <= 6)
            {
                value |= 0xFF000000;
            }
            // Each byte is shifted down and masked to get it out of the packed value; alpha needs
            // no mask because it is the top byte.
            return Color.FromArgb((int)(value >> 24), (int)(value >> 16) & 0xFF, (int)(value >> 8) & 0xFF, (int)value & 0xFF);
        }

        /// <summary>
        /// A hex colour ("#RRGGBB", "#AARRGGBB") or the name of a known colour; an unknown name is white.
        /// </summary>
        public static Color ConvertFromHexOrName(this string value)
        {
            // A leading '#' marks hex; any other text is read as a colour name.
            if (value.StartsWith("#"))
            {
                return ConvertFromHex(value);
            }
            // The name is matched ignoring case, so "royalblue" gives RoyalBlue, and a name that
            // does not parse falls back to white.
            if (!Enum.TryParse(value, true, out KnownColor knownColor))
            {
                knownColor = KnownColor.White;
            }
            return new Color(knownColor);
        }

        /// <summary>
        /// "#RRGGBB" for an opaque colour, else "#AARRGGBB".
        /// </summary>
        public static string ConvertToHex(Color color)
        {
            // An opaque colour is written without its alpha. ConvertFromHex puts FF back, so the
            // colour survives a round trip, for example A 255, R 255, G 128, B 0 becomes
            // "#FF8000".
            return color.A == 255
                ? string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B)
                : string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// RGB (0-255) to hue (0-360), saturation and value (0-100).
        /// </summary>
        public static void RgbToHsv(int r, int g, int b, out double h, out double s, out double v)
        {
            // Scales each channel to the range 0 to 1, so max and v come out between 0 and 1
            // before the final scaling to 0 to 100.
            double red = r / 255.0, green = g / 255.0, blue = b / 255.0;
            double max = Math.Max(red, Math.Max(green, blue));
            double min = Math.Min(red, Math.Min(green, blue));
            double delta = max - min;

            h = 0;
            // With equal channels delta is 0, the colour is a grey, and the hue stays 0.
            if (delta > 0)
            {
                if (max == red)
                {
                    // C#'s % keeps the sign of its left side, so this can be negative. For
                    // example, R 255, G 0, B 128 gives about -30.1.
                    h = 60 * (((green - blue) / delta) % 6);
                }
                else if (max == green)
                {
                    h = 60 * (((blue - red) / delta) + 2);
                }
                else
                {
                    h = 60 * (((red - green) / delta) + 4);
                }
            }
            // A negative hue is moved into the range 0 to 360, so that -30.1 becomes 329.9.
            if (h < 0)
            {
                h += 360;
            }
            // Black has max 0, so saturation is set to 0 instead of dividing by zero.
            s = max == 0 ? 0 : delta / max * 100;
            v = max * 100;
        }

        /// <summary>
        /// Hue (0-360), saturation and value (0-100) to RGB (0-255).
        /// </summary>
        public static void HsvToRgb(double h, double s, double v, ref int r, ref int g, ref int b)
        {
            // The ref parameters are overwritten in every case, so their values on entry do not
            // matter.
            double saturation = s / 100, value = v / 100;
            double chroma = value * saturation;
            // Splits the hue into six 60-degree sectors. For example, h 30, s 100 and v 100 give
            // chroma 1, sector 0.5 and x 0.5, which is R 255, G 128, B 0.
            double sector = (h % 360) / 60;
            double x = chroma * (1 - Math.Abs(sector % 2 - 1));
            double red, green, blue;
            // Truncates the sector to choose which channel gets chroma and which gets x. A hue of
            // 360 wraps to 0 and lands in case 0.
            switch ((int)sector)
            {
                case 0: red = chroma; green = x; blue = 0; break;
                case 1: red = x; green = chroma; blue = 0; break;
                case 2: red = 0; green = chroma; blue = x; break;
                case 3: red = 0; green = x; blue = chroma; break;
                case 4: red = x; green = 0; blue = chroma; break;
                // Covers sector 5, the hues from 300 up to 360.
                default: red = chroma; green = 0; blue = x; break;
            }
            // m lifts all three channels equally, so that the largest channel comes out at the
            // value v.
            double m = value - chroma;
            r = (int)Math.Round((red + m) * 255);
            g = (int)Math.Round((green + m) * 255);
            b = (int)Math.Round((blue + m) * 255);
        }
    }
}
