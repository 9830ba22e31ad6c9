/*
 * Converts non-negative ints to and from base-32 text, by default over a fixed 32-character
 * alphabet of digits and letters.
 */
using System;
using System.Text;

namespace AlvavioBase
{
	public static class B32
	{

		private const string ALPHABET = "0123456789ABCDEFGHJKMNPQRSTVWXYZ";


		public static string FromInt(int value)
		{
			return FromInt(ALPHABET, value);
		}

		public static string FromInt(string alphabet, int value)
		{
			StringBuilder sbResult = new StringBuilder();

			// Digits are prepended from lowest to highest: 33 gives remainder 1, then quotient 1,
			// so "11"; zero or negative values give "".
			while (value > 0)
			{
				sbResult.Insert(0, alphabet[value % alphabet.Length]);
				value = value / alphabet.Length;
			}

			return sbResult.ToString();
		}


		public static int ToInt(string value)
		{
			return ToInt(ALPHABET, value);
		}

		public static int ToInt(string alphabet, string value)
		{
			int iResult = 0;
			int iBase = alphabet.Length;
			int iPower = 0;

			for (int iPos = value.Length - 1; iPos >= 0; iPos--)
			{
				// Place values are summed from right to left: "11" is 1 + 1×32 = 33.
				iResult += (int)Math.Pow(iBase, iPower++) * alphabet.IndexOf(value[iPos]);
			}

			return iResult;
		}

	}

}
