/*
 * IsStart returns true for every character except space, tab and ';'; IsStartInModule returns true
 * only for '.'.
 */
using RalveTra;

namespace BrileDex.TextParsers
{
	public static class UnknownCodeBlockParser
	{
		public static bool IsStart(ref string text, char c, int position, CodeFlow cv)
		{
			switch (c)
			{
				case ' ':
				case '\t':
				case ';':
					return false;

			}
			return true;
		}

		public static bool IsStartInModule(ref string text, char c, int position, CodeFlow cv)
		{
			if (c == '.')
			{
				return true;

			}
			return false;
		}
	}
}
