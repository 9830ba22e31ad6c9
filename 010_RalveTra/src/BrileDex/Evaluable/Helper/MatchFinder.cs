/*
 * Resolves which registered overload a call binds to and reorders the call arguments to match it.
 * FindBestMatch runs IsMatch on every candidate and keeps those allowed by the static and private
 * filter. It then returns the sole survivor, or the one with the fewest ordered parameters, and
 * throws on a tie. IsMatch binds arguments in passes: named arguments first, then required and
 * optional parameters by position, then any leftovers into a trailing params parameter. Types and
 * directions are compared by exact type name, with no conversions. GetOrderedCallParameters turns
 * the bindings into one entry per declared parameter, filling defaults and params arrays.
 */
using RalveTra;
using RalveTra.CCTypes;
using System;
using System.Collections.Generic;

namespace BrileDex.Evaluable.Helper
{
    public static class MatchFinder
    {
        /// <summary>
        /// orderedCallParameters stays null when null is returned; callers should check the return
        /// value, not the out list.
        /// </summary>
        public static RegisteredFunctionDetails FindBestMatch(List<RegisteredFunctionDetails> candidates,
            List<FunctionCallParameter> callParameters, out List<FunctionCallParameterStructure> orderedCallParameters, MembersFilter filter)
        {
            orderedCallParameters = null;
            List<RegisteredFunctionDetails> matches = new List<RegisteredFunctionDetails>();
            List<List<FunctionCallParameterStructure>> structures = new List<List<FunctionCallParameterStructure>>();
            List<FunctionCallParameterStructure> structure;
            int minimalNumParameters;
            int pos;
            bool unique;
            for (int c = 0; c < candidates.Count; c++)
            {
                if (IsMatch(candidates[c], callParameters, out structure))
                {
                    // A candidate is dropped if the filter demands statics and it isn't static, or
                    // demands public members and it is private.
                    if (candidates[c].IsStatic || filter.OnlyStatics == false)
                    {
                        if (candidates[c].IsPrivate == false || filter.OnlyPublic == false)
                        {
                            structures.Add(structure);
                            matches.Add(candidates[c]);
                        }
                    }
                }
            }

            if (matches.Count == 0)
            {
                return null;
            }
            if (matches.Count == 1)
            {
                orderedCallParameters = structures[0];
                return matches[0];
            }

            // The ordered structure has one entry per declared parameter, so this tie-break
            // prefers the overload with the fewest declared parameters.
            minimalNumParameters = structures[0].Count;
            pos = 0;
            unique = true;

            for (int c = 1; c < structures.Count; c++)
            {
                // Example: matches with 3, 2 and 2 parameters give min 2 at index 1, then the
                // second 2 clears unique and the call throws. Matches with 2, 2 and 1 end unique
                // at the 1-parameter overload.
                if (structures[c].Count <= minimalNumParameters)
                {
                    if (structures[c].Count == minimalNumParameters)
                    {
                        unique = false;
                    }
                    else
                    {
                        minimalNumParameters = structures[c].Count;
                        pos = c;
                        unique = true;
                    }
                }
            }

            if (!unique)
            {
                throw new Exception("Ambigous mathc!");
            }
            orderedCallParameters = structures[pos];
            return matches[pos];
        }

        /// <summary>
        /// Returns false at the first binding conflict; on success the out list is built from the
        /// final position arrays.
        /// </summary>
        private static bool IsMatch(RegisteredFunctionDetails candidate, List<FunctionCallParameter> callParameters, out List<FunctionCallParameterStructure> orderedCallParameters)
        {
            orderedCallParameters = null;
            // A parameterless declaration only matches a call with no arguments; the code below
            // may then assume at least one declared parameter.
            if (candidate.DeclParameters.Count == 0)
            {
                if (callParameters.Count == 0)
                {
                    orderedCallParameters = new List<FunctionCallParameterStructure>();
                    return true;
                }
                return false;
            }
            //From here, declParameters contains at least 1 parameter
            bool callEndsWithExpandedParams = false;
            // Two-way binding maps, where -1 means unbound: declared index to call index, and call
            // index to declared index.
            int[] positionOfCandidatesInCall = new int[candidate.DeclParameters.Count];
            int[] positionOfCallInCandidates = new int[callParameters.Count];
            for (int c = 0; c < positionOfCandidatesInCall.Length; c++)
            {
                positionOfCandidatesInCall[c] = -1;
            }
            for (int c = 0; c < positionOfCallInCandidates.Length; c++)
            {
                positionOfCallInCandidates[c] = -1;
            }

            //Assign the one with names and match them
            string pname;
            bool found;
            // A named argument must name an existing parameter with exactly the same type name and
            // direction, or the whole candidate fails.
            for (int c = 0; c < callParameters.Count; c++)
            {
                pname = callParameters[c].Name;
                if (string.IsNullOrEmpty(pname) == false)
                {
                    found = false;
                    for (int c1 = 0; c1 < candidate.DeclParameters.Count; c1++)
                    {
                        if (candidate.DeclParameters[c1].Name == pname)
                        {
                            if (candidate.DeclParameters[c1].TypeName != callParameters[c].TypeName ||
                                candidate.DeclParameters[c1].Direction != callParameters[c].Direction)
                            {
                                return false;
                            }
                            positionOfCandidatesInCall[c1] = c;
                            positionOfCallInCandidates[c] = c1;
                            found = true;
                        }
                    }
                    if (found == false)
                    {
                        return false;
                    }
                }
            }


            // A trailing params parameter is excluded from the positional passes and is only
            // filled by leftovers or left as an empty array.
            int lastRealCandidatePosition = candidate.DeclParameters.Count;
            if (candidate.DeclParameters[candidate.DeclParameters.Count - 1].IsParams)
            {
                lastRealCandidatePosition--;
            }

            //Assign the necessary parameters at the beginning if needed
            for (int c = 0; c < lastRealCandidatePosition; c++)
            {
                // Required parameters not bound by name must take the call argument at the same
                // index.
                if (candidate.DeclParameters[c].IsOptional == false && positionOfCandidatesInCall[c] == -1)//Necessary but not matched by name
                {
                    // Example: declaration (a, b) with a one-argument positional call fails here
                    // when c reaches 1.
                    if (c > callParameters.Count - 1)//Left the number of parameters in the function call, so there is no match
                    {
                        return false;
                    }
                    // If that call slot is already used by a named argument, the candidate fails.
                    // Example: with decl (a int, b int) and call (b: x, y), slot 0 is bound to b,
                    // so a cannot take it.
                    if (positionOfCallInCandidates[c] == -1)//Need to match with the same position in call parameters
                    {//This is case 1 - we have neither parameter passed by name or has value assigned
                        if (candidate.DeclParameters[c].TypeName != callParameters[c].TypeName ||
                            candidate.DeclParameters[c].Direction != callParameters[c].Direction)
                        {
                            return false;
                        }
                        //Correct assignment - both position in the callParameters and assigned parameters
                        positionOfCandidatesInCall[c] = c;
                        positionOfCallInCandidates[c] = c;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            //Assign the rest - optional parameters
            for (int c = 0; c < lastRealCandidatePosition; c++)
            {
                // Optional parameters use the same positional rule, but the pass stops when the
                // call runs out, leaving them unbound so defaults apply.
                if (candidate.DeclParameters[c].IsOptional && positionOfCandidatesInCall[c] == -1)//Optional and not matched by name
                {
                    if (c > callParameters.Count - 1)//Left the number of parameters in the function call, so there is no match
                    {
                        break;
                    }
                    // When the slot is already used by a named argument, the optional parameter is
                    // simply left for its default.
                    if (positionOfCallInCandidates[c] == -1)//Need to match with the same position in call parameters
                    {//This is case 1 - we have neither parameter passed by name or has value assigned
                        if (candidate.DeclParameters[c].TypeName != callParameters[c].TypeName ||
                            candidate.DeclParameters[c].Direction != callParameters[c].Direction)
                        {
                            return false;
                        }
                        //Correct assignment - both position in the callParameters and assigned parameters
                        positionOfCandidatesInCall[c] = c;
                        positionOfCallInCandidates[c] = c;
                    }
                }
            }

            //Check other params
            string expandToArray = null;
            int expandTypeArrayStart = -1;
            int numExpands = 0;

            // Every call argument still unbound is a leftover, and all leftovers must share the
            // type name of the first one.
            for (int c = 0; c < callParameters.Count; c++)
            {
                if (positionOfCallInCandidates[c] == -1)
                {
                    if (string.IsNullOrEmpty(expandToArray))
                    {//Found one, need to store the type, position and direction
                        expandToArray = callParameters[c].TypeName;
                        expandTypeArrayStart = c;
                        numExpands++;
                    }
                    else
                    {
                        if (expandToArray != callParameters[c].TypeName)
                        {//Params are of different type
                            return false;
                        }
                        numExpands++;
                    }
                }
            }

            // Leftovers are only allowed when the declaration ends in params and the first
            // leftover sits exactly at the params index.
            if (!string.IsNullOrEmpty(expandToArray))
            {//Found params that expand to params array
                if (lastRealCandidatePosition == candidate.DeclParameters.Count)
                {//There is no params in function decl
                    return false;
                }
                if (expandTypeArrayStart != lastRealCandidatePosition)
                {//Exapnding belongs elsewhere
                    return false;
                }
                if (callParameters[expandTypeArrayStart].Direction != candidate.DeclParameters[expandTypeArrayStart].Direction)
                {//Direction must match
                    return false;
                }
                // A single leftover of exactly the params parameter's own type is passed through
                // as the array itself; two or more such arguments fail.
                if (callParameters[expandTypeArrayStart].TypeName == candidate.DeclParameters[expandTypeArrayStart].TypeName)
                {
                    if (numExpands == 1)
                    {//The variance matches exactly
                        positionOfCandidatesInCall[expandTypeArrayStart] = expandTypeArrayStart;
                        positionOfCallInCandidates[expandTypeArrayStart] = expandTypeArrayStart;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (callParameters[expandTypeArrayStart].TypeName == candidate.DeclParameters[expandTypeArrayStart].TypeDef.GetArrayType(1).TypeName)
                {
                    // Otherwise a leftover type equal to the name given by GetArrayType(1) on the
                    // params type marks the call for packing into a new array.
                    positionOfCandidatesInCall[expandTypeArrayStart] = expandTypeArrayStart;
                    positionOfCallInCandidates[expandTypeArrayStart] = expandTypeArrayStart;
                    callEndsWithExpandedParams = true;
                }
                else
                {//Doesn't match either the number of the parameters in params array
                    // Neither form fits, so the leftovers cannot go into the params parameter.
                    return false;
                }
            }

            //Got here means it is a match
            orderedCallParameters = GetOrderedCallParameters(candidate, callParameters, positionOfCandidatesInCall, callEndsWithExpandedParams);
            return true;
        }

        /// <summary>
        /// Produces entries in declaration order; Direction and Name come from the declaration, and
        /// Value from the bound argument or a fallback.
        /// </summary>
        private static List<FunctionCallParameterStructure> GetOrderedCallParameters(RegisteredFunctionDetails candidate,
            List<FunctionCallParameter> callParameters,
            int[] positionOfCandidatesInCall, bool callEndsWithExpandedParams)
        {
            List<FunctionCallParameterStructure> res = new List<FunctionCallParameterStructure>();

            FunctionCallParameterStructure fcps;
            // Only when packing, the last declared parameter is handled after the loop, so the
            // loop stops one short.
            int lastRealCandidatePosition = candidate.DeclParameters.Count;
            if (callEndsWithExpandedParams)
            {
                lastRealCandidatePosition--;
            }
            for (int c = 0; c < lastRealCandidatePosition; c++)
            {
                // For bound parameters, PositionOfCandidatesInCall records the source argument
                // index; fallback entries keep -1.
                if (positionOfCandidatesInCall[c] != -1)
                {
                    fcps = new FunctionCallParameterStructure()
                    {
                        Value = callParameters[positionOfCandidatesInCall[c]].Value,
                        Direction = candidate.DeclParameters[c].Direction,
                        Name = candidate.DeclParameters[c].Name,
                        PositionOfCandidatesInCall = positionOfCandidatesInCall[c]
                    };
                    res.Add(fcps);
                }
                else
                {
                    // An unbound params parameter receives a new empty array of its declared type
                    // rather than a default value.
                    if (candidate.DeclParameters[c].IsParams)
                    {
                        var arrVariable = VariableValue.Create(candidate.DeclParameters[c].TypeDef);
                        CCArray cca = (CCArray)arrVariable.GetInnerVariable();
                        List<VariableValue> list = new List<VariableValue>();
                        cca.ValueAsArray = list.ToArray();
                        fcps = new FunctionCallParameterStructure()
                        {
                            Value = arrVariable,
                            Direction = candidate.DeclParameters[c].Direction,
                            Name = candidate.DeclParameters[c].Name,
                            PositionOfCandidatesInCall = positionOfCandidatesInCall[c]
                        };
                        res.Add(fcps);
                    }
                    else
                    {
                        // Only optional parameters can reach here unbound, since the required ones
                        // were all bound or the match failed.
                        fcps = new FunctionCallParameterStructure()
                        {
                            Value = candidate.DeclParameters[c].DefaultValue,
                            Direction = candidate.DeclParameters[c].Direction,
                            Name = candidate.DeclParameters[c].Name,
                            PositionOfCandidatesInCall = positionOfCandidatesInCall[c]
                        };
                        res.Add(fcps);
                    }
                }
            }
            if (callEndsWithExpandedParams)
            {
                var arrVariable = VariableValue.Create(candidate.DeclParameters[lastRealCandidatePosition].TypeDef);
                CCArray cca = (CCArray)arrVariable.GetInnerVariable();
                List<VariableValue> list = new List<VariableValue>();
                // Example: decl (a int, params rest) with call (1, 2, 3) gives a the first
                // argument and rest an array of the second and third.
                for (int c = lastRealCandidatePosition; c < callParameters.Count; c++)
                {
                    list.Add(callParameters[c].Value);
                }
                cca.ValueAsArray = list.ToArray();
                fcps = new FunctionCallParameterStructure()
                {
                    Value = arrVariable,
                    Direction = candidate.DeclParameters[lastRealCandidatePosition].Direction,
                    Name = candidate.DeclParameters[lastRealCandidatePosition].Name,
                    PositionOfCandidatesInCall = positionOfCandidatesInCall[lastRealCandidatePosition]
                };
                res.Add(fcps);
            }
            return res;
        }
    }
}
