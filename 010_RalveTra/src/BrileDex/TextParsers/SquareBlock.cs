/*
 * Reads a square-bracketed block. It appends a SquareStart part, then walks the text, handing each
 * position to the comment, string, number, operator, name and grouping readers in that order. When
 * it meets the closing square character, it appends a SquareStop part and returns the index after
 * it. Line breaks update the shared line and column counters. Any other character that no reader
 * took, apart from space, tab or ';', ends the parse with a CCParsingException.
 */
using BrileDex.Diagnostics;
using BrileDex.Exceptions;
using RalveTra;
using System.Threading;

namespace BrileDex.TextParsers
{
	public static class SquareBlock
	{
		internal static bool IsStart(ref string text, char c, int position)
		{
			if (c != Deffinitions.NON_OPERATORS.SQUARING.SQUARE_START) return false;
			return true;
		}
		internal static bool IsStop(ref string text, char c, int position)
		{
			if (c != Deffinitions.NON_OPERATORS.SQUARING.SQUARE_STOP) return false;
			return true;
		}
		static int ReadBlock(ref string text, int position, CodeFlow cv, ref int lineNumber, ref int column, CancellationToken ct, string threadId)
		{
			string cs = BrileDex.Diagnostics.CallsStack.Instance.Log("Reading squared block...", ct, threadId);

			cv.AppendLineContent(CodePart.Define("" + Deffinitions.NON_OPERATORS.SQUARING.SQUARE_START, CodePartType.SquareStart, position, lineNumber, column));

			int pos;
			for (int i = position + 1; i < text.Length; i++)
			{
				pos = i;
				char ch = text[i];
				// A CRLF pair counts as one line: the '\r' skips the following '\n' before the
				// line number is raised and the column reset to 1.
				if (ch == '\r' || ch == '\n')
				{
					if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					{
						i++;
					}
					lineNumber++;
					column = 1;
					continue;
				}

				i = CommentBlock.TryRead(ref text, i, cv, ref lineNumber, ref column, ct, threadId);
				if (pos != i)
				{
					// Each reader returns the index after what it read, and stepping back one
					// offsets the loop's i++. For example, a reader returning 10 leaves i at 9,
					// and the next pass starts at 10.
					i--;
					continue;
				}
				i = StringLiteral.TryRead(ref text, i, cv, ref lineNumber, ref column, ct, threadId);
				if (pos != i)
				{
					i--;
					continue;
				}

				i = NumericValue.TryRead(ref text, i, cv, ref lineNumber, ref column, ct, threadId);
				if (pos != i)
				{
					i--;
					continue;
				}

				i = Operator.TryRead(ref text, i, cv, ref lineNumber, ref column, ct, threadId);
				if (pos != i)
				{
					i--;
					continue;
				}

				i = FunctionOrVariableName.TryRead(ref text, i, cv, ref lineNumber, ref column, ct, threadId);
				if (pos != i)
				{
					i--;
					continue;
				}

				i = Grouping.TryRead(ref text, i, cv, ref lineNumber, ref column, ct, threadId);
				if (pos != i)
				{
					i--;
					continue;
				}

				// The stop check comes after the readers, so the closing character is seen only
				// when none of them took it.
				if (IsStop(ref text, ch, i))
				{
					cv.AppendLineContent(CodePart.Define("" + Deffinitions.NON_OPERATORS.SQUARING.SQUARE_STOP, CodePartType.SquareStop, i, lineNumber, column));
					BrileDex.Diagnostics.CallsStack.Instance.LogCompletedAndUpdate(cs, $"Reading squared block (block)", ct, threadId);
					return i + 1;
				}
				if (UnknownCodeBlockParser.IsStart(ref text, ch, i, cv))
                {
					throw new CCParsingException("Incorrectly formatted squared block!");

				}

				// Only space, tab and ';' get here, and they just move the column.
				column++;
				continue;
			}

			// The text ended before the closing square character.
			throw new CCParsingException("Incorrectly formatted squared block!");
		}

		public static int TryRead(ref string text, int position, CodeFlow cv, ref int lineNumber, ref int column, CancellationToken ct, string threadId)
		{
			char c = text[position];
			if (IsStart(ref text, c, position) == false) return position;
			return ReadBlock(ref text, position, cv, ref lineNumber, ref column, ct, threadId);
		}
	}
}
