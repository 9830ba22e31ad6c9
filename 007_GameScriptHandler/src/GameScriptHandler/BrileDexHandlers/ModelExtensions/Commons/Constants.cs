/*
 * Answers the script method get under modules.gui.constants with one layout value chosen by name.
 * Most names read settings from SysConfig.Gui (margins, border, padding, button size, control
 * spacing, scrollbar width) and return them as int. DRAWING_SCALE, DRAWING_WIDTH and
 * DRAWING_HEIGHT return fixed values instead. An unknown name throws UnexpectedConditionException.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using BrileDex;
using RalveTra;

#pragma warning disable S101 // Types should be named in PascalCase
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
#pragma warning disable IDE1006 // Name convention, for $ modules disable the warning

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons {
    internal static class Constants {
        private const string SOLVER_NAME = "modules.gui.constants";

        #region register

        /// <summary>
        /// Register all the modules in the BrileDex engine
        /// </summary>
        public static void RegisterModules() {
            var parameters = new List<DocumentedParameter>() {
                new DocumentedParameter(){ElementName = "property", ElementType = "string", ElementDocumentation = ""}
            };
            BrileDexManager.Solver.Instance.RegisterSolver(SOLVER_NAME, new Documented() { ElementName = "get", ElementDocumentation = "" }, parameters.ToArray(), Hnd_get);
        }

        #endregion

        #region methods

        /// <summary>
        /// Handles the call of the method "get"
        /// </summary>
        public static VariableValue Hnd_get(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId) {
            // The switch compares the property name exactly and case-sensitively.
            var property = parameters[0].CastToString();
            int _intResult;
            float _floatResult;
            VariableValue value;
            // Each case builds its own VariableValue with the matching type: int for most names
            // and float for DRAWING_SCALE. Scripts therefore receive typed values, not strings.
            switch (property) {
                case "DEFAULT_MARGINS":
                    // SysConfig is read at call time rather than cached in this class.
                    _intResult = SysConfig.Gui.Common.Margins;
                    value = new VariableValue(new ValueTypeDef("int"));
                    value.SetValue(_intResult);
                    break;
                // DEFAULT_BORDER and BUTTONS_BORDER share one case, and both return
                // SysConfig.Gui.Common.Border.
                case "DEFAULT_BORDER":
                case "BUTTONS_BORDER":
                    _intResult = SysConfig.Gui.Common.Border;
                    value = new VariableValue(new ValueTypeDef("int"));
                    value.SetValue(_intResult);
                    break;
                case "DEFAULT_PADDING":
                    _intResult = SysConfig.Gui.Common.Padding;
                    value = new VariableValue(new ValueTypeDef("int"));
                    value.SetValue(_intResult);
                    break;
                case "DRAWING_SCALE":
                    // Fixed at 1 with no configuration lookup, and returned as float rather than
                    // int.
                    _floatResult = 1F;
                    value = new VariableValue(new ValueTypeDef("float"));
                    value.SetValue(_floatResult);
                    break;
                case "BUTTONS_STANDARD_HEIGHT":
                    _intResult = SysConfig.Gui.Button.StandardButtonHeight;
                    value = new VariableValue(new ValueTypeDef("int"));
                    value.SetValue(_intResult);
                    break;
                case "BUTTONS_STANDARD_WIDTH":
                    _intResult = SysConfig.Gui.Button.StandardButtonWidth;
                    value = new VariableValue(new ValueTypeDef("int"));
                    value.SetValue(_intResult);
                    break;
                case "CONTROL_SPACING":
                    _intResult = SysConfig.Gui.Common.ControlSpacing;
                    value = new VariableValue(new ValueTypeDef("int"));
                    value.SetValue(_intResult);
                    break;
                case "VSCROLLBAR_WIDTH":
                    _intResult = SysConfig.Gui.Scrollbar.ScrollbarWidth;
                    value = new VariableValue(new ValueTypeDef("int"));
                    value.SetValue(_intResult);
                    break;
                case "DRAWING_WIDTH":
                    // Together with DRAWING_HEIGHT, gives a fixed 1920 by 1080 drawing size that
                    // does not depend on SysConfig.
                    _intResult = 1920;
                    value = new VariableValue(new ValueTypeDef("int"));
                    value.SetValue(_intResult);
                    break;
                case "DRAWING_HEIGHT":
                    _intResult = 1080;
                    value = new VariableValue(new ValueTypeDef("int"));
                    value.SetValue(_intResult);
                    break;
                default:
                    // Unknown names throw rather than return a default, so a mistyped name fails
                    // at the call.
                    throw new GuiCommons.Exceptions.UnexpectedConditionException($"Unknown property: \"{property}\"");
            }
            // Every case that does not throw assigns value, so it is always set when control
            // reaches this return.
            return value;
        }

        #endregion
    }
}
