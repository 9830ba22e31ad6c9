/*
 * Gives scripts three ways, under the solver name modules.char, to obtain characters as string
 * values. get looks up a fixed set of names such as Tab or Euro, fromUnicode turns a hexadecimal
 * code after a two-character prefix into one character, and fromHTML decodes HTML entities. Each
 * handler reads its single argument with CastToString and wraps the result in a new string
 * VariableValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Net;

using BrileDex;
using RalveTra;

#pragma warning disable S101 // Types should be named in PascalCase
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
#pragma warning disable IDE1006 // Name convention, for $ modules disable the warning

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons {
    /// <summary>
    /// Stateless: each handler works only from its own argument.
    /// </summary>
    internal static class Chars {
        private const string SOLVER_NAME = "modules.char";

        #region register

        /// <summary>
        /// Register all the modules in the BrileDex engine
        /// </summary>
        public static void RegisterModules() {
            var parameters = new List<DocumentedParameter>() {
                new DocumentedParameter(){ElementName = "codeName", ElementType = "string", ElementDocumentation = ""}
            };
            // Registers get with one string parameter naming the wanted character.
            BrileDexManager.Solver.Instance.RegisterSolver(SOLVER_NAME, new Documented() { ElementName = "get", ElementDocumentation = "" }, parameters.ToArray(), Hnd_get);
            parameters = new List<DocumentedParameter>() {
                new DocumentedParameter(){ElementName = "uniceodeCode", ElementType = "string", ElementDocumentation = ""}
            };
            BrileDexManager.Solver.Instance.RegisterSolver(SOLVER_NAME, new Documented() { ElementName = "fromUnicode", ElementDocumentation = "" }, parameters.ToArray(), Hnd_fromUnicode);
            parameters = new List<DocumentedParameter>() {
                new DocumentedParameter(){ElementName = "htmlCode", ElementType = "string", ElementDocumentation = ""}
            };
            BrileDexManager.Solver.Instance.RegisterSolver(SOLVER_NAME, new Documented() { ElementName = "fromHTML", ElementDocumentation = "" }, parameters.ToArray(), Hnd_fromHTML);
        }

        #endregion

        #region methods

        /// <summary>
        /// Handles the call of the method "get"
        /// </summary>
        public static VariableValue Hnd_get(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId) {
            // The switch compares names exactly and case-sensitively, so "tab" does not match
            // "Tab".
            string _value = parameters[0].CastToString();
            string _result;
            switch (_value) {
                case "CrLf":
                    _result = "\r\n";
                    break;
                case "Cr":
                    _result = "\r";
                    break;
                case "Lf":
                    _result = "\n";
                    break;
                case "Tab":
                    _result = "\t";
                    break;
                // The key is spelled DobleQuote, and scripts must use that exact spelling to get a
                // double quote character.
                case "DobleQuote":
                    _result = "\"";
                    break;
                case "Degree":
                    _result = "°";
                    break;
                case "Euro":
                    _result = "€";
                    break;
                case "Pound":
                    _result = "₤";
                    break;
                case "PlusMinus":
                    _result = "±";
                    break;
                default:
                    // Any other name, including an empty string, throws instead of returning an
                    // empty value.
                    throw new GuiCommons.Exceptions.UnexpectedConditionException($"Unknown character code: \"{_value}\"");
            }
            // For example, get("CrLf") returns a two-character string: carriage return, then line
            // feed.
            var value = new VariableValue(new ValueTypeDef("string"));
            value.SetValue(_result);
            return value;
        }

        /// <summary>
        /// Handles the call of the method "fromUnicode"
        /// </summary>
        public static VariableValue Hnd_fromUnicode(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId) {
            string _value = parameters[0].CastToString();
            // Substring(2) drops the first two characters and parses the rest as hexadecimal. For
            // example, "U+00E9" becomes 0xE9, which is 233, giving é. Input shorter than two
            // characters makes Substring throw; exactly two characters, or non-hex digits, make
            // Int32.Parse throw.
            var _result = new string((char)Int32.Parse(_value.Substring(2), System.Globalization.NumberStyles.HexNumber), 1);
            var value = new VariableValue(new ValueTypeDef("string"));
            value.SetValue(_result);
            return value;
        }

        /// <summary>
        /// Handles the call of the method "fromHTML"
        /// </summary>
        public static VariableValue Hnd_fromHTML(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId) {
            string _value = parameters[0].CastToString();
            // WebUtility.HtmlDecode replaces entities such as &amp; or &#233; with their
            // characters. Text containing no entities comes back unchanged.
            var _result = WebUtility.HtmlDecode(_value);
            var value = new VariableValue(new ValueTypeDef("string"));
            value.SetValue(_result);
            return value;
        }

        #endregion
    }
}
