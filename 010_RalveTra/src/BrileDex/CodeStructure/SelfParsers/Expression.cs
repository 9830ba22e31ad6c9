/*
 * Parses expressions from the token flow as alternating terms and operators, collected into an
 * EvExpression. CheckExpressionTerm_intern tries term forms in a fixed priority: signed value,
 * cast, grouping, function call, variable, literal value and type name. CheckExpressionTerm then
 * folds any dot-separated member accesses onto the term. Grouping, function parameters and casts
 * call back into CSLinePart or CheckExpressionTerm, so nesting is handled by recursion. Every
 * reader returns the position it reached, with an unchanged position meaning no match, and errors
 * go to the shared evaluator.
 */
using BrileDex.Evaluable;
using RalveTra;
using System;
using System.Collections.Generic;
using System.Threading;
using Language = RalveTra;

namespace BrileDex.CodeStructure.SelfParsers
{
    internal static class Expression
    {
        /// <summary>
        /// Loops while pos is within max inclusive. It reads a term when one is expected, then
        /// stops at the first token that is not an operator. Increment and decrement operators take
        /// no following term.
        /// </summary>
        internal static int TryRead(int start, int max, CodeFlow codeFlow, Evaluable.Evaluator evaluator, CancellationToken ct, string threadId, List<Evaluable.IEvaluable> list)
        {
            int pos = start;
            int ePos = start;

            var exprs = new List<IEvaluable>();
            CodePartType cpt;
            string opperator;

            var expr = new EvExpression();
            int termsCount = 0;
            int opCount = 0;

            // Set to false after an increment or decrement, so the loop looks for another operator
            // instead of reading a term.
            bool useNextEvaluable = true;
            int incDecCounter = 0;

            while (pos < max + 1)
            {
                if (useNextEvaluable)
                {
                    exprs = new List<IEvaluable>();
                    pos = CheckExpressionTerm(pos, max, codeFlow, evaluator, ct, threadId, exprs);

                    if (evaluator.HasParsingErrors)
                    {
                        return start;
                    }

                    // ePos holds start or the position just after the last operator, so an
                    // unchanged position means a term was expected there but none was read.
                    if (pos == ePos)
                    {
                        evaluator.NotifyParseTimeError("Invalid expression format (empty expression?)!", codeFlow.Get(pos).StartingPosition);
                        return start;//Stop!
                    }

                    if (exprs.Count != 1)
                    {
                        evaluator.NotifyParseTimeError("Invalid expression format (how many expressions are there?)!", codeFlow.Get(pos).StartingPosition);
                        return start;//Stop!
                    }

                    expr.AddTerm(exprs[0]);

                    termsCount++;

                    // A term that used up the last token ends the expression without looking for
                    // another operator.
                    if (pos > max)
                    {
                        break;
                    }
                }

                cpt = codeFlow.Get(pos).CodePartType;

                if (cpt != CodePartType.Operator_Compare &&
                    cpt != CodePartType.Operator_Logic &&
                    cpt != CodePartType.Operator_Math &&
                    cpt != CodePartType.Operator_Not &&
                    cpt != CodePartType.Operator_Assign &&
                    cpt != CodePartType.Operator_MathShorthand)
                {
                    break;//End of expression!
                }

                opCount++;

                opperator = codeFlow.Get(pos).String;
                pos++;
                ePos = pos;

                expr.AddOperator(opperator);
                useNextEvaluable = true;

                if (opperator == Language.Deffinitions.OPERATORS.ASSIGN.INCREMENT_1 || opperator == Language.Deffinitions.OPERATORS.ASSIGN.DECREMENT_1)
                {
                    useNextEvaluable = false;
                    incDecCounter++;
                }
            }

            // Each binary operator joins two terms, and each increment or decrement counts as a
            // term of its own. For a = b + c: 3 terms and 2 operators, so 3 + 0 = 2 + 1. For i++:
            // 1 term, 1 operator and 1 increment, so 1 + 1 = 1 + 1.
            if (termsCount + incDecCounter != opCount + 1)
            {
                evaluator.NotifyParseTimeError("Invalid expression format (terms and opperators do not match)!", codeFlow.Get(pos).StartingPosition);
                return start;//Stop!
            }

            // A lone term with no operators is returned as itself rather than wrapped in an
            // expression node.
            if (termsCount + incDecCounter == 1)
            {
                //Its really not expression! Its like 2, or "abc", or {...}!

                exprs[0].AutoBind();
                list.Add(exprs[0]);
            }
            else
            {
                //"Regualar" expression type!
                expr.AutoBind();
                list.Add(expr);
            }


            // Returns the position of the first token after the expression, or a position past max
            // when the input ran out.
            return pos;
        }

        /// <summary>
        /// Reads one term, then, while a dot follows, reads a function call or variable after the
        /// dot. Each step makes the previous result the MasterObject of a new member node. Only a
        /// link built directly on an EvType node uses EvDotMemberT; the next link wraps that node
        /// in an EvDotMember.
        /// </summary>
        internal static int CheckExpressionTerm(int start, int max, CodeFlow codeFlow, Evaluable.Evaluator evaluator, CancellationToken ct, string threadId, List<Evaluable.IEvaluable> list)
        {
            var tmp = new List<IEvaluable>();
            int ret = CheckExpressionTerm_intern(start, max, codeFlow, evaluator, ct, threadId, tmp);

            EvDotMember dmp = null;
            EvDotMemberT dmpT = null;

            int pos = ret;
            CodePartType cpt = codeFlow.Get(pos).CodePartType;
            //Check if there is some dots after it!
            if (cpt == CodePartType.DotSeparator)
            {
                // Assumes the term reader put a node into tmp.
                IEvaluable one = tmp[0];

                while (cpt == CodePartType.DotSeparator)
                {
                    tmp = new List<IEvaluable>();
                    var start2 = pos + 1;
                    var pos2 = FunctionCall.TryRead(start2, max, codeFlow, evaluator, ct, threadId, tmp);

                    if (pos2 == start2)
                    {
                        pos2 = Variable.TryRead(start2, max, codeFlow, evaluator, ct, threadId, tmp);
                    }

                    if (pos2 == start2)
                    {
                        // Anything after a dot that is neither a function call nor a variable
                        // throws, instead of being reported as a parse error.
                        throw new Exception("Invalid accessors chain!");
                    }

                    if (one is EvType)
                    {
                        dmpT = new EvDotMemberT();
                        dmpT.MasterObject = one;
                        dmpT.MemberFunction = tmp[0];

                        one = dmpT;
                    }
                    else
                    {
                        dmp = new EvDotMember();
                        dmp.MasterObject = one;
                        dmp.MemberFunction = tmp[0];

                        one = dmp;
                    }

                    pos = pos2;
                    cpt = codeFlow.Get(pos).CodePartType;
                }

                // Only the outermost node of the chain is added. For an EvType T in T.a.b, that is
                // the EvDotMember wrapping the EvDotMemberT built for T.a.
                if (dmp != null && one == dmp)
                {
                    list.Add(dmp);
                }

                if (dmpT != null && one == dmpT)
                {
                    list.Add(dmpT);
                }

                return pos;
            }

            list.AddRange(tmp);

            return ret;
        }

        /// <summary>
        /// Tries each term form in order and returns as soon as one advances the position.
        /// SignedThing comes first, so a leading + or - attaches to the term. Cast is tried before
        /// Grouping because both start with an opening bracket. If no form matches, it throws.
        /// </summary>
        internal static int CheckExpressionTerm_intern(int start, int max, CodeFlow codeFlow, Evaluable.Evaluator evaluator, CancellationToken ct, string threadId, List<Evaluable.IEvaluable> list)
        {
            int pos = start;
            int ePos = start;

            //Is there '+' or '-' in front of variable or value?
            pos = SignedThing.TryRead(pos, max, codeFlow, evaluator, ct, threadId, list);

            if (evaluator.HasParsingErrors)
            {
                return start;
            }

            if (pos != ePos)
            {
                return pos;
            }

            //Is it a cast?
            ePos = pos;
            pos = Cast.TryRead(pos, max, codeFlow, evaluator, ct, threadId, list);

            if (evaluator.HasParsingErrors)
            {
                return start;
            }

            if (pos != ePos)
            {
                return pos;
            }
            //Its Group!
            ePos = pos;
            //check brackets!
            pos = Grouping.TryRead(pos, max, codeFlow, evaluator, ct, threadId, list);

            if (evaluator.HasParsingErrors)
            {
                return start;
            }

            if (pos != ePos)
            {
                return pos;
            }
            ePos = pos;
            //Its Function call
            pos = FunctionCall.TryRead(pos, max, codeFlow, evaluator, ct, threadId, list);

            if (evaluator.HasParsingErrors)
            {
                return start;
            }

            if (pos != ePos)
            {
                return pos;
            }
            //Its Variable
            ePos = pos;
            pos = Variable.TryRead(pos, max, codeFlow, evaluator, ct, threadId, list);

            if (evaluator.HasParsingErrors)
            {
                return start;
            }

            if (pos != ePos)
            {
                return pos;
            }
            //Its Value
            ePos = pos;
            pos = Value.TryRead(pos, max, codeFlow, evaluator, ct, threadId, list);

            if (evaluator.HasParsingErrors)
            {
                return start;
            }

            if (pos != ePos)
            {
                return pos;
            }

            ePos = pos;

            // Last resort: a bare type name.
            pos = Typename.TryRead(pos, max, codeFlow, evaluator, ct, threadId, list);

            if (evaluator.HasParsingErrors)
            {
                return start;
            }

            if (pos != ePos)
            {
                return pos;
            }

            // Reached only when no form matched at start.
            throw new Exception("Incorrectly formatted expression!");
        }
    }
}
