/*
 * Recognizes a cast: an opening bracket, a type name and a closing bracket, followed by the term
 * the cast applies to, which is wrapped in an EvCast. Any mismatch before the closing bracket
 * returns start unchanged, so the caller can try other term forms, such as a plain grouping.
 */
using System.Collections.Generic;
using System.Threading;
using Language = RalveTra;

namespace BrileDex.CodeStructure.SelfParsers
{
    class Cast
    {
        // Format: (TypeName)Grouping or Function Call, Expression respectively
        internal static int TryRead(int start, int max, CodeFlow codeFlow, Evaluable.Evaluator evaluator, CancellationToken ct, string threadId, List<Evaluable.IEvaluable> list)
        {
            if (codeFlow.Get(start).CodePartType != Language.CodePartType.GroupStart)
            {
                return start;
            }

            // At least the bracket, the type and one more token are needed; for example, start 3
            // with max 4 is too short to be treated as a cast.
            if (max - start < 2)
            {
                return start;
            }

            if (codeFlow.Get(start + 1).CodePartType != Language.CodePartType.TypeName)
            {
                return start;
            }

            var cast = new Evaluable.EvCast();

            Language.ValueTypeDef typeDef;

            int pos = start + 1;
            // TypeReader moves pos past the full type name, so pos should then be on the closing
            // bracket.
            FlowParsers.FlowParserHelpers.TypeReader.Read(new FlowParsers.CodeBlock(pos, max), codeFlow, evaluator, ct, threadId, ref pos, out typeDef);

            cast.TypeDef = typeDef;

            if (codeFlow.Get(pos).CodePartType != Language.CodePartType.GroupStop)
            {
                return start;
            }

            pos++;//Skip closing bracket ')'

            //Its a cast!

            var eva = new List<Evaluable.IEvaluable>();

            // Reads a single term rather than a full expression, so the cast binds only to the
            // next term: in a cast followed by a + b, only a is cast.
            int pos2 = Expression.CheckExpressionTerm(pos, max, codeFlow, evaluator, ct, threadId, eva);

            if (evaluator.HasParsingErrors)
            {
                return start;
            }

            cast.What = eva[0];

            list.Add(cast);

            // Returns one past the position reported by the term reader.
            return pos2 + 1;
        }
    }
}
