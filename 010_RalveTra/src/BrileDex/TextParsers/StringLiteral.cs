/*
 * Reads a literal enclosed in STRING_ENDS characters and appends a Value_String part holding the
 * unescaped content. It returns the index after the closing character; an unterminated literal
 * throws.
 */
using BrileDex.Diagnostics;
using BrileDex.Exceptions;
using RalveTra;
using System.Threading;

namespace BrileDex.TextParsers
{
	public static class StringLiteral
	{
		
		public static int TryRead(ref string text, int position, CodeFlow cv, ref int lineNumber, ref int column, CancellationToken ct, string threadId)
		{
			char c = text[position];
			if (c != Deffinitions.NON_OPERATORS.STRING_ENDS) return position;

			string cs = BrileDex.Diagnostics.CallsStack.Instance.Log("Reading string literal...", ct, threadId);
			// Starting column and line are saved for the part, because the loop moves both
			// counters.
			int  cc = column;
			int ccc = lineNumber;
			for (int i = position + 1; i < text.Length; i++)
			{
				column++;
				c = text[i];
				if (c == '\r' || c == '\n')
				{
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					{
						i++;
					}
					lineNumber++;
					column = 0;
				}
				else if (c == Deffinitions.NON_OPERATORS.STRING_ESCAPE)
				{
					// Skips the escaped character, so an escaped STRING_ENDS does not close the
					// literal.
					i++;
					column++;
					continue;
				}
				else if (c == Deffinitions.NON_OPERATORS.STRING_ENDS)
				{
					string str = text.Substring(position + 1, i - 1 - position);

					for (int e = 0; e < str.Length; e++)
					{
						c = str[e];

						if (c == Deffinitions.NON_OPERATORS.STRING_ESCAPE)
						{
							if(e + 1 < str.Length)
							{
								c = str[e + 1];
								if(c == Deffinitions.NON_OPERATORS.STRING_ESCAPE || c == Deffinitions.NON_OPERATORS.STRING_ENDS)
								{
									// Drops an escape that stands before STRING_ESCAPE or
									// STRING_ENDS. The next e++ passes the kept character, so a
									// doubled escape yields one escape. An escape before any other
									// character stays.
									str = (e + 1 >= str.Length) ? str.Substring(0, e) : str.Substring(0, e) + str.Substring(e + 1);
								}
							}
						}
					}


					cv.AppendLineContent(CodePart.Define(str, CodePartType.Value_String, position, ccc, cc));
					column++;
					BrileDex.Diagnostics.CallsStack.Instance.LogCompletedAndUpdate(cs, $"Reading string literal: \"{str}\"", ct, threadId);
					return i + 1;

				}
				else continue;
			}

			throw new CCParsingException("Incorrectly formatted string literal!");
		}
	}
}
