/*
 * Recognizes and reads one operator-like token at a given index: a group separator, a line stop,
 * or a logic, math, assignment or comparison operator. TryRead first asks IsStart whether any of
 * these texts begins at the index, and returns the index unchanged if none does. Otherwise it lets
 * ReadBlock try each text in a fixed order through Deffinitions.ReadKeyword, which receives the
 * CodeFlow and the line and column counters by reference. The moved index comes back to the
 * caller, and each read is logged to the shared CallsStack with the caller's cancellation token
 * and thread id.
 */
using BrileDex.Exceptions;
using RalveTra;
using System.Threading;

namespace BrileDex.TextParsers
{
	public static class Operator
	{
		/// <summary>
		/// Answers only whether some listed text begins at position, so the order of checks here
		/// does not matter, unlike in ReadBlock. This list and the one in ReadBlock hold the same
		/// 28 texts. A text added only here makes TryRead throw, because ReadBlock cannot read it.
		/// A text added only to ReadBlock is never reached, because TryRead returns before calling
		/// it.
		/// </summary>
		internal static bool IsStart(ref string text, char c, int position)
		{
			if (Deffinitions.IsItThere(text, position, Deffinitions.NON_OPERATORS.GOUPING.GROUP_SEPARATOR.ToString())) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.NON_OPERATORS.LINE_STOP)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.MATH.NOT)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.MATH.AND_SHORT)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.MATH.OR_SHORT)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.MATH.AND)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.MATH.OR)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.MATH.ADD)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.MATH.SUBSTRACT)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.MATH.MULTIPLY)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.MATH.DIVIDE)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.MATH.POWER)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.MATH.MODULO)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.ASSIGN.SET)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.ASSIGN.INCREMENT)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.ASSIGN.INCREMENT_1)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.ASSIGN.DECREMENT)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.ASSIGN.DECREMENT_1)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.COMPARISON.IS_EQUAL)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.COMPARISON.IS_SMALLER)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.COMPARISON.IS_GREATER)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.COMPARISON.IS_EQUAL_OR_SMALLER)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.COMPARISON.IS_EQUAL_OR_SMALLER_ALT)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.COMPARISON.IS_EQUAL_OR_GREATER)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.COMPARISON.IS_EQUAL_OR_GREATER_ALT)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.COMPARISON.IS_NOT_EQUAL)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.COMPARISON.IS_NOT_EQUAL_ALT)) return true;
			if (Deffinitions.IsItThere(text, position, Deffinitions.OPERATORS.COMPARISON.IS_NOT_EQUAL_ALT2)) return true;
			return false;
		}
		/// <summary>
		/// Returns at the first call whose result differs from position, which is how ReadKeyword
		/// reports a match; if nothing moves, position itself comes back. First match wins, so when
		/// one text begins with another's, the longer one has to be tried earlier. That is why
		/// compound assignments and most comparisons come before the math operators, IS_SMALLER and
		/// IS_GREATER come after them, and SET is tried last.
		/// </summary>
		static int ReadBlock(ref string text, int position, CodeFlow cv, ref int lineNumber, ref int column)
		{
			// Group separator and line stop go through the same path but are typed GroupSeparator
			// and LineStop, not as operators.
			var pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.NON_OPERATORS.GOUPING.GROUP_SEPARATOR.ToString(), CodePartType.GroupSeparator);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.NON_OPERATORS.LINE_STOP, CodePartType.LineStop);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.ASSIGN.INCREMENT, CodePartType.Operator_Assign);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.ASSIGN.INCREMENT_1, CodePartType.Operator_Assign);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.ASSIGN.DECREMENT, CodePartType.Operator_Assign);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.ASSIGN.DECREMENT_1, CodePartType.Operator_Assign);

			if (pos != position) return pos;
			// Every comparison except IS_SMALLER and IS_GREATER is tried here, ahead of the logic
			// and math operators.
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.COMPARISON.IS_EQUAL, CodePartType.Operator_Compare);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.COMPARISON.IS_EQUAL_OR_SMALLER, CodePartType.Operator_Compare);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.COMPARISON.IS_EQUAL_OR_SMALLER_ALT, CodePartType.Operator_Compare);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.COMPARISON.IS_EQUAL_OR_GREATER, CodePartType.Operator_Compare);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.COMPARISON.IS_EQUAL_OR_GREATER_ALT, CodePartType.Operator_Compare);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.COMPARISON.IS_NOT_EQUAL, CodePartType.Operator_Compare);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.COMPARISON.IS_NOT_EQUAL_ALT, CodePartType.Operator_Compare);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.COMPARISON.IS_NOT_EQUAL_ALT2, CodePartType.Operator_Compare);
			if (pos != position) return pos;


			// Logic operators are typed Operator_Logic; the AND_SHORT and OR_SHORT forms are tried
			// before AND and OR.
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.MATH.AND_SHORT, CodePartType.Operator_Logic);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.MATH.OR_SHORT, CodePartType.Operator_Logic);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.MATH.AND, CodePartType.Operator_Logic);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.MATH.OR, CodePartType.Operator_Logic);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.MATH.NOT, CodePartType.Operator_Logic);

			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.MATH.ADD, CodePartType.Operator_Math);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.MATH.SUBSTRACT, CodePartType.Operator_Math);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.MATH.MULTIPLY, CodePartType.Operator_Math);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.MATH.DIVIDE, CodePartType.Operator_Math);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.MATH.POWER, CodePartType.Operator_Math);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.MATH.MODULO, CodePartType.Operator_Math);

			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.COMPARISON.IS_SMALLER, CodePartType.Operator_Compare);
			if (pos != position) return pos;
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.COMPARISON.IS_GREATER, CodePartType.Operator_Compare);

			if (pos != position) return pos;
			// SET comes after every assignment and comparison text, so any of those that starts
			// with SET's text is matched as itself first.
			pos = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column, Deffinitions.OPERATORS.ASSIGN.SET, CodePartType.Operator_Assign);
			if (pos != position) return pos;

			// No text matched; the unchanged position lets TryRead detect the failure.
			return position;
		}

		/// <summary>
		/// Precondition: position must be a valid index into text, since text[position] is read
		/// before any check.
		/// </summary>
		public static int TryRead(ref string text, int position, CodeFlow cv, ref int lineNumber, ref int column, CancellationToken ct, string threadId)
		{
			char c = text[position];
			// Not an operator start: the unchanged position tells the caller to try another
			// reader.
			if (IsStart(ref text, c, position) == false) return position;

			string cs = BrileDex.Diagnostics.CallsStack.Instance.Log("Reading operator...", ct, threadId);
			int pos = ReadBlock(ref text, position, cv, ref lineNumber, ref column);
			if (position != pos)
			{
				// The message takes the last part appended to cv as the text of the operator just
				// read.
				BrileDex.Diagnostics.CallsStack.Instance.LogCompletedAndUpdate(cs, $"Reading operator ({cv.Get(cv.Count() - 1).String})", ct, threadId);
				return pos;
			}
			// Reached only when IsStart saw a text that ReadBlock could not read.
			throw new CCParsingException("Incorrectly formatted operator!");
		}

	}
}
