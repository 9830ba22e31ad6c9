/*
 * Keeps a parameter as text; the int constructor and GetAsInt both use the invariant culture, so
 * an int stored and read back comes out unchanged.
 */
using System.Globalization;

namespace GuiCommons.LinkableAction
{
    /// <summary>
    /// A parameter of a linked action, kept as text.
    /// </summary>
    public class SimpleValue
    {
        private readonly string _value;

        public SimpleValue(string value)
        {
            _value = value;
        }

        public SimpleValue(int value)
        {
            _value = value.ToString(CultureInfo.InvariantCulture);
        }

        public string GetAsString()
        {
            return _value;
        }

        public int GetAsInt()
        {
            // Throws FormatException when the stored text is not an integer, for example when it
            // was built from a word.
            return int.Parse(_value, CultureInfo.InvariantCulture);
        }
    }
}
