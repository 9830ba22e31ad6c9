/*
 * Holds an expression as a flat list of terms and operator tokens, regroups that list into a tree
 * of nested EvExpression objects by operator precedence, and evaluates the tree against an
 * Evaluator. Callers add parts with AddTerm and AddOperator in source order and must call AutoBind
 * before Evaluate, because Evaluate acts only on the first operator it meets and its direct
 * neighbours. AutoBind runs grouping passes in a fixed order, and each pass folds an operator and
 * its operands into one term part that wraps a new sub-expression. Evaluate then recurses through
 * those sub-expressions, and each operator helper evaluates its operands, checks the evaluator's
 * runtime-error flag after every step and combines the values through VariableValue. The
 * assignment helpers write results back through the evaluator or through member targets.
 */
using RalveTra;
using RalveTra.CCTypes;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using static RalveTra.Deffinitions.OPERATORS;


namespace BrileDex.Evaluable
{
	/// <summary>
	/// Implements IEvaluable, so a bound expression can itself be a term of another expression,
	/// which is how the grouping passes build the tree.
	/// </summary>
	public class EvExpression : IEvaluable
	{
		/// <summary>
		/// One slot of the flat expression. A part with a non-null Term is an operand, and a part
		/// whose Term is null is treated as an operator named by OperatorString, both in Evaluate
		/// and in the grouping passes.
		/// </summary>
		class ExpressionPart
		{
			public IEvaluable Term { get; set; }
			public string OperatorString { get; set; }

			/// <summary>
			/// Prefers the term's own debug text, and an operator part with no string yields an
			/// empty string rather than null.
			/// </summary>
			public string DebugInfo
			{
				get
				{
					if (Term != null)
						return Term.DebugInfo;
					return OperatorString ?? "";
				}
			}
		}




		/// <summary>
		/// Holds parts in source order before AutoBind. For well-formed input, AutoBind reduces
		/// this list to one term part, and each nested expression holds two or three parts.
		/// </summary>
		private List<ExpressionPart> _expressionParts = new List<ExpressionPart>();

		public string DebugInfo
		{
			get
			{
				var sb = new StringBuilder();
				foreach (var part in _expressionParts)
				{
					// Each part is followed by a space, so a list of x, ADD, y prints with a
					// trailing space. Nested sub-expressions print flat, without brackets, so the
					// grouping is not visible here.
					sb.Append(part.DebugInfo).Append(' ');
				}
				return $"{sb}";
			}
		}
		
		
		/// <summary>
		/// Appends an operator part. Calls must follow source order, because grouping looks only at
		/// direct neighbours.
		/// </summary>
		public void AddOperator(string operatorString)
		{
			var exPart = new ExpressionPart { OperatorString = operatorString };
			_expressionParts.Add(exPart);
		}

		/// <summary>
		/// Appends an operand part. The term may itself be an EvExpression, which is how the
		/// grouping passes nest sub-expressions.
		/// </summary>
		public void AddTerm(IEvaluable term)
		{
			var exPart = new ExpressionPart { Term = term };
			_expressionParts.Add(exPart);
		}


		/// <summary>
		/// A lone term is evaluated directly. Otherwise the first operator part found decides the
		/// whole result, using the parts at i - 1 and i + 1 as operands. This relies on AutoBind
		/// having reduced the list; on an unbound list such as [a, ADD, b, MULTIPLY, c] only a ADD
		/// b would be computed.
		/// </summary>
		public VariableValue Evaluate(Evaluator evaluator, CancellationToken ct, string threadId)
		{
			// Cancellation yields null, unlike the error checks, which yield VariableValue.Void,
			// so callers can receive either kind of empty result.
			if (ct.IsCancellationRequested)
				return null;
			
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			// Fast path for a plain wrapped term, such as the single part left at the top level
			// after AutoBind.
			if (_expressionParts.Count == 1)
			{
				if (_expressionParts[0].Term != null)
					return _expressionParts[0].Term.Evaluate(evaluator, ct, threadId);
			}

			// Term parts are skipped, and the scan ends at the first operator part because every
			// matching branch returns.
			for (int i = 0; i < _expressionParts.Count; i++)
			{
				if (_expressionParts[i].Term == null)
				{
					if (evaluator.HasRuntimeErrors)
						return VariableValue.Void;

					// NOT is prefix, so only the part after it is used.
					if (_expressionParts[i].OperatorString == MATH.NOT)
						return Evaluate_R_Not(_expressionParts[i + 1].Term, evaluator, ct, threadId);

					// Binary operators take the part before the operator as the left operand and
					// the part after it as the right operand.
					if (_expressionParts[i].OperatorString == MATH.ADD)
						return Evaluate_RL_Add(_expressionParts[i - 1].Term, _expressionParts[i + 1].Term, evaluator, ct, threadId);
					if (_expressionParts[i].OperatorString == MATH.SUBSTRACT)
						return Evaluate_RL_Substract(_expressionParts[i - 1].Term, _expressionParts[i + 1].Term, evaluator, ct, threadId);
					if (_expressionParts[i].OperatorString == MATH.MULTIPLY)
						return Evaluate_RL_Multiply(_expressionParts[i - 1].Term, _expressionParts[i + 1].Term, evaluator, ct, threadId);
					if (_expressionParts[i].OperatorString == MATH.DIVIDE)
						return Evaluate_RL_Divide(_expressionParts[i - 1].Term, _expressionParts[i + 1].Term, evaluator, ct, threadId);

					if (_expressionParts[i].OperatorString == MATH.POWER)
						return Evaluate_RL_Power(_expressionParts[i - 1].Term, _expressionParts[i + 1].Term, evaluator, ct, threadId);
					if (_expressionParts[i].OperatorString == MATH.MODULO)
						return Evaluate_RL_Modulo(_expressionParts[i - 1].Term, _expressionParts[i + 1].Term, evaluator, ct, threadId);
					if (_expressionParts[i].OperatorString == MATH.AND)
						return Evaluate_RL_And(_expressionParts[i - 1].Term, _expressionParts[i + 1].Term, evaluator, ct, threadId);
					if (_expressionParts[i].OperatorString == MATH.AND_SHORT)
						return Evaluate_RL_AndShort(_expressionParts[i - 1].Term, _expressionParts[i + 1].Term, evaluator, ct, threadId);
					if (_expressionParts[i].OperatorString == MATH.OR)
						return Evaluate_RL_Or(_expressionParts[i - 1].Term, _expressionParts[i + 1].Term, evaluator, ct, threadId);
					if (_expressionParts[i].OperatorString == MATH.OR_SHORT)
						return Evaluate_RL_OrShort(_expressionParts[i - 1].Term, _expressionParts[i + 1].Term, evaluator, ct, threadId);

					if (_expressionParts[i].OperatorString == COMPARISON.IS_EQUAL)
						return Evaluate_RL_Equal(_expressionParts[i - 1].Term, _expressionParts[i + 1].Term, evaluator, ct, threadId);
					// Three spellings of not-equal share one handler, and the or-smaller and
					// or-greater pairs below are handled the same way.
					if (
						_expressionParts[i].OperatorString == COMPARISON.IS_NOT_EQUAL
						|| _expressionParts[i].OperatorString == COMPARISON.IS_NOT_EQUAL_ALT
						|| _expressionParts[i].OperatorString == COMPARISON.IS_NOT_EQUAL_ALT2
						)
						return Evaluate_RL_NotEqual(_expressionParts[i - 1].Term, _expressionParts[i + 1].Term, evaluator, ct, threadId);
					if (_expressionParts[i].OperatorString == COMPARISON.IS_SMALLER)
						return Evaluate_RL_Smaller(_expressionParts[i - 1].Term, _expressionParts[i + 1].Term, evaluator, ct, threadId);
					if (_expressionParts[i].OperatorString == COMPARISON.IS_GREATER)
						return Evaluate_RL_Greater(_expressionParts[i - 1].Term, _expressionParts[i + 1].Term, evaluator, ct, threadId);
					if (_expressionParts[i].OperatorString == COMPARISON.IS_EQUAL_OR_SMALLER
							|| _expressionParts[i].OperatorString == COMPARISON.IS_EQUAL_OR_SMALLER_ALT
						)
						return Evaluate_RL_EqSmaller(_expressionParts[i - 1].Term, _expressionParts[i + 1].Term, evaluator, ct, threadId);
					if (_expressionParts[i].OperatorString == COMPARISON.IS_EQUAL_OR_GREATER
						 || _expressionParts[i].OperatorString == COMPARISON.IS_EQUAL_OR_GREATER_ALT

						)
						return Evaluate_RL_EqGreater(_expressionParts[i - 1].Term, _expressionParts[i + 1].Term, evaluator, ct, threadId);


					// Compound assignments receive both neighbours, and the left one is the target
					// whose current value is read.
					if (_expressionParts[i].OperatorString == ASSIGN.INCREMENT)
						return Evaluate_RL_Increment(_expressionParts[i - 1].Term, _expressionParts[i + 1].Term, evaluator, ct, threadId);
					if (_expressionParts[i].OperatorString == ASSIGN.DECREMENT)
						return Evaluate_RL_Decrement(_expressionParts[i - 1].Term, _expressionParts[i + 1].Term, evaluator, ct, threadId);


					// Postfix forms use only the part before the operator, which matches the
					// two-part expressions built by GrroupBy_Increment_1.
					if (_expressionParts[i].OperatorString == ASSIGN.INCREMENT_1)
						return Evaluate_RL_Increment1(_expressionParts[i - 1].Term, evaluator, ct, threadId);
					if (_expressionParts[i].OperatorString == ASSIGN.DECREMENT_1)
						return Evaluate_RL_Decrement1(_expressionParts[i - 1].Term, evaluator, ct, threadId);
					if (_expressionParts[i].OperatorString == ASSIGN.SET)
						return Evaluate_RL_Set(_expressionParts[i - 1].Term, _expressionParts[i + 1].Term, evaluator, ct, threadId);
				}
			}
			// Reached when no operator part has a recognised string, for example with an empty
			// list or a list of terms only.
			return VariableValue.Void;
		}

		/// <summary>
		/// Evaluates the single operand and negates it through VariableValue.Not.
		/// </summary>
		VariableValue Evaluate_R_Not(IEvaluable evaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			// The evaluator's OnlyStatics flag is saved before an operand is evaluated and put
			// back afterwards, so whatever the operand sets it to does not carry over to the next
			// operand or back to the caller. Every helper below repeats this around each operand.
			var bb = evaluator.OnlyStatics;
			var x1 = evaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;
			return VariableValue.Not(x1);
		}

		/// <summary>
		/// Evaluates left then right, in that order, and returns VariableValue.Void as soon as
		/// either leaves a runtime error. The two values are combined with VariableValue's +
		/// operator, and the other binary helpers follow the same shape with a different combining
		/// step.
		/// </summary>
		VariableValue Evaluate_RL_Add(IEvaluable leftEvaluable, IEvaluable rightEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			var bb = evaluator.OnlyStatics;
			var x1 = leftEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			bb = evaluator.OnlyStatics;
			var x2 = rightEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;
			
			return x1 + x2;
		}

		VariableValue Evaluate_RL_Substract(IEvaluable leftEvaluable, IEvaluable rightEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			var bb = evaluator.OnlyStatics;
			var x1 = leftEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			bb = evaluator.OnlyStatics;
			var x2 = rightEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			return x1 - x2;
		}

		/// <summary>
		/// What happens with a zero right operand is decided entirely by VariableValue's /
		/// operator.
		/// </summary>
		VariableValue Evaluate_RL_Divide(IEvaluable leftEvaluable, IEvaluable rightEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			var bb = evaluator.OnlyStatics;
			var x1 = leftEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			bb = evaluator.OnlyStatics;
			var x2 = rightEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			return x1 / x2;
		}

		VariableValue Evaluate_RL_Multiply(IEvaluable leftEvaluable, IEvaluable rightEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			var bb = evaluator.OnlyStatics;
			var x1 = leftEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			bb = evaluator.OnlyStatics;
			var x2 = rightEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			return x1 * x2;
		}

		/// <summary>
		/// Uses VariableValue.Power because C# has no power operator to overload.
		/// </summary>
		VariableValue Evaluate_RL_Power(IEvaluable leftEvaluable, IEvaluable rightEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			var bb = evaluator.OnlyStatics;
			var x1 = leftEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			bb = evaluator.OnlyStatics;
			var x2 = rightEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			return VariableValue.Power(x1, x2);
		}

		VariableValue Evaluate_RL_Modulo(IEvaluable leftEvaluable, IEvaluable rightEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			var bb = evaluator.OnlyStatics;
			var x1 = leftEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			bb = evaluator.OnlyStatics;
			var x2 = rightEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			return x1 % x2;
		}

		/// <summary>
		/// This is the non-short-circuit AND, so both sides are evaluated whatever the left value
		/// is, and side effects on the right still run.
		/// </summary>
		VariableValue Evaluate_RL_And(IEvaluable leftEvaluable, IEvaluable rightEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			var bb = evaluator.OnlyStatics;
			var x1 = leftEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			bb = evaluator.OnlyStatics;
			var x2 = rightEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			return VariableValue.And(x1, x2);
		}

		/// <summary>
		/// This is the non-short-circuit OR, so both sides are evaluated whatever the left value
		/// is.
		/// </summary>
		VariableValue Evaluate_RL_Or(IEvaluable leftEvaluable, IEvaluable rightEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{

			var bb = evaluator.OnlyStatics;
			var x1 = leftEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			bb = evaluator.OnlyStatics;
			var x2 = rightEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			return VariableValue.Or(x1, x2);
		}

		/// <summary>
		/// This is the short-circuit AND, so the right side is evaluated only when the left side
		/// converts to a true bool.
		/// </summary>
		VariableValue Evaluate_RL_AndShort(IEvaluable leftEvaluable, IEvaluable rightEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			var bb = evaluator.OnlyStatics;
			var x1 = leftEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			// The left value must cast implicitly to bool and the result must hold a CCBool.
			// Otherwise evaluation stops with a CCEvaluationException rather than a runtime-error
			// notification.
			var bType = ValueTypeDef.TypeOfBool;
			if (!x1.SO_TryCastImplicit(bType, out VariableValue vv) || !(vv?.GetInnerVariable() is CCBool))
			{
				throw new BrileDex.Exceptions.CCEvaluationException("Cannot implicitly cast from type \"" + x1.TypeDef.TypeName + "\" to type \"bool\"");
			}
			// If the left side evaluates to false, the result is a fresh false bool and
			// rightEvaluable is never evaluated.
			if (((CCBool)vv.GetInnerVariable()).BoolValue == false)
			{
				// jump over right hand side
				return new VariableValue(new CCBool(bType) { BoolValue = false });
			}

			bb = evaluator.OnlyStatics;
			var x2 = rightEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			// Combines the original left value x1, not the cast value vv, with the right value.
			return VariableValue.And(x1, x2);
		}

		/// <summary>
		/// This is the short-circuit OR, the mirror of Evaluate_RL_AndShort. A left value that
		/// casts to true returns a fresh true bool without evaluating the right side, and a failed
		/// cast throws the same CCEvaluationException.
		/// </summary>
		VariableValue Evaluate_RL_OrShort(IEvaluable leftEvaluable, IEvaluable rightEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{

			var bb = evaluator.OnlyStatics;
			var x1 = leftEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			var bType = ValueTypeDef.TypeOfBool;
			if (!x1.SO_TryCastImplicit(bType, out VariableValue vv) || !(vv?.GetInnerVariable() is CCBool))
			{
				throw new BrileDex.Exceptions.CCEvaluationException("Cannot implicitly cast from type \"" + x1.TypeDef.TypeName + "\" to type \"bool\"");
			}
			if (((CCBool)vv.GetInnerVariable()).BoolValue == true)
			{
				// jump over right hand side
				return new VariableValue(new CCBool(bType) { BoolValue = true });
			}
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			bb = evaluator.OnlyStatics;
			var x2 = rightEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			return VariableValue.Or(x1, x2);
		}

		/// <summary>
		/// Equality and the four ordering helpers below leave the comparison rules, including mixed
		/// types, entirely to VariableValue.
		/// </summary>
		VariableValue Evaluate_RL_Equal(IEvaluable leftEvaluable, IEvaluable rightEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			var bb = evaluator.OnlyStatics;
			var x1 = leftEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			bb = evaluator.OnlyStatics;
			var x2 = rightEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			return VariableValue.IsEqual(x1, x2);
		}

		VariableValue Evaluate_RL_NotEqual(IEvaluable leftEvaluable, IEvaluable rightEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			var bb = evaluator.OnlyStatics;
			var x1 = leftEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			bb = evaluator.OnlyStatics;
			var x2 = rightEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			return VariableValue.IsNotEqual(x1, x2);
		}

		VariableValue Evaluate_RL_Smaller(IEvaluable leftEvaluable, IEvaluable rightEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			var bb = evaluator.OnlyStatics;
			var x1 = leftEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			bb = evaluator.OnlyStatics;
			var x2 = rightEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			return VariableValue.IsSmaller(x1, x2);
		}

		VariableValue Evaluate_RL_Greater(IEvaluable leftEvaluable, IEvaluable rightEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			var bb = evaluator.OnlyStatics;
			var x1 = leftEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			bb = evaluator.OnlyStatics;
			var x2 = rightEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			return VariableValue.IsGreater(x1, x2);
		}

		VariableValue Evaluate_RL_EqSmaller(IEvaluable leftEvaluable, IEvaluable rightEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			var bb = evaluator.OnlyStatics;
			var x1 = leftEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			bb = evaluator.OnlyStatics;
			var x2 = rightEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			return VariableValue.IsEqSmaller(x1, x2);
		}

		VariableValue Evaluate_RL_EqGreater(IEvaluable leftEvaluable, IEvaluable rightEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			var bb = evaluator.OnlyStatics;
			var x1 = leftEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			bb = evaluator.OnlyStatics;
			var x2 = rightEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			return VariableValue.IsEqGreater(x1, x2);
		}


		/// <summary>
		/// Postfix increment reads the variable's current value, stores VariableValue.Increment of
		/// it under the same name, and returns whatever SetVariable returns.
		/// </summary>
		VariableValue Evaluate_RL_Increment1(IEvaluable leftEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			var evVariable = leftEvaluable as EvVariable; // The x++ operator accepts only Names as left operand
			// Any left operand other than an EvVariable, including member accesses and
			// sub-expressions, reports a runtime error and yields Void.
			if (evVariable == null)
			{
				evaluator.NotifyRunTimeError($"Variable name expected for assignation!");
				return VariableValue.Void;
			}

			var bb = evaluator.OnlyStatics;
			var x1 = leftEvaluable.Evaluate(evaluator, ct, threadId); // the value of the variable
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			// Passes evVariable.Name as it is, whereas Evaluate_RL_Set first passes the name
			// through evaluator.SolveName.
			return evaluator.SetVariable(evVariable.Name, VariableValue.Increment(x1), ct, threadId);
		}

		/// <summary>
		/// Postfix decrement is the same as Evaluate_RL_Increment1, except that
		/// VariableValue.Decrement computes the new value.
		/// </summary>
		VariableValue Evaluate_RL_Decrement1(IEvaluable leftEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			var evVariable = leftEvaluable as EvVariable; // The x-- operator accepts only Names as left operand
			if (evVariable == null)
			{
				evaluator.NotifyRunTimeError($"Variable name expected for assignation!");
				return VariableValue.Void;
			}

			var bb = evaluator.OnlyStatics;
			var x1 = leftEvaluable.Evaluate(evaluator, ct, threadId); // the value of the variable
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			return evaluator.SetVariable(evVariable.Name, VariableValue.Decrement(x1), ct, threadId);
		}

		/// <summary>
		/// Compound add evaluates the target's current value, then the right side, and returns
		/// VariableValue.PlusEqual of the two. The left operand is not checked for being an
		/// EvVariable here.
		/// </summary>
		VariableValue Evaluate_RL_Increment(IEvaluable leftEvaluable, IEvaluable rightEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			var bb = evaluator.OnlyStatics;
			var x1 = leftEvaluable.Evaluate(evaluator, ct, threadId); // the value of the variable
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			bb = evaluator.OnlyStatics;
			var x2 = rightEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			return VariableValue.PlusEqual(x1, x2);
		}

		/// <summary>
		/// Compound subtract has the same shape as Evaluate_RL_Increment, with
		/// VariableValue.MinusEqual as the combining step.
		/// </summary>
		VariableValue Evaluate_RL_Decrement(IEvaluable leftEvaluable, IEvaluable rightEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			var bb = evaluator.OnlyStatics;
			var x1 = leftEvaluable.Evaluate(evaluator, ct, threadId); // the value of the variable
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			bb = evaluator.OnlyStatics;
			var x2 = rightEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;

			return VariableValue.MinusEqual(x1, x2);
		}

		/// <summary>
		/// The right side is evaluated first. The left side is never evaluated as a value and is
		/// only inspected to pick a write target.
		/// </summary>
		VariableValue Evaluate_RL_Set(IEvaluable leftEvaluable, IEvaluable rightEvaluable, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			var bb = evaluator.OnlyStatics;
			var x2 = rightEvaluable.Evaluate(evaluator, ct, threadId);
			evaluator.OnlyStatics = bb;
			if (evaluator.HasRuntimeErrors)
				return VariableValue.Void;


			// Return object must be VariableValue not plain obj!!
			if (leftEvaluable is EvVariable)
			{
				var evVariable = leftEvaluable as EvVariable;
				// The name is resolved through SolveName before SetVariable stores x2, and the
				// method returns whatever SetVariable gives back.
				return evaluator.SetVariable(evaluator.SolveName(evVariable.Name, ct, threadId), x2, ct, threadId);
			}
			{
				// Dot-member targets receive the already computed value through their own Set
				// method.
				var evDotMember = leftEvaluable as EvDotMember;
				if (evDotMember != null)
					return evDotMember.Set(x2, evaluator, ct, threadId);
			}
			{
				// EvDotMemberT is a separate type from EvDotMember, so it needs its own cast, and
				// it also writes through its own Set method.
				var dmt = leftEvaluable as EvDotMemberT;
				if (dmt != null)
					return dmt.Set(x2, evaluator, ct, threadId);
			}

			// Any other left operand, such as another EvExpression, cannot be assigned to.
			evaluator.NotifyRunTimeError($"Variable name expected for assignation!");
			return VariableValue.Void;
		}

		

		/// <summary>
		/// Turns the flat part list into a precedence tree in place and must run before Evaluate.
		/// Pass order sets precedence: for example, [a, ADD, b, MULTIPLY, c, POWER, d] becomes [a,
		/// ADD, b, MULTIPLY, (c POWER d)], then [a, ADD, (b MULTIPLY (c POWER d))], and then a
		/// single part [(a ADD (b MULTIPLY (c POWER d)))].
		/// </summary>
		public void AutoBind()
		{
			// A single term part is moved into a fresh list, and the passes below find no
			// operators in it, so it stays unchanged.
			if (_expressionParts.Count == 1)
			{
				if (_expressionParts[0].Term != null)
				{
					var evTerm = _expressionParts[0];
					_expressionParts = new List<ExpressionPart> { evTerm };
				}
			}

			// Assignment is grouped first but binds loosest, because it takes everything to its
			// right as one sub-expression.
			GrroupBy_Assign(ASSIGN.SET, ASSIGN.INCREMENT, ASSIGN.DECREMENT);
			GrroupBy_Increment_1(ASSIGN.INCREMENT_1, ASSIGN.DECREMENT_1);


			// NOT is grouped before any binary operator, so it binds tighter than all of them,
			// including POWER.
			GroupBy_R(MATH.NOT);

			GroupBy_LR(MATH.POWER);
			GroupBy_LR(MATH.MULTIPLY, MATH.DIVIDE, MATH.MODULO);
			GroupBy_LR(MATH.ADD, MATH.SUBSTRACT);

			// Ordering comparisons bind tighter than the equality and inequality operators grouped
			// next.
			GroupBy_LR(COMPARISON.IS_EQUAL_OR_GREATER, COMPARISON.IS_EQUAL_OR_SMALLER, COMPARISON.IS_EQUAL_OR_GREATER_ALT, COMPARISON.IS_EQUAL_OR_SMALLER_ALT, COMPARISON.IS_GREATER, COMPARISON.IS_SMALLER);
			GroupBy_LR(COMPARISON.IS_EQUAL, COMPARISON.IS_NOT_EQUAL, COMPARISON.IS_NOT_EQUAL_ALT, COMPARISON.IS_NOT_EQUAL_ALT2);

			// Each logical operator gets its own pass, so AND binds tighter than AND_SHORT, which
			// binds tighter than OR and then OR_SHORT. For example, a AND b OR_SHORT c groups as
			// (a AND b) OR_SHORT c.
			GroupBy_LR(MATH.AND);
			GroupBy_LR(MATH.AND_SHORT);
			GroupBy_LR(MATH.OR);
			GroupBy_LR(MATH.OR_SHORT);
			return;
		}

		/// <summary>
		/// Folds each listed operator with its left and right neighbours into one term, scanning
		/// left to right so that operators of equal precedence associate leftwards. For example,
		/// [a, SUBSTRACT, b, SUBSTRACT, c] becomes [(a SUBSTRACT b), SUBSTRACT, c] and then [((a
		/// SUBSTRACT b) SUBSTRACT c)].
		/// </summary>
		private void GroupBy_LR(params string[] operatorStrings)
		{
			// Starts at 1 because a binary operator needs a part on its left. The operator is
			// assumed to be followed by a part at i + 1.
			for (int i = 1; i < _expressionParts.Count; i++)
			{
				if (_expressionParts[i].Term == null && Contains(operatorStrings, _expressionParts[i].OperatorString))
				{
					var expr = new EvExpression();
					expr.AddTerm(_expressionParts[i - 1].Term);
					expr.AddOperator(_expressionParts[i].OperatorString);
					expr.AddTerm(_expressionParts[i + 1].Term);
					var exPart = new ExpressionPart { Term = expr };
					// Parts are removed from the highest index down so the lower indices stay
					// valid, and then the new part takes the left operand's position.
					_expressionParts.RemoveAt(i + 1);
					_expressionParts.RemoveAt(i);
					_expressionParts.RemoveAt(i - 1);

					_expressionParts.Insert(i - 1, exPart);
					// Stepping back makes the loop's i++ land on the same index, which now holds
					// the operator that followed the folded group.
					i--;
				}
			}
		}

		/// <summary>
		/// Folds the first assignment operator with the one term on its left and treats everything
		/// after it as the right-hand side, which makes assignment right-associative. For example,
		/// [a, SET, b, SET, c] becomes [(a SET (b SET c))], while terms before the target stay in
		/// place, so [x, ADD, a, SET, b] becomes [x, ADD, (a SET b)].
		/// </summary>
		private void GrroupBy_Assign(params string[] operatorStrings)
		{
			for (int i = 1; i < _expressionParts.Count; i++)
			{
				if (_expressionParts[i].Term == null && Contains(operatorStrings, _expressionParts[i].OperatorString))
				{
					var expr = new EvExpression(); // left expression
					expr.AddTerm(_expressionParts[i - 1].Term);
					expr.AddOperator(_expressionParts[i].OperatorString);

					var restOfTheExpr = new EvExpression();
					for (int j = i + 1; j < _expressionParts.Count; j++)
						restOfTheExpr._expressionParts.Add(_expressionParts[j]);
					// The right-hand side is bound recursively, so further assignments and all
					// other operators inside it are grouped there.
					restOfTheExpr.AutoBind();

					expr.AddTerm(restOfTheExpr);
					var exPart = new ExpressionPart { Term = expr };
					// Removes the target, the operator and the whole tail in one step, from index
					// i - 1 to the end of the list.
					_expressionParts.RemoveRange(i - 1, _expressionParts.Count - i + 1);
					_expressionParts.Insert(i - 1, exPart);
					// After the fold the list ends at index i - 1, so the loop exits and only the
					// first assignment is handled at this level.
					i--;
				}
			}
		}

		/// <summary>
		/// Folds each INCREMENT_1 or DECREMENT_1 with the term just before it into a two-part
		/// expression. For example, [a, INCREMENT_1, ADD, b] becomes [(a INCREMENT_1), ADD, b].
		/// </summary>
		private void GrroupBy_Increment_1(params string[] operatorStrings)
		{
			for (int i = 1; i < _expressionParts.Count; i++)
			{
				if (_expressionParts[i].Term == null && Contains(operatorStrings, _expressionParts[i].OperatorString))
				{
					var expr = new EvExpression();
					expr.AddTerm(_expressionParts[i - 1].Term);
					expr.AddOperator(_expressionParts[i].OperatorString);
					var exPart = new ExpressionPart { Term = expr };
					// The operator is removed before its operand so index i - 1 still points at
					// the operand, and the new part then takes that position.
					_expressionParts.RemoveAt(i);
					_expressionParts.RemoveAt(i - 1);
					_expressionParts.Insert(i - 1, exPart);
					i--;
				}
			}
		}
		/// <summary>
		/// Linear search using string equality on contents, where a null value matches only a null
		/// entry.
		/// </summary>
		bool Contains(string[] array, string value)
		{
			foreach (var i in array)
				if (i == value)
					return true;
			return false;
		}


		/// <summary>
		/// Folds each prefix operator with the part right after it into a two-part expression.
		/// Unlike the binary passes, it starts at index 0 because a prefix operator can open the
		/// list.
		/// </summary>
		private void GroupBy_R(string operatorString)
		{
			for (int i = 0; i < _expressionParts.Count; i++)
			{
				if (_expressionParts[i].Term == null && _expressionParts[i].OperatorString == operatorString)
				{
					var expr = new EvExpression();
					expr.AddOperator(operatorString);
					expr.AddTerm(_expressionParts[i + 1].Term);

					var newExPart = new ExpressionPart { Term = expr };
					_expressionParts.RemoveAt(i + 1);
					_expressionParts.RemoveAt(i);
					_expressionParts.Insert(i, newExPart);
					i--; // maybe we have another NOT on the other side
				}
			}
		}
	}
}
