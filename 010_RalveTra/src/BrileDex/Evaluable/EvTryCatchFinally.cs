/*
 * Runs a script try-catch-finally on top of a .NET try/catch/finally. The Try lines run in order,
 * and a .NET exception thrown by any of them switches to the catch part. That part can build an
 * exception object of the declared type carrying the message, then runs the Catch lines and
 * undeclares the variable. Runtime errors reported through HasRuntimeErrors do not enter the catch
 * part; they only stop the current block. The Finally lines run in every case and keep a return
 * that was pending from Try or Catch, while CallsStack log entries track each phase.
 */
using BrileDex.Diagnostics;
using RalveTra;
using System;
using System.Collections.Generic;
using System.Threading;
using Language = RalveTra;

namespace BrileDex.Evaluable
{
    public class EvTryCatchFinally : IEvaluable
    {
        /// <summary>
        /// Lines to evaluate.
        /// </summary>
        public List<IEvaluable> Try { get; set; }

        /// <summary>
        /// Definition for the exception that is thrown.
        /// </summary>
        public EvDeclatation CatchDeclaration { get; set; }

        /// <summary>
        /// Lines to evaluate if an error is thrown.
        /// </summary>
        public List<IEvaluable> Catch { get; set; }

        /// <summary>
        /// Lines that are always evaluated, whether an error was thrown or not.
        /// </summary>
        public List<IEvaluable> Finally { get; set; }

        public string DebugInfo { get { return string.Format("TryCatchFinally Try: {0} call(s) Catch: {1} call(s) Finally: {2} call(s)", Try.Count, Catch.Count, Finally.Count); } }

        public void AutoBind()
        {
        }

        public VariableValue Evaluate(Evaluator evaluator, CancellationToken ct, string threadId)
        {

            if (ct.IsCancellationRequested)
                return null;

            // cathcedError records whether the try entry ret has already been closed with
            // LogCatchedError. This ensures that entry is closed once: by the catch part, or else
            // by the finally part.
            bool cathcedError = false;
            var ret = CallsStack.Instance.Log("EV Evaluate try-catch-finally TRY: " + DebugInfo, ct, threadId);
            // ls is the log entry of the phase currently running; it starts as the try entry and
            // is replaced when the catch or finally phase starts.
            var ls = ret;
            try
            {
                foreach (var item in Try)
                {
                    if (evaluator.HasRuntimeErrors)
                        break;

                    var onlyStatics = evaluator.OnlyStatics;
                    item.Evaluate(evaluator, ct, threadId);
                    // Break, continue and return are all cleared on cancellation, so none of them
                    // escapes a canceled block.
                    if (ct.IsCancellationRequested)//...return; finally block executes nevertheless
                    {
                        evaluator.SetBreak(false);
                        evaluator.SetContinue(false);
                        evaluator.ClearReturn();
                        CallsStack.Instance.LogCompleted(ls, ct, threadId);
                        return null;
                    }
                    evaluator.OnlyStatics = onlyStatics;


                    if (evaluator.HasRuntimeErrors)
                        break;

                    // Break and continue are cleared so they do not escape the try block, while a
                    // return stays set and is carried past the finally part. Example: inside a
                    // while loop, a return in the try ends the loop, but a break there only stops
                    // the remaining try lines and the loop goes on.
                    if (evaluator.IsReturnSet() || evaluator.IsContinueSet() || evaluator.IsBreakSet())
                    {
                        evaluator.SetBreak(false);
                        evaluator.SetContinue(false);
                        break;
                    }

                }
            }
            catch (Exception ex)
            {
                cathcedError = true;
                // The try entry is closed with the exception type name and message, and a new
                // entry is opened for the catch phase.
                CallsStack.Instance.LogCatchedError(ret, "; CATCH: " + ex.GetType().Name + ": " + ex.Message, ct, threadId);
                ls = CallsStack.Instance.Log("EV Evaluate try-catch-finally CATCH: " + DebugInfo, ct, threadId);

                // The catch variable is declared first. Then an object of its declared type is
                // created, set up through its _initialise method, given the .NET message through
                // _set_Message and stored under the declared name.
                if (CatchDeclaration != null)
                {

                    var onlyStatics = evaluator.OnlyStatics;
                    CatchDeclaration.Evaluate(evaluator, ct, threadId);
                    if (ct.IsCancellationRequested)//...return; finally block executes nevertheless
                    {
                        evaluator.SetBreak(false);
                        evaluator.SetContinue(false);
                        evaluator.ClearReturn();
                        CallsStack.Instance.LogCompleted(ls, ct, threadId);
                        return null;
                    }
                    evaluator.OnlyStatics = onlyStatics;

                    var exceptionObject = new VariableValue(CatchDeclaration.TypeDef);
                    exceptionObject.Process("_initialise", new List<FunctionCallParameter>(), evaluator, ct, threadId);
                    var msg = new VariableValue(new Language.CCTypes.CCString(new ValueTypeDef(EEngineDataType.@string.ToString())) { StringValue = ex.Message });
                    var msgPar = new FunctionCallParameter { Value = msg };
                    var par = new List<FunctionCallParameter> { msgPar };
                    exceptionObject.Process("_set_Message", par, evaluator, ct, threadId);
                    evaluator.SetVariable(CatchDeclaration.Name, exceptionObject, ct, threadId);

                }

                // Catch lines follow the same stop and flag rules as the try lines. An exception
                // thrown by a Catch line is not handled here and leaves Evaluate after the finally
                // part has run.
                foreach (var item in Catch)
                {
                    if (evaluator.HasRuntimeErrors)
                        break;

                    var onlyStatics = evaluator.OnlyStatics;
                    item.Evaluate(evaluator, ct, threadId);
                    if (ct.IsCancellationRequested)//...return; finally block executes nevertheless
                    {
                        evaluator.SetBreak(false);
                        evaluator.SetContinue(false);
                        evaluator.ClearReturn();
                        CallsStack.Instance.LogCompleted(ls, ct, threadId);
                        return null;
                    }
                    evaluator.OnlyStatics = onlyStatics;

                    if (evaluator.HasRuntimeErrors)
                        break;

                    if (evaluator.IsReturnSet() || evaluator.IsContinueSet() || evaluator.IsBreakSet())
                    {
                        evaluator.SetBreak(false);
                        evaluator.SetContinue(false);
                        break;
                    }
                }

                // The catch variable is removed after the Catch lines so it is not visible after
                // the statement.
                if (CatchDeclaration != null)//remove visible declaration!
                    evaluator._localVariablesManager.UndeclareFunctionVariable(CatchDeclaration.Name, ct, threadId);

                CallsStack.Instance.LogCompleted(ls, ct, threadId);
            }
            finally
            {
                // If no exception occurred, the try entry is closed here instead.
                if (cathcedError == false)
                {
                    cathcedError = true;
                    CallsStack.Instance.LogCatchedError(ret, "; FINALLY", ct, threadId);
                }
                if (Finally.Count > 0)
                {
                    ls = CallsStack.Instance.Log("EV Evaluate try-catch-finally FINALLY: " + DebugInfo, ct, threadId);
                    // A return pending from Try or Catch is saved and cleared so the Finally lines
                    // can run. Any return, break or continue raised inside Finally is cleared and
                    // only stops the Finally lines, and then the saved return is restored.
                    // Example: try { return 1; } finally { return 2; } leaves 1 as the return
                    // value.
                    bool returnPending = evaluator.IsReturnSet();
                    var pendingReturn = evaluator.GetReturnValue();
                    evaluator.ClearReturn();
                    foreach (var item in Finally)
                    {
                        if (evaluator.HasRuntimeErrors)
                            break;

                        var onlyStatics = evaluator.OnlyStatics;
                        item.Evaluate(evaluator, ct, threadId);//finally block executes nevertheless
                        evaluator.OnlyStatics = onlyStatics;

                        if (evaluator.HasRuntimeErrors)
                            break;

                        if (evaluator.IsReturnSet() || evaluator.IsContinueSet() || evaluator.IsBreakSet())
                        {
                            evaluator.SetBreak(false);
                            evaluator.SetContinue(false);
                            evaluator.ClearReturn();
                            break;
                        }
                    }
                    if (returnPending)
                        evaluator.SetReturn(pendingReturn);
                    CallsStack.Instance.LogCompleted(ls, ct, threadId);
                }
            }

            if (cathcedError == false)
            {
                cathcedError = true;
                CallsStack.Instance.LogCatchedError(ret, "; END OF TRY-CATCH-FINALLY", ct, threadId);
            }

            // A cancellation that arrives while the Finally lines run still yields null.
            if (ct.IsCancellationRequested)
                return null;
            
            return VariableValue.Void;
        }
    }
}
