/*
 * Runs a C-style counting loop for the interpreter: Evaluate calls DoEvaluate and then undeclares
 * the loop variable, so the variable is not visible after the loop even when DoEvaluate stopped
 * early. DoEvaluate runs the optional declaration and the assignment once. It then tests
 * Condition, runs the Statement lines, runs Increment and tests Condition again, for as long as
 * the condition casts to true. The evaluator's OnlyStatics setting is saved before each nested
 * evaluation and restored after it, so a child cannot leak its change. Cancellation yields null,
 * while runtime errors, break, return and a false condition yield VariableValue.Void.
 */
using BrileDex.Diagnostics;
using RalveTra;
using System;
using System.Collections.Generic;
using System.Threading;

namespace BrileDex.Evaluable
{
    public class EvFor : IEvaluable
    {
        public IEvaluable Condition { get; set; }

        public EvDeclatation InitDeclare { get; set; }

        public IEvaluable InitAssign { get; set; }

        public IEvaluable Increment { get; set; }

        public List<IEvaluable> Statement { get; set; }

        public string DebugInfo { get { return string.Format("FOR Condition: {0} Loop: {1} call(s) ", Condition.DebugInfo, Statement.Count); } }

        public void AutoBind()
        {
        }

        public VariableValue Evaluate(Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (ct.IsCancellationRequested)
                return null;
            VariableValue ret = DoEvaluate(evaluator, ct, threadId);
            // This runs after DoEvaluate on every path where it returns normally, including
            // cancellation, break and runtime errors, so the declared name never outlives the
            // loop.
            if (InitDeclare != null)//remove visible declaration!
                evaluator._localVariablesManager.UndeclareFunctionVariable(InitDeclare.Name, ct, threadId);

            return ret;

        }

        /// <summary>
        /// Example: for i = 0; i &lt; 2; i++ evaluates Condition three times (true, true, false),
        /// runs the body twice and runs Increment twice.
        /// </summary>
        public VariableValue DoEvaluate(Evaluator evaluator, CancellationToken ct, string threadId)
        {
            bool flag;
            bool flagReturn = false;
            bool flagBreak = false;
            var onlyStatics = evaluator.OnlyStatics;
            //die init sachen machen
            InitDeclare?.Evaluate(evaluator, ct, threadId);
            InitAssign.Evaluate(evaluator, ct, threadId);
            if (ct.IsCancellationRequested)
                return null;
            evaluator.OnlyStatics = onlyStatics;
            
            //condition zum ersten mal abfragen
            onlyStatics = evaluator.OnlyStatics;
            var value = Condition.Evaluate(evaluator, ct, threadId);
            if (ct.IsCancellationRequested)
                return null;
            evaluator.OnlyStatics = onlyStatics;
            if (evaluator.HasRuntimeErrors)
                return VariableValue.Void;
            flag = value.CastToBool();



            //evaluate loops
            while (flag)
            {
                foreach (var line in Statement)
                {
                    if (evaluator.HasRuntimeErrors)
                        return VariableValue.Void;

                    var lineStatics = evaluator.OnlyStatics;
                    line.Evaluate(evaluator, ct, threadId);
                    if (ct.IsCancellationRequested)
                        return null;
                    evaluator.OnlyStatics = lineStatics;


                    if (evaluator.HasRuntimeErrors)
                        return VariableValue.Void;

                    if (evaluator.IsReturnSet())
                    {
                        // The return flag is left set, so the enclosing function body and any
                        // outer loops see it and stop too.
                        flagReturn = true;
                        break;
                    }
                    if (evaluator.IsContinueSet())
                    {
                        // Continue is cleared and only ends the current pass; Increment and the
                        // condition check still run, as in C.
                        evaluator.SetContinue(false);
                        break;
                    }
                    if (evaluator.IsBreakSet())
                    {
                        // Break is cleared here so enclosing loops do not also stop; this loop
                        // then exits with Void.
                        flagBreak = true;
                        evaluator.SetBreak(false);
                        break;
                    }
                }

                if (flagReturn)
                    return VariableValue.Void;
                if (flagBreak)
                    return VariableValue.Void;
                //increment nach statement block
                var incrementStatics = evaluator.OnlyStatics;
                Increment.Evaluate(evaluator, ct, threadId);
                if (ct.IsCancellationRequested)
                    return null;
                evaluator.OnlyStatics = incrementStatics;

                //condition ist jetzt evtl. falsch: erneut prüfen 
                var conditionStatics = evaluator.OnlyStatics;
                value = Condition.Evaluate(evaluator, ct, threadId);
                if (ct.IsCancellationRequested)
                    return null;
                evaluator.OnlyStatics = conditionStatics;
                if (evaluator.HasRuntimeErrors)
                    return VariableValue.Void;
                flag = value.CastToBool();
            }

            
            return VariableValue.Void;
        }
    }
}
