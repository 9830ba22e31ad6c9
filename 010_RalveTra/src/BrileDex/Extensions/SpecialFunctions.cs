/*
 * Implements the built-in script functions, recognised by the prefix of their call signature. They
 * cover array construction, object creation and disposal, raising script exceptions, GUID strings,
 * path and colon helpers, regex matching, debugger hooks, and type-to-script registration.
 * IsSpecialFunction answers whether a signature is one of these, and ExecuteSpecialFunction runs
 * it, passing array calls to ArrayExtension. ExecuteSpecialFunction reads arguments by position
 * from the parameter list. Path-style arguments lose one leading and one trailing ':' through
 * TrimSemicolons before System.IO.Path handles them.
 */
using BrileDex.Evaluable;
using RalveTra;
using RalveTra.CCTypes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace BrileDex.Extensions
{
    public static class SpecialFunctions
    {
        /// <summary>
        /// Each prefix ends in '(' so that names sharing a stem cannot match one another, such as
        /// file_name and file_name_extension, or typeToScript and typeToScriptFile. The list holds
        /// the same 21 prefixes that ExecuteSpecialFunction dispatches on.
        /// </summary>
        public static bool IsSpecialFunction(string signature)
        {
            return signature.StartsWith("array(") ||
                signature.StartsWith("array_alloc(") ||
                signature.StartsWith("new(") ||
                signature.StartsWith("dispose(") ||
                signature.StartsWith("throw(") ||
                signature.StartsWith("guid(") ||
                signature.StartsWith("parent_folder(") ||
                signature.StartsWith("combine_path(") ||
                signature.StartsWith("alvavio(") ||
                signature.StartsWith("file_name(") ||
                signature.StartsWith("file_name_extension(") ||
                signature.StartsWith("file_name_without_extension(") ||
                signature.StartsWith("trim_semicolon(") ||
                signature.StartsWith("add_semicolon(") ||
                signature.StartsWith("get_match(") ||
                signature.StartsWith("debugger_break(") ||
                signature.StartsWith("debugger_writeLine(") ||
                signature.StartsWith("typeToScript(") ||
                signature.StartsWith("typeToScriptFile(") ||
                signature.StartsWith("defineType(") ||
                signature.StartsWith("undefineTypes(")
                ;
        }

        /// <summary>
        /// Required arguments are read by position without checking the count, so a missing one
        /// surfaces as an ArgumentOutOfRangeException from the list. Branches for functions with no
        /// result return null.
        /// </summary>
        public static VariableValue ExecuteSpecialFunction(string signature, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (signature.StartsWith("array(") || signature.StartsWith("array_alloc("))
            {
                return ArrayExtension.Process(signature, parameters, evaluator, ct, threadId);
            }
            else if (signature.StartsWith("new("))
            {
                // Argument 0 names the type to create. The same list, with the type name still in
                // it, is then passed to the new value's _initialise.
                var ret = new VariableValue(ValueTypeDef.ParseTypeName(parameters[0].Value.CastToString(),evaluator, ct, threadId));
                // For the type named "Instance", a private argument named "VariableValue" holding
                // the new value is appended for the _initialise call. It is removed afterwards, so
                // the caller's list returns to its earlier contents.
                if (parameters[0].Value.CastToString() == "Instance")
                {
                    var temporaryinsert = new FunctionCallParameter();
                    temporaryinsert.Name = "VariableValue";
                    temporaryinsert.Value = ret;
                    temporaryinsert.Attributes = new List<string>() { "private" };
                    temporaryinsert.Analyse();
                    parameters.Add(temporaryinsert);
                    ret.Process("_initialise", parameters, evaluator, ct, threadId);
                    parameters.Remove(temporaryinsert);
                }
                else 
                {
                    ret.Process("_initialise", parameters, evaluator, ct, threadId);
                }
                return ret;
            }
            else if (signature.StartsWith("dispose("))
            {
                // Only instance values can be disposed. The instance is removed from the execution
                // space by its InstanceSignature.
                CCInstance ret = parameters[0].Value.GetInnerVariable() as CCInstance;

                if (ret == null) throw new Exception("Specified parameter is null or not an Instance type!");

                evaluator.ExecutionSpace.DeleteInsance(ret.InstanceSignature, ct, threadId);
                return null;
            }
            else if (signature.StartsWith("throw("))
            {
                // The direct cast throws InvalidCastException when argument 0 is not an exception
                // value. Otherwise the script exception's message, read through _get_Message,
                // becomes the message of a host exception.
                throw new Exception(((CCException)parameters[0].Value.GetInnerVariable())
                    .Process("_get_Message", new List<FunctionCallParameter>(), evaluator, ct, threadId).CastToString());
            }
            else if (signature.StartsWith("guid("))
            {
                // A GUID's 16 bytes encode to 24 Base64 characters ending in "==", and those two
                // are dropped. Replacing '/' and '+' with '_' and '-' leaves a 22-character string
                // containing neither.
                string retAsStr = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
                return VariableValue.FromString(retAsStr.Substring(0, retAsStr.Length - 2).Replace('/', '_').Replace('+', '-'));
            }
            else if (signature.StartsWith("parent_folder("))
            {
                CCString ret = parameters[0].Value.GetInnerVariable() as CCString;

                if (ret == null) throw new Exception("Specified parameter is null or not a string!");

                return VariableValue.FromString(GetParentDirectory(TrimSemicolons(ret.StringValue)));
            }
            else if (signature.StartsWith("combine_path("))
            {
                VariableValue firstDir = parameters[0].Value;
                VariableValue secondDir = parameters[1].Value;
                // The optional third argument is the marker string to wrap the combined path in.
                // Without it the result is returned unwrapped.
                VariableValue semish = null;
                if(parameters.Count > 2)
                {
                    semish = parameters[2].Value;
                }

                CCString firstAsString = firstDir.GetInnerVariable() as CCString;
                if (firstAsString == null) throw new Exception("First parameter is null or not a string!");
                CCString secondAsString = secondDir.GetInnerVariable() as CCString;
                if (secondAsString == null) throw new Exception("Second parameter is null or not a string!");

                // Example: ":dir:" and "file.txt" with marker ":" are trimmed to "dir" and
                // "file.txt". They are joined with the platform's directory separator and returned
                // wrapped in ':' on both ends.
                string result = Path.Combine(TrimSemicolons(firstAsString.StringValue), TrimSemicolons(secondAsString.StringValue));

                if(semish != null)
                    result = AddSemicolons(result, semish.CastToString());

                return VariableValue.FromString(result);
            }
            else if (signature.StartsWith("alvavio("))
            {
                CCString ret = parameters[0].Value.GetInnerVariable() as CCString;

                if (ret == null) throw new Exception("Specified parameter is null or not a string!");

                string retAsString = TrimSemicolons(ret.StringValue);
                // The last ".alvavio" occurrence decides where to cut. "a/b.alvavio/c.txt" gives
                // "a/b.alvavio", and a path without it gives an empty string.
                int endpos = retAsString.LastIndexOf(".alvavio");

                return VariableValue.FromString(endpos < 0 ? "" : retAsString.Substring(0, endpos + ".alvavio".Length));
            }
            else if (signature.StartsWith("file_name("))
            {
                CCString ret = parameters[0].Value.GetInnerVariable() as CCString;

                if (ret == null) throw new Exception("Specified parameter is null or not a string!");

                return VariableValue.FromString(Path.GetFileName(TrimSemicolons(ret.StringValue)));
            }
            else if (signature.StartsWith("file_name_extension("))
            {
                CCString ret = parameters[0].Value.GetInnerVariable() as CCString;

                if (ret == null) throw new Exception("Specified parameter is null or not a string!");

                // Path.GetExtension keeps the leading dot, so "x.txt" gives ".txt". It gives an
                // empty string when there is no extension.
                return VariableValue.FromString(Path.GetExtension(TrimSemicolons(ret.StringValue)));
            }
            else if (signature.StartsWith("file_name_without_extension("))
            {
                CCString ret = parameters[0].Value.GetInnerVariable() as CCString;

                if (ret == null) throw new Exception("Specified parameter is null or not a string!");

                return VariableValue.FromString(Path.GetFileNameWithoutExtension(TrimSemicolons(ret.StringValue)));
            }
            else if (signature.StartsWith("trim_semicolon("))
            {
                CCString ret = parameters[0].Value.GetInnerVariable() as CCString;

                if (ret == null) throw new Exception("Specified parameter is null or not a string!");

                return VariableValue.FromString(TrimSemicolons(ret.StringValue));
            }
            else if (signature.StartsWith("add_semicolon("))
            {
                CCString ret = parameters[0].Value.GetInnerVariable() as CCString;

                if (ret == null) throw new Exception("Specified parameter is null or not a string!");

                // Trimming first means ":a" becomes ":a:" instead of gaining a second leading
                // colon.
                return VariableValue.FromString(AddSemicolons(TrimSemicolons(ret.StringValue)));
            }
            else if (signature.StartsWith("get_match("))
            {
                VariableValue wholeStr = parameters[0].Value;
                
                // Argument 1 is the pattern, compiled again on every call; an invalid pattern
                // throws from the Regex constructor. Only the first match is returned, and when
                // nothing matches the result is an empty string.
                Regex regex = new Regex(parameters[1].Value.CastToString());
                var regexMatch = regex.Match(wholeStr.CastToString());
                return VariableValue.FromString(regexMatch.Value);
            }
            else if (signature.StartsWith("debugger_break("))
            {
                // Pauses in an attached debugger; nothing is returned to the script.
                Debugger.Break();
                return null;
            }
            else if (signature.StartsWith("debugger_writeLine("))
            {
                return null;
            }
            else if (signature.StartsWith("typeToScript("))
            {
                var typeName = parameters[0].Value.CastToString();
                var script = evaluator.ExecutionSpace.GetScriptForTypeName(typeName);
                // The script type's name is parsed here and the result is not kept. The value on
                // the next line is created from the type-name string itself.
                ValueTypeDef.ParseTypeName(Deffinitions.FUNDAMENTAL_TYPES.TYPE_SCRIPT, evaluator, ct, threadId);
                var sctypename_vv = new VariableValue(Deffinitions.FUNDAMENTAL_TYPES.TYPE_SCRIPT);

                // The list for the script object's _initialise ends up as a "typeName" argument
                // holding the script type's name, then an unnamed string argument holding the
                // script text, then the caller's arguments after the first. Putting the type name
                // first matches the list new(...) passes on, where argument 0 is the type name.
                var parameters2 = new List<FunctionCallParameter>()
                {
                    new FunctionCallParameter()
                    {
                        Direction = EParameterDirection.In,
                        IsReferenceType = false,
                        TypeName = Deffinitions.FUNDAMENTAL_TYPES.TYPE_STRING,
                        Value = VariableValue.FromString(script)
                    }
                };
                for(int i = 1; i < parameters.Count; i++)
                {
                    // Clones go into the new list, not the caller's own parameter objects.
                    var cln = parameters[i].Clone();
                    parameters2.Add(cln);
                }
                var sctypename_param = new FunctionCallParameter()
                {
                    Direction = EParameterDirection.In,
                    Name = "typeName",
                    TypeName = Deffinitions.FUNDAMENTAL_TYPES.TYPE_STRING,
                    Value = VariableValue.FromString(Deffinitions.FUNDAMENTAL_TYPES.TYPE_SCRIPT)
                };
                // IsReferenceType is taken from the string value's type definition, whereas the
                // script-text argument sets it to false.
                sctypename_param.IsReferenceType = sctypename_param.Value.TypeDef.IsReference;
                // Inserting at index 0 puts the type name ahead of the script text.
                parameters2.Insert(0, sctypename_param);
                sctypename_vv.Process("_initialise", parameters2, evaluator, ct, threadId);
                return sctypename_vv;

            }
            else if (signature.StartsWith("typeToScriptFile("))
            {
                var typeName = parameters[0].Value.CastToString();
                // Returns the same string that typeToScript passes as the script text, without
                // creating a script object.
                return VariableValue.FromString(evaluator.ExecutionSpace.GetScriptForTypeName(typeName));
            }
            else if (signature.StartsWith("defineType("))
            {
                var typeName = parameters[0].Value.CastToString();
                var scriptPath = parameters[1].Value.CastToString();
                var namespc = parameters[2].Value.CastToString();
                // Arguments are the type name, the script path and a namespace, in that order.
                // undefineTypes takes the same namespace string.
                evaluator.ExecutionSpace.DefineTypeName(typeName, scriptPath, namespc);
                return null;
            }
            else if (signature.StartsWith("undefineTypes("))
            {
                var namespc = parameters[0].Value.CastToString();
                evaluator.ExecutionSpace.UndefineTypes(namespc);
                return null;
            }


            // Reached only for signatures that IsSpecialFunction rejects, since every prefix it
            // accepts has a branch above.
            throw new Exception("Unknown expression in call for: " + signature);
        }


        private static string GetParentDirectory(string child)
        {
            // Example: "a/b/c.txt" is normalised to "a\b\c.txt" and cut at the last backslash,
            // giving "a\b". The result always uses backslashes.
            if (string.IsNullOrEmpty(child)) return string.Empty;
            var normalizedChild = child.Replace('/', '\\');
            var idxl = normalizedChild.IndexOf('\\');
            // A path with no separator, or whose first separator is at index 0 such as "/x", gives
            // an empty string.
            if (idxl <= 0) return string.Empty;

            return normalizedChild.Substring(0, normalizedChild.LastIndexOf('\\'));
        }

        /// <summary>
        /// The character removed is ':', at most once from each end: ":a:" becomes "a" and "::a"
        /// becomes ":a".
        /// </summary>
        public static string TrimSemicolons(this string wSemicolon)
        {
            string ret = wSemicolon;
            if (ret.StartsWith(":"))
                ret = ret.Substring(1);
            if (ret.EndsWith(":"))
                ret = ret.Substring(0, ret.Length - 1);
            return ret;
        }
        /// <summary>
        /// The marker is added only where it is missing, so a second call changes nothing. An empty
        /// input becomes ":" after the first step, which already ends with ":", so the result is a
        /// single ":".
        /// </summary>
        public static string AddSemicolons(string woSemicolon, string semicolon = ":")
        {
            string ret = woSemicolon;
            if (!ret.StartsWith(semicolon))
                ret = semicolon + ret;
            if (!ret.EndsWith(semicolon))
                ret = ret + semicolon;
            return ret;
        }
    }
}
