/*
 * Prepares a simple line. An optional leading variable declaration (a type followed by a name)
 * becomes an EvDeclatation, and whatever remains is handed to a fresh CSLinePart, which must
 * produce exactly one evaluable. Both steps append to the same per-call list, so a declaration
 * followed by an expression yields the declaration and then the expression. Parse errors go to the
 * shared evaluator and stop further work.
 */
using BrileDex.CodeStructure.SelfParsers;
using BrileDex.Evaluable;
using BrileDex.FlowParsers;
using BrileDex.FlowParsers.FlowParserHelpers;
using RalveTra;
using System;
using System.Collections.Generic;
using System.Threading;

namespace BrileDex.CodeStructure
{
    public class CSSimpleLine : ICodeStructure
    {
        private int _codeStart;
        private int _codeStop;
        private string _codeView;

        /// <summary>
        /// Replaced on each PrepareEval call; CheckDeclarations and CheckExpression both append to
        /// it.
        /// </summary>
        private List<IEvaluable> _evaluables = new List<IEvaluable>();
        public int CodeStart { get => _codeStart; set => _codeStart = value; }
        public int CodeStop { get => _codeStop; set => _codeStop = value; }
        public string CodeView { get => _codeView; set => _codeView = value; }

        public override string ToString()
        {
            return _codeView;
        }

        public List<IEvaluable> PrepareEval(int start, int max, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            _evaluables = new List<IEvaluable>();

            int pos = CheckDeclarations(start, max, codeFlow, evaluator, ct, threadId);

            if (evaluator.HasParsingErrors)
            {
                return _evaluables;
            }

            // A declaration that reached or passed max leaves nothing to read as an expression.
            if (pos >= max)
            {
                return _evaluables;
            }

            pos = CheckExpression(pos, max, codeFlow, evaluator, ct, threadId);

            if (evaluator.HasParsingErrors)
            {
                return _evaluables;
            }

            return _evaluables;
        }

        /// <summary>
        /// Returns start unchanged when the first token is not a type name, so the whole line is
        /// then read as an expression.
        /// </summary>
        private int CheckDeclarations(int start, int max, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (codeFlow.Get(start).CodePartType != CodePartType.TypeName)
            {
                return start;
            }

            // A type token at the last position (start equal to max) leaves no room for a name;
            // the error is reported and max is returned.
            if (max - start < 1)
            {
                evaluator.NotifyParseTimeError("Invalid declaration (missing type or name)!", codeFlow.Get(start).StartingPosition);

                return max;
            }

            int Pos = start;
            ValueTypeDef typedef;
            // TypeReader advances Pos past the type; if Pos does not move, no declaration is
            // produced.
            TypeReader.Read(new CodeBlock(start, max), codeFlow, evaluator, ct, threadId, ref Pos, out typedef);

            if (Pos == start)
            {
                return Pos;
            }

            // The token right after the type is taken as the variable name. Pos is left on it, so
            // a following expression, such as an assignment, starts with the name.
            var vName = codeFlow.Get(Pos).String;
            var declaration = new EvDeclatation();
            declaration.TypeDef = typedef;
            declaration.Name = vName;

            _evaluables.Add(declaration);

            // If a line stop follows the name directly, the declaration stands alone and both
            // tokens are skipped.
            if (codeFlow.Get(Pos + 1).CodePartType == CodePartType.LineStop)
            {
                return Pos + 2;
            }

            return Pos;
        }

        /// <summary>
        /// Returns max both on success and on a wrong evaluable count, meaning the rest of the line
        /// is used up; it returns start only when a parse error was already flagged.
        /// </summary>
        private int CheckExpression(int start, int max, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            var lines = new CSLinePart();
            lines.CodeStart = start;
            lines.CodeStop = max;
            lines.CodeView = codeFlow.GetCodeView(lines.CodeStart, lines.CodeStop);

            var evals = lines.PrepareEval(lines.CodeStart, lines.CodeStop, codeFlow, evaluator, ct, threadId);
            if (evaluator.HasParsingErrors)
            {
                return start;
            }

            if (evals.Count != 1)
            {
                evaluator.NotifyParseTimeError("Invalid expression format (how many expressions are there?)!", codeFlow.Get(lines.CodeStart).StartingPosition);
                return max;
            }

            _evaluables.Add(evals[0]);
            return max;
        }
    }
}
