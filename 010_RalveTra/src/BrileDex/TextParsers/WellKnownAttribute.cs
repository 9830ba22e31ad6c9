/*
 * Reads a word that begins with one of nine well-known attribute keywords and appends it as a
 * Name_Of_Attribute part. With no keyword at the position, the position comes back unchanged.
 * Otherwise the word runs on over letters, digits, '_', '\', '/', '.' and '@'. The index of the
 * first other character is returned, and a line break there also advances the line counter.
 */
using BrileDex.Diagnostics;
using BrileDex.Exceptions;
using RalveTra;
using System.Threading;

namespace BrileDex.TextParsers
{
	public static class WellKnownAttribute
	{
		public static  int TryRead(ref string text, int position, CodeFlow cv, ref int lineNumber, ref int column, CancellationToken ct, string threadId)
		{
			if (!Deffinitions.IsItThere(text, position, Deffinitions.WELL_KNOWN_ATTRIBUTES.WKA_PRIVATE) &&
				!Deffinitions.IsItThere(text, position, Deffinitions.WELL_KNOWN_ATTRIBUTES.WKA_PUBLIC) &&
				!Deffinitions.IsItThere(text, position, Deffinitions.WELL_KNOWN_ATTRIBUTES.WKA_STATIC) &&
				!Deffinitions.IsItThere(text, position, Deffinitions.WELL_KNOWN_ATTRIBUTES.WKA_ASYNC) &&
				!Deffinitions.IsItThere(text, position, Deffinitions.WELL_KNOWN_ATTRIBUTES.WKA_SERIALIZABLE) &&
				!Deffinitions.IsItThere(text, position, Deffinitions.WELL_KNOWN_ATTRIBUTES.WKA_OVERWRITE) &&
				 !Deffinitions.IsItThere(text, position, Deffinitions.WELL_KNOWN_ATTRIBUTES.WKA_CONSTANT) &&
				!Deffinitions.IsItThere(text, position, Deffinitions.WELL_KNOWN_ATTRIBUTES.WKA_OUT)  &&
				!Deffinitions.IsItThere(text, position, Deffinitions.WELL_KNOWN_ATTRIBUTES.WKA_INOUT)
				)
			{
				return position;
			}

			string cs = BrileDex.Diagnostics.CallsStack.Instance.Log("Reading attribute...", ct, threadId);

			// Scanning starts three characters in, so the first three characters after position
			// are neither tested nor counted in the column.
			for (int i = position + 3; i < text.Length; i++)
			{
				column++;
				char ch = text[i];
				if (char.IsLetterOrDigit(ch) || ch == '_' || ch == '\\' || ch == '/' || ch == '.' || ch == '@' ) continue;
				if(ch == '\r' || ch == '\n')
                {
					// The word ends at the break; for a CRLF pair, the returned index is that of
					// the '\n'.
					string ss = text.Substring(position, i - position);
					cv.AppendLineContent(CodePart.Define(ss , CodePartType.Name_Of_Attribute, position, lineNumber, column));
					if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					{
						i++;
					}
					lineNumber++;
					column = 1;
					BrileDex.Diagnostics.CallsStack.Instance.LogCompletedAndUpdate(cs, $"Reading attribute: \"{ss}\"", ct, threadId);
					return i;
				}
				string s = text.Substring(position, i - position);
				cv.AppendLineContent(CodePart.Define(s, CodePartType.Name_Of_Attribute, position, lineNumber, column));
				BrileDex.Diagnostics.CallsStack.Instance.LogCompletedAndUpdate(cs, $"Reading attribute: \"{s}\"", ct, threadId);
				return i;
			}
			// The text ended inside the word, with no character left to mark its end.
			throw new CCParsingException("Incorrectly formatted attribute!");
		}
	}
}
