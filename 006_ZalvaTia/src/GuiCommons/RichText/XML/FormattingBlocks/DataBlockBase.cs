/*
 * Holds the state shared by every formatting block (alignment, tint, link, tooltip, hover colour
 * and position in the source), along with helpers that split and escape pipe-separated
 * configuration strings. Subclass Read methods call ReadConfigValue repeatedly with one position
 * variable, and each call moves that position past the field it returned. Escaping uses a
 * backslash before `|`, `\` or `@`. EscapeString adds it and UnescapeString removes it, so the two
 * round-trip.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GuiCommons.Types;

namespace GuiCommons.RichText.XML.FormattingBlocks
{
    /// <summary>
    /// Generic class for data block.
    /// </summary>
    public class DataBlockBase : IDataBlock
    {
        public string BandHAlign { get; set; }
        
        public string TintColor { get; set; }
        
        public string LinkedAction { get; set; }
        
        public string TooltipText { get; set; }
        
        public string TooltipFont { get; set; }
        
        public Color TooltipTextColor { get; set; }
        
        public string HoverColor { get; set; }

        /// <summary>
        /// The setter needs a non-null value, because it calls StartsWith on it.
        /// </summary>
        public string TooltipTextColorName
        {
            get { return ((KnownColor)TooltipTextColor.Value).ToString(); }
            set
            {
                // A value starting with '#' is read as hex by ColorHelper. Any other value is
                // matched against the KnownColor names ignoring case.
                Color color;
                if (value.StartsWith("#"))
                {
                    color = ColorHelper.ConvertFromHex(value);
                }
                else
                {
                    // An unrecognised colour name becomes White rather than causing an error.
                    if (!System.Enum.TryParse(value, true, out KnownColor parsedKnownColor))
                    {
                        parsedKnownColor = KnownColor.White;
                    }
                    color = new Color(parsedKnownColor);
                }

                TooltipTextColor = color;
            }
        }

        /// <summary>
        /// Starts as an empty string, so blocks that never set ExtraCode do not hold null.
        /// </summary>
        public string ExtraCode { get; set; } = string.Empty;
        
        public int StartPosInSrc { get; set; }
        
        public int StopPosInSrc { get; set; }
        
        public bool IsTopLevelBlock { get; set; }

        /// <summary>
        /// statingPos holds the index of the previous separator, with -1 before the first field.
        /// For "a|b\|c|d", successive calls return "a" (pos 1), "b|c" (pos 6) and then "d", leaving
        /// pos at -1. Callers check `pos &lt;= 0` to know that no field remains.
        /// </summary>
        protected static string ReadConfigValue(string configurationData, ref int statingPos)
        {
            int targetPos = FindUnescaped('|', configurationData, statingPos + 1);
            
            string 
                res = targetPos >= 0 ? 
                    configurationData.Substring(statingPos + 1, targetPos - statingPos - 1) : 
                    configurationData.Substring(statingPos + 1);
            // Set to -1 when no further unescaped separator exists, which marks the field just
            // read as the last one.
            statingPos = targetPos;
            return UnescapeString(res);
        }

        /// <summary>
        /// The base implementation throws NotImplementedException, so every concrete block
        /// overrides this property.
        /// </summary>
        public virtual EBlockType BlockType
        {
            get { throw new NotImplementedException();}
        }

        /// <summary>
        /// Returns the index of the first unescaped searchFor at or after the start position, or -1
        /// if there is none.
        /// </summary>
        public static int FindUnescaped(char searchFor, string data, int searchStatingPos)
        {
            bool escaped = false;
            for (int srcPos = searchStatingPos; srcPos < data.Length; srcPos++)
            {
                char ch = data[srcPos];

                if (ch == searchFor && !escaped) return srcPos;

                // A backslash escapes the next character only when it is not itself escaped. In
                // `\\|` the second backslash clears the flag, so the pipe is found.
                escaped = ch == '\\' && !escaped;
            }

            return -1;
        }

        /// <summary>
        /// Removes the backslash only in front of `|`, `\` or `@`. Other pairs are kept, so `\x`
        /// stays `\x` while `a\|b` becomes `a|b`.
        /// </summary>
        public static string UnescapeString(string data)
        {
            StringBuilder builder = new StringBuilder();
            var lastCharIsEscaped = false;
            
            for (var posInSource = 0; posInSource < data.Length; posInSource++)
            {
                var symbol = data[posInSource];
                builder.Append(symbol);
                
                if (symbol == '|' & lastCharIsEscaped)
                {
                    // The character just appended is at Length-1, so removing at Length-2 drops
                    // the backslash that escaped it.
                    builder.Remove(builder.Length - 2, 1);
                    lastCharIsEscaped = false;
                }
                else if (symbol == '\\' & lastCharIsEscaped)
                {
                    builder.Remove(builder.Length - 2, 1);
                    lastCharIsEscaped = false;
                }
                else if (symbol == '@' & lastCharIsEscaped)
                {
                    builder.Remove(builder.Length - 2, 1);
                    lastCharIsEscaped = false;
                }
                else
                {
                    // The flag is set only by an unescaped backslash, so a literal `\\` cannot
                    // escape the character after it.
                    lastCharIsEscaped = symbol == '\\' && !lastCharIsEscaped;
                }
            }
            
            return builder.ToString();
        }

        public static string EscapeString(string data)
        {
            // It's enough to escape 3 chars, but in case the specification will get changed (for
            // example the separator symbol will be changed to $ symbol), don't forget to change this code too.
            if (string.IsNullOrEmpty(data)) return data;

            StringBuilder builder = new StringBuilder();
            
            for (var posInSource = 0; posInSource < data.Length; posInSource++)
            {
                var symbol = data[posInSource];
                builder.Append(symbol);
                // Each special character is written again with a backslash in front, so "a|b"
                // becomes "a\|b", which UnescapeString turns back into "a|b".
                if (symbol == '|' || symbol == '\\' || symbol == '@')
                {
                    builder.Remove(builder.Length - 1, 1);
                    builder.Append('\\');
                    builder.Append(symbol);
                }
            }
            
            return builder.ToString();
        }
    }
}
