/*
 * Stores the variables visible while code runs, in three name-keyed scopes: function-level,
 * module-level and static. Declarations create a default-initialised value of the declared type
 * and register it with its attributes. The TrySet methods each check a single scope and return
 * false when the name is absent there, so a caller can try the scopes one by one. TryGetVariable
 * searches function, then module, then static scope, and applies Filter only to the module and
 * static scopes. Function variables are added and removed in pairs through
 * Declare/UndeclareFunctionVariable.
 */
using BrileDex.Diagnostics;
using RalveTra;
using RalveTra.CCTypes;
using System;
using System.Collections.Generic;
using System.Threading;

namespace BrileDex.Evaluable.Helper
{
    /// <summary>
    /// Each entry holds the current value plus the attribute-derived const, private and overwrite
    /// flags.
    /// </summary>
    internal class LocalVariablesManager
    {
        /// <summary>
        /// Keyed by plain name with no nesting, so only one function-level variable of a given name
        /// can exist at a time.
        /// </summary>
        public Dictionary<string, RegisteredVariableDetails> FunctionVariables { get; set; } = new Dictionary<string, RegisteredVariableDetails>();
        public Dictionary<string, RegisteredVariableDetails> StaticVariables { get; set; } = new Dictionary<string, RegisteredVariableDetails>();
        public Dictionary<string, RegisteredVariableDetails> ModuleVariables { get; set; } = new Dictionary<string, RegisteredVariableDetails>();
        /// <summary>
        /// OnlyPublic hides private module and static entries, and OnlyStatics additionally
        /// requires a literal "static" attribute on module entries.
        /// </summary>
        public MembersFilter Filter { get; set; } = new MembersFilter();
        /// <summary>
        /// The value is default-initialised before registration, so a freshly declared module
        /// variable is readable at once.
        /// </summary>
        internal VariableValue DeclareModuleVariable(ValueTypeDef typeDef, string name, 
            List<string> attributes,
            CancellationToken ct,
            string threadId)
        {
            var stackId = CallsStack.Instance.Log("LVM Declaring function-level variable: " + typeDef.TypeName + " " + name, ct, threadId);
            RegisteredVariableDetails rvd = new RegisteredVariableDetails();
            VariableValue vv = new VariableValue(typeDef);
            vv.InitDefault();
            rvd.Attributes = attributes;
            rvd.TypeDef = typeDef;
            rvd.Value = vv;
            // Derives IsOverwrite and IsConst from the attributes; without this call the duplicate
            // check below would always see overwrite as false.
            rvd.Validate();
            if (ModuleVariables.ContainsKey(name))
            {//Already defined, remove the current one and add this one
                // Replacing the entry drops the old value object from the table; the returned vv
                // is the new one.
                if (rvd.IsOverwrite)
                {
                    ModuleVariables[name] = rvd;
                    CallsStack.Instance.LogCompleted(stackId, ct, threadId);
                    return vv;
                }
                throw new Exception("Variable already defined: " + name);
            }

            ModuleVariables.Add(name, rvd);
            CallsStack.Instance.LogCompleted(stackId, ct, threadId);
            return vv;
        }
        /// <summary>
        /// Uses Dictionary.Add, so declaring the same name twice without UndeclareFunctionVariable
        /// in between throws, and no overwrite attribute changes that.
        /// </summary>
        internal VariableValue DeclareFunctionVariable(ValueTypeDef typeDef, string name,
            List<string> attributes,
            CancellationToken ct,
            string threadId)
        {
            var stackId = CallsStack.Instance.Log("LVM Declaring function-level variable: " + typeDef.TypeName + " " + name, ct, threadId);
            RegisteredVariableDetails rvd = new RegisteredVariableDetails();
            VariableValue vv = new VariableValue(typeDef);
            vv.InitDefault();
            rvd.Attributes = attributes;
            rvd.TypeDef = typeDef;
            rvd.Value = vv;
            rvd.Validate();
            FunctionVariables.Add(name, rvd);
            CallsStack.Instance.LogCompleted(stackId, ct, threadId);
            return vv;
        }
        /// <summary>
        /// Removing a name that is absent is silently ignored, because Dictionary.Remove just
        /// returns false.
        /// </summary>
        internal void UndeclareFunctionVariable(string name,
            CancellationToken ct,
            string threadId)
        {
            var stackId = CallsStack.Instance.Log("LVM Un-declaring function-level variable: " + name, ct, threadId);
            FunctionVariables.Remove(name);
            CallsStack.Instance.LogCompleted(stackId, ct, threadId);
        }

        /// <summary>
        /// Returns false without throwing when the name is not function-level, so the caller can go
        /// on to the module or static scope.
        /// </summary>
        internal bool TrySetFunctionVariable(string name, VariableValue value, out VariableValue result,
            CancellationToken ct,
            string threadId)
        {
            var stackId = CallsStack.Instance.Log("LVM Tying to set as function-level variable: " + name, ct, threadId);
            result = null;
            if (FunctionVariables.ContainsKey(name))
            {
                RegisteredVariableDetails rvd = FunctionVariables[name];
                // IsConst is false while SuspendConstCheck is active, which lets a const variable
                // be assigned during that window.
                if (rvd.IsConst)
                {
                    throw new Exception("Unable to change constant value!");
                }
                // The incoming value is imported into a fresh object of the declared type rather
                // than into the old one, so the previous value object is not passed to
                // ImportContent and is left as it was.
                VariableValue newVariable = new VariableValue(rvd.TypeDef);
                rvd.Value = VariableValue.ImportContent(newVariable, value);
                result = rvd.Value;
                CallsStack.Instance.LogCompleted(stackId, ct, threadId);
                return true;
            }
            CallsStack.Instance.LogCompleted(stackId, ct, threadId);
            return false;
        }
        /// <summary>
        /// Same contract as TrySetFunctionVariable, but for the module-level table.
        /// </summary>
        internal bool TrySetModuleVariable(string name, VariableValue value, out VariableValue result,
            CancellationToken ct,
            string threadId)
        {
            var stackId = CallsStack.Instance.Log("LVM Tying to set as module-level variable: " + name, ct, threadId);
            result = null;
            if (ModuleVariables.ContainsKey(name))
            {
                RegisteredVariableDetails rvd = ModuleVariables[name];
                if (rvd.IsConst)
                {
                    throw new Exception("Unable to change constant value!");
                }
                VariableValue newVariable = new VariableValue(rvd.TypeDef);
                rvd.Value = VariableValue.ImportContent(newVariable, value);
                result = rvd.Value;
                CallsStack.Instance.LogCompleted(stackId, ct, threadId);
                return true;
            }
            CallsStack.Instance.LogCompleted(stackId, ct, threadId);
            return false;
        }
        /// <summary>
        /// Unlike the function and module setters, this one imports into the existing stored value
        /// object instead of a new one of the declared type.
        /// </summary>
        internal bool TrySetStaticVariable(string name, VariableValue value, out VariableValue result,
            CancellationToken ct,
            string threadId)
        {
            var stackId = CallsStack.Instance.Log("LVM Tying to set as static variable: " + name, ct, threadId);
            result = null;
            if (StaticVariables.ContainsKey(name))
            {
                RegisteredVariableDetails rvd = StaticVariables[name];
                if (rvd.IsConst)
                {
                    throw new Exception("Unable to change constant value!");
                }
                rvd.Value = VariableValue.ImportContent(rvd.Value, value);
                result = rvd.Value;
                CallsStack.Instance.LogCompleted(stackId, ct, threadId);
                return true;
            }
            CallsStack.Instance.LogCompleted(stackId, ct, threadId);
            return false;
        }

        /// <summary>
        /// Lookup order is function, module, then static; the first scope that holds the name and
        /// passes the filter supplies the value.
        /// </summary>
        internal bool TryGetVariable(string name, out VariableValue result,
            CancellationToken ct,
            string threadId)
        {
            var stackId = CallsStack.Instance.Log("LVM Tying to get variable value : " + name, ct, threadId);
            result = null;
            // Function-level variables are returned without any Filter check.
            if (FunctionVariables.ContainsKey(name))
            {
                result = FunctionVariables[name].Value;
                CallsStack.Instance.LogCompleted(stackId, ct, threadId);
                return true;
            }

            if (ModuleVariables.ContainsKey(name))
            {
                var toGet = ModuleVariables[name];
                // Example: with OnlyPublic true, an entry with attribute "private" is skipped, and
                // lookup falls through to StaticVariables under the same name.
                if (!toGet.IsPrivate || !Filter.OnlyPublic)
                {
                    // RegisteredVariableDetails does not derive a static flag, so the attributes
                    // are scanned here for the literal "static".
                    if (Filter.OnlyStatics)
                    {
                        bool isStatic = false;
                        foreach (var attr in toGet.Attributes)
                        {
                            if (attr == "static")
                            {
                                isStatic = true;
                                break;
                            }
                        }
                        if (isStatic)
                        {
                            result = toGet.Value;
                            CallsStack.Instance.LogCompleted(stackId, ct, threadId);
                            return true;
                        }
                    }
                    else
                    {
                        result = toGet.Value;
                        CallsStack.Instance.LogCompleted(stackId, ct, threadId);
                        return true;
                    }
                }
            }
            // Static entries are filtered only on privacy; OnlyStatics does not apply to them.
            if (StaticVariables.ContainsKey(name))
            {
                var toGet = StaticVariables[name];
                if (!toGet.IsPrivate || !Filter.OnlyPublic)
                {
                    result = toGet.Value;
                    CallsStack.Instance.LogCompleted(stackId, ct, threadId);
                    return true;
                }
            }
            CallsStack.Instance.LogCompleted(stackId, ct, threadId);
            return false;
        }

        /// <summary>
        /// Ignores Filter and the function scope; it answers only whether the name is registered at
        /// module or static level.
        /// </summary>
        internal bool IsModuleOrStaticVariable(string name)
        {
            if (ModuleVariables.ContainsKey(name))
            {
                return true;
            }

            if (StaticVariables.ContainsKey(name))
            {
                return true;
            }

            return false;
        }
    }
}
