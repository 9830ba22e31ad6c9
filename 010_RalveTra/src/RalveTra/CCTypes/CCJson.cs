/*
 * Wraps a Newtonsoft JObject as a reference-typed script value and exposes JSON reading, writing
 * and array editing through string-named calls that Process dispatches. An instance starts with
 * the "*0" address and no document. The "_initialise" call parses a document and assigns a fresh
 * Guid address, and the path-based calls read _value, so they rely on that call or on
 * SetInnerValue having run first. Identity rests on the address: Equals and the equality operators
 * compare addresses rather than JSON content, and SetInnerValue issues a new address whenever the
 * document is replaced. The calls that return arrays build an "array(string)" value through
 * ArrayExtension and fill its CCArray with token texts.
 */
#pragma warning disable 1591

namespace RalveTra.CCTypes
{
    using System;
    using System.Collections.Generic;
    using BrileDex.Evaluable;
    using BrileDex.Exceptions;
    using BrileDex.Extensions;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System.Threading;

    /// <summary>
    /// Json type class.
    /// </summary>
    internal class CCJson : CCRefBase
    {
        /// <summary>
        /// Json variable inner value
        /// </summary>
        private JObject _value;

        /// <summary>
        /// Type name of the variable
        /// </summary>
        public override string TypeName { get => "Json"; }

        /// <summary>
        /// Returns the object to its null-reference state. The "*0" address marks "no document",
        /// and the equality operators treat two "*0" values as equal even across types.
        /// </summary>
        public override void InitDefault()
        {
            _memoryAddress = "*0";
            _value = null;
        }

        /// <summary>
        /// Marks the value as a Reference type with the "*0" address. _value stays null until
        /// "_initialise" or SetInnerValue supplies a document.
        /// </summary>
        public CCJson(ValueTypeDef valueType) : base (valueType)
        {
            _dataType = EEngineDataType.Reference;
            _memoryAddress = "*0";
        }

        /// <summary>
        /// Dispatches on functionName through an if/else chain, and any unknown name reaches the
        /// NotImplementedException at the end. Paths go to Json.NET's SelectToken or SelectTokens,
        /// so they use its JSONPath syntax. Branches that return null give the caller no value.
        /// </summary>
        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (functionName == "_initialise")
            {
                // The JSON text is read from the second parameter. With one or no parameters the
                // document becomes an empty object. JObject.Parse throws if the text is not a JSON
                // object.
                if (parameters.Count > 1)
                {
                    _value = JObject.Parse(parameters[1].Value.CastToString());
                }
                else
                {
                    _value = JObject.Parse("{ }");
                }

                // Every initialisation gets a new Guid address, so two documents initialised
                // separately compare unequal even when their content is identical.
                _memoryAddress = Guid.NewGuid().ToString();
                return null;
            }
            else if (functionName == "getSimpleValue")
            {
                string elementpath = parameters[0].Value.CastToString();
                // SelectToken returns null when the path matches nothing and throws when it
                // matches more than one token.
                JToken result = _value.SelectToken(elementpath);

                // A second parameter acts as a default and is returned unchanged when the path has
                // no match.
                if (parameters.Count > 1 && result == null)
                {
                    return parameters[1].Value;
                }

                JTokenType javaType = result.Type;

                string strResult;

                // The enum name is compared case-insensitively with "string", so only
                // JTokenType.String takes the unquoted route. For example, "abc" yields abc, the
                // number 5 yields 5, and an object yields compact text such as {"a":1}.
                if (string.Equals(javaType.ToString(), "string", StringComparison.InvariantCultureIgnoreCase))
                {
                    strResult = result.Value<string>();
                }
                else
                {
                    strResult = result.ToString(Formatting.None);
                }

                return VariableValue.FromString(strResult);
            }
            else if (functionName == "getSimpleValueEx")
            {
                // Walks a dotted path one segment at a time and adds an empty object for each
                // missing segment. For "a.b" with neither present, it adds "a":{}, steps into it,
                // adds "b":{}, and returns no value. Splitting on '.' treats every segment as a
                // plain property name.
                string[] paths = parameters[0].Value.CastToString().Split('.');
                // An empty path makes SelectToken return the token itself, so both cursors start
                // at the document root.
                JToken token = _value.SelectToken("");
                JToken lastToken = _value.SelectToken("");
                for (int i = 0; i < paths.Length; i++)
                {
                    token = token.SelectToken(paths[i]);
                    if (token == null)
                    {
                        // When the last segment was missing, the newly added empty object is not
                        // returned; the call ends with no value.
                        if(i == paths.Length - 1)
                        {
                            ((JObject)lastToken).Add(paths[i], JObject.Parse("{}"));
                            return null;
                        }
                        else
                        {
                            ((JObject)lastToken).Add(paths[i], JObject.Parse("{}"));
                            // Re-selects the new child so the next segment is looked up inside it.
                            token = lastToken.SelectToken(paths[i]);
                        }
                    }
                    // lastToken holds the parent for the next Add. The casts to JObject require
                    // every token along the way to be an object.
                    lastToken = token;
                }

                // Every segment existed, so the whole path is evaluated again and formatted the
                // same way as in getSimpleValue.
                JToken result = _value.SelectToken(parameters[0].Value.CastToString());

                JTokenType javaType = result.Type;

                string strResult;

                if (string.Equals(javaType.ToString(), "string", StringComparison.InvariantCultureIgnoreCase))
                {
                    strResult = result.Value<string>();
                }
                else
                {
                    strResult = result.ToString(Formatting.None);
                }

                return VariableValue.FromString(strResult);
            }
            else if (functionName == "setSimpleValue")
            {
                // The target must already exist. Unlike setSimpleValueEx, this call creates
                // nothing.
                string propertyName = parameters[0].Value.CastToString();
                string propertyValue = parameters[1].Value.CastToString();

                JToken result = _value.SelectToken(propertyName);

                // A missing path gives null, and the root token has no Parent. Both cases throw
                // "Empty path".
                if (result == null || result.Parent == null)
                {
                    throw new NotImplementedException("Empty path");
                }

                // The matched token must sit directly under an object property, because its parent
                // is cast to JProperty.
                JProperty prop = (JProperty)result.Parent;
                // Text starting with "{" is parsed as a nested object. Anything else, including
                // "42" or "true", is stored as a JSON string.
                if (!string.IsNullOrEmpty(propertyValue) && propertyValue.StartsWith("{"))
                {
                    JObject jvalue = JObject.Parse(propertyValue);
                    prop.Value = jvalue;
                }
                else
                {
                    prop.Value = propertyValue;
                }

                return null;
            }
            else if (functionName == "setObjectJson")
            {
                // Always parses the value as a JSON object and replaces the value of the property
                // that holds the matched token. The path must already exist.
                string propertyPath = parameters[0].Value.CastToString();
                string propertyValue = parameters[1].Value.CastToString();

                JProperty prop = (JProperty)_value.SelectToken(propertyPath).Parent;

                JObject jvalue = JObject.Parse(propertyValue);
                prop.Value = jvalue;

                return null;
            }
            else if (functionName == "setSimpleValueEx")
            {
                // Uses the same segment walk as getSimpleValueEx, creating missing intermediate
                // objects before the value is set.
                string path = parameters[0].Value.CastToString();
                string propertyValue = parameters[1].Value.CastToString();

                string[] paths = path.Split('.');
                JToken token = _value.SelectToken("");
                JToken lastToken = _value.SelectToken("");
                for (int i = 0; i < paths.Length; i++)
                {
                    token = token.SelectToken(paths[i]);
                    if (token == null)
                    {
                        // When only the last segment is missing, the raw text is added as a string
                        // property. Here even text starting with "{" stays a string, unlike in the
                        // replacement branch below.
                        if (i == paths.Length - 1)
                        {
                            ((JObject)lastToken).Add(paths[i], propertyValue);
                            return null;
                        }
                        else
                        {
                            ((JObject)lastToken).Add(paths[i], JObject.Parse("{}"));
                            token = lastToken.SelectToken(paths[i]);
                        }
                    }
                    lastToken = token;
                }

                // The full path existed, so the value is replaced through its parent property, as
                // in setSimpleValue.
                JToken result = _value.SelectToken(path);

                // An empty path splits to one empty segment that resolves to the root, which has
                // no Parent. That case throws "Empty path".
                if (result.Parent == null)
                {
                    throw new NotImplementedException("Empty path");
                }

                JProperty prop = (JProperty)result.Parent;
                if (!string.IsNullOrEmpty(propertyValue) && propertyValue.StartsWith("{"))
                {
                    JObject jvalue = JObject.Parse(propertyValue);
                    prop.Value = jvalue;
                }
                else
                {
                    prop.Value = propertyValue;
                }

                return null;
            }
            else if (functionName == "getSimpleValuesArray")
            {
                // SelectTokens can match many tokens through wildcards or filters, and each match
                // becomes one array element. ToString gives raw text for string tokens and
                // indented JSON for objects and arrays.
                string propertyName = parameters[0].Value.CastToString();

                List<FunctionCallParameter> parameters1 = new List<FunctionCallParameter>();

                // Builds the single unnamed "string" argument. ArrayExtension.Process then uses it
                // to create an empty string-array value that the results are written into below.
                FunctionCallParameter p1 = new FunctionCallParameter();
                p1.Attributes = new List<string>();
                p1.Name = null;
                p1.Value = VariableValue.FromString("string");
                p1.Analyse();
                parameters1.Add(p1);

                VariableValue array = ArrayExtension.Process("array(string)", parameters1, evaluator, ct, threadId);

                IEnumerable<JToken> tokens = _value.SelectTokens(propertyName);

                List<VariableValue> resarray = new List<VariableValue>();
                foreach (var token in tokens)
                {
                    VariableValue varvalue;

                    varvalue = VariableValue.FromString(token.ToString());
                    resarray.Add(varvalue);
                }

                ((CCArray)array.GetInnerVariable()).ValueAsArray = resarray.ToArray();

                // The returned array's contents were replaced wholesale through the CCArray's
                // ValueAsArray.
                return array;
            }
            else if (functionName == "arrayValuesGet")
            {
                string path = parameters[0].Value.CastToString();

                List<FunctionCallParameter> parameters1 = new List<FunctionCallParameter>();

                FunctionCallParameter p1 = new FunctionCallParameter();
                p1.Attributes = new List<string>();
                p1.Name = null;
                p1.Value = VariableValue.FromString("string");
                p1.Analyse();
                parameters1.Add(p1);

                VariableValue array = ArrayExtension.Process("array(string)", parameters1, evaluator, ct, threadId);

                // A single match is expected, and its direct children are enumerated. For example,
                // [1,"a",{"k":2}] gives "1", "a" and the object's indented text. The path must
                // resolve to an array because of the JArray cast.
                IEnumerable<JToken> result = _value.SelectToken(path);
                JArray jarray = (JArray)result;

                List<VariableValue> resarray = new List<VariableValue>();
                foreach (var token in result)
                {
                    VariableValue varvalue;

                    varvalue = VariableValue.FromString(token.ToString());
                    resarray.Add(varvalue);
                }

                ((CCArray)array.GetInnerVariable()).ValueAsArray = resarray.ToArray();

                return array;
            }
            else if (functionName == "arrayValuesClear")
            {
                string path = parameters[0].Value.CastToString();
                // Empties the array in place, so other references to it see the change. The path
                // must resolve to an array.
                JArray jarray = (JArray)_value.SelectToken(path);

                jarray.RemoveAll();
                return null;
            }
            else if (functionName == "arrayValuesEnsure")
            {
                string path = parameters[0].Value.CastToString();
                string newValue = parameters[1].Value.CastToString();
                
                JArray jarray = (JArray)_value.SelectToken(path);
                // Adds newValue as a JSON string unless an element's text already equals it. The
                // comparison uses ToString and is ordinal, so an existing number 5 blocks adding
                // "5", while "Abc" does not block "abc".
                JValue jvalue = new JValue(newValue);
                bool exists = false;

                for (int i = 0; i < jarray.Count; i++)
                {
                    if (jarray[i].ToString() == newValue)
                    {
                        exists = true;
                        break;
                    }
                }
                if (!exists)
                {
                    // A new value is appended at the end of the array.
                    jarray.Add(jvalue);
                };

                return null;
            }
            else if (functionName == "arrayValuesAdd")
            {
                // Appends without checking, so duplicates accumulate, and the value is always
                // stored as a string.
                string path = parameters[0].Value.CastToString();
                string newValue = parameters[1].Value.CastToString();

                JArray jarray = (JArray)_value.SelectToken(path);
                JValue jvalue = new JValue(newValue);
                jarray.Add(jvalue);

                return null;
            }
            else if (functionName == "arrayValuesEnsureOut")
            {
                string path = parameters[0].Value.CastToString();
                string newValue = parameters[1].Value.CastToString();

                JArray jarray = (JArray)_value.SelectToken(path);

                // Removes only the first element whose text matches. The break also matters
                // because removal shifts the later indices.
                for (int i = 0; i < jarray.Count; i++)
                {
                    if (jarray[i].ToString() == newValue)
                    {
                        jarray.Remove(jarray[i]);
                        break;
                    }
                }

                return null;
            }
            else if (functionName == "debug")
            {
                // Returns the whole document as indented JSON text.
                return VariableValue.FromString(_value.ToString(Formatting.Indented));
            }
            else if (functionName == "pathExists")
            {
                string path = parameters[0].Value.CastToString();
                // Reports whether the path matches any token. A path that matches several tokens
                // makes SelectToken throw instead of returning true.
                var result = _value.SelectToken(path);
                
                if (result == null)
                {
                    return VariableValue.FromBool(false);
                }
                else
                {
                    return VariableValue.FromBool(true);
                }
            }
            else if (functionName == "arrayProperty")
            {
                string path = parameters[0].Value.CastToString();
                string newArrayPropertyName = parameters[1].Value.CastToString();

                // Adds an empty array under the given name on the object at the path. JObject.Add
                // throws if that property name already exists.
                JObject jobject = (JObject)_value.SelectToken(path);
                JArray newArray = new JArray();
                jobject.Add(newArrayPropertyName, newArray);

                return null;
            }
            else if (functionName == "getArrayLength")
            {
                string path = parameters[0].Value.CastToString();
                // A missing path returns no value rather than 0. A token that is not an array
                // fails the cast.
                var element = (JArray)_value.SelectToken(path);
                if (element == null)
                {
                    return null;
                }
                else
                {
                    return VariableValue.FromInt(element.Count);
                }
            }
            else if (functionName == "getResultLength")
            {
                string path = parameters[0].Value.CastToString();
                // Counts every match. For example, "$.items[*]" over three items gives 3, and no
                // matches gives 0.
                var element = _value.SelectTokens(path);

                int count = 0;
                foreach(var item in element)
                {
                    count++;
                }
                return VariableValue.FromInt(count);
            }
            else if(functionName == "arrayKeyedItem")
            {
                string arrayPath = parameters[0].Value.CastToString();
                string propertyKey = parameters[1].Value.CastToString();
                string propertyValue = parameters[2].Value.CastToString();

                // Appends a new object with one string property. Key "id" and value "7" produce
                // {"id":"7"}.
                JArray jarray = (JArray)_value.SelectToken(arrayPath);

                JObject obj = new JObject();
                obj[propertyKey] = propertyValue;

                jarray.Add(obj);
                
                return null;
            }
            else if (functionName == "valueProperty")
            {
                string path = parameters[0].Value.CastToString();
                string newSimpleValuePropertyName = parameters[1].Value.CastToString();

                JObject jobject = (JObject)_value.SelectToken(path);
                // Adds a property with an empty string value. The call throws if the name is
                // already present.
                JProperty prop = new JProperty(newSimpleValuePropertyName, "");
                jobject.Add(prop);

                return null;
            }
            else if (functionName == "objectProperty")
            {
                string path = parameters[0].Value.CastToString();
                string newObjectPropertyName = parameters[1].Value.CastToString();

                JObject jobject = (JObject)_value.SelectToken(path);
                // Adds a property holding an empty object. The call throws if the name is already
                // present.
                JProperty newProperty = new JProperty(newObjectPropertyName, new JObject());
                jobject.Add(newProperty);

                return null;
            }
            else if (functionName == "import")
            {
                // Arrays merge element by element by index, incoming nulls overwrite, and property
                // names match ignoring case. For example, merging {"A":[9]} into {"a":[1,2]} gives
                // "a":[9,2].
                JsonMergeSettings jmSettings = new JsonMergeSettings();
                jmSettings.MergeArrayHandling = MergeArrayHandling.Merge;
                jmSettings.MergeNullValueHandling = MergeNullValueHandling.Merge;
                jmSettings.PropertyNameComparison = StringComparison.InvariantCultureIgnoreCase;

                JObject joperand2;
                // A string argument is parsed as JSON text. Any other argument must wrap a CCJson,
                // whose document is merged into this one.
                if (parameters[0].TypeName == "string")
                {
                    joperand2 = JObject.Parse(parameters[0].Value.CastToString());
                    _value.Merge(joperand2, jmSettings);
                }
                else
                {
                    JObject val = ((CCJson)parameters[0].Value.GetInnerVariable())._value;
                    _value.Merge(val, jmSettings);
                }

                return null;
            }
            // Reached by every functionName not handled above.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Static calls are not supported for this type.
        /// </summary>
        public override VariableValue ProcessStatic(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Static member reads are not supported for this type.
        /// </summary>
        public override VariableValue GetStatic(string name, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Static member writes are not supported for this type.
        /// </summary>
        public override VariableValue SetStatic(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only "hasValues" is readable. It is true when the document has at least one property and
        /// needs _value to be set.
        /// </summary>
        public override VariableValue Get(string name, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (name == "hasValues")
            {
                return VariableValue.FromBool(_value.HasValues);
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Property writes are not supported for this type.
        /// </summary>
        public override VariableValue Set(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Equality is by address, not content. Any Reference value with the same address counts as
        /// equal, whatever its type.
        /// </summary>
        public override bool Equals(IInnerVariableValue other)
        {
            // check if the guid is different
            if (other == null)
            {
                return false;
            }

            if (other.DataType != EEngineDataType.Reference)
            {
                return false;
            };

            return this.MemoryAddress == other.MemoryAddress;
        }

        /// <summary>
        /// Arithmetic operators are rejected for JSON values with CCEvaluationException.
        /// </summary>
        public override VariableValue SO_Get_Plus_Result(VariableValue right)
        {
            throw new CCEvaluationException($"Invalid operation for type \"{_valueType}\"");
        }

        public override VariableValue SO_Get_Minus_Result(VariableValue right)
        {
            throw new CCEvaluationException($"Invalid operation for type \"{_valueType}\"");
        }

        public override VariableValue SO_Get_Divide_Result(VariableValue right)
        {
            throw new CCEvaluationException($"Invalid operation for type \"{_valueType}\"");
        }

        public override VariableValue SO_Get_Multiply_Result(VariableValue right)
        {
            throw new CCEvaluationException($"Invalid operation for type \"{_valueType}\"");
        }

        public override VariableValue SO_Get_Modulo_Result(VariableValue right)
        {
            throw new CCEvaluationException($"Invalid operation for type \"{_valueType}\"");
        }

        public override VariableValue SO_Get_Power_Result(VariableValue right)
        {
            throw new CCEvaluationException($"Invalid operation for type \"{_valueType}\"");
        }

        /// <summary>
        /// When the type names differ, the values are equal only when both addresses are "*0",
        /// which is a comparison of two null references. Otherwise the addresses decide.
        /// </summary>
        public override VariableValue SO_Get_IsEqual_Result(VariableValue right)
        {
            CCBool result = new CCBool(new ValueTypeDef("bool"));

            if (this.ValueType.TypeName != right.TypeDef.TypeName)
            {
                if (_memoryAddress == "*0" && "*0" == right.GetInnerVariable().MemoryAddress)
                {
                    result.BoolValue = true;
                    return new VariableValue(result);
                }

                result.BoolValue = false;
                return new VariableValue(result);
            }

            // With matching type names, the right operand is cast to CCJson so its address can be
            // read.
            if (((CCJson)right.GetInnerVariable())._memoryAddress == this._memoryAddress)
            {
                result.BoolValue = true;
                return new VariableValue(result);
            }

            result.BoolValue = false;
            return new VariableValue(result);
        }

        /// <summary>
        /// Gives the exact negation of SO_Get_IsEqual_Result in every branch.
        /// </summary>
        public override VariableValue SO_Get_IsNotEqual_Result(VariableValue right)
        {
            CCBool result = new CCBool(new ValueTypeDef("bool"));

            if (this.ValueType.TypeName != right.TypeDef.TypeName)
            {
                if (_memoryAddress == "*0" && "*0" == right.GetInnerVariable().MemoryAddress)
                {
                    result.BoolValue = false;
                    return new VariableValue(result);
                }

                result.BoolValue = true;
                return new VariableValue(result);
            }

            if (((CCJson)right.GetInnerVariable())._memoryAddress == this._memoryAddress)
            {
                result.BoolValue = false;
                return new VariableValue(result);
            }

            result.BoolValue = true;
            return new VariableValue(result);
        }

        /// <summary>
        /// The guard requires that me wraps this object. Only a cast to the same type succeeds, and
        /// it returns me unchanged.
        /// </summary>
        public override bool SO_TryCastImplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            castedValue = null;

            if (typeDef.TypeName == this.ValueType.TypeName)
            {
                castedValue = me;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Besides the identity cast, only "string" is supported, and it yields the document's
        /// compact JSON text.
        /// </summary>
        public override bool SO_TryCastExplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            castedValue = null;

            if (typeDef.TypeName == this.ValueType.TypeName)
            {
                castedValue = me;
                return true;
            }

            if (typeDef.TypeName == "string")
            {
                CCString cCString = new CCString(typeDef);
                cCString.StringValue = this._value.ToString(Formatting.None);
                castedValue = new VariableValue(cCString);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the live JObject held in _value, so changes made through the returned reference
        /// affect this value.
        /// </summary>
        public override object GetInnerValue()
        {
            return _value;
        }

        /// <summary>
        /// Each replacement gets a new address, so values that compared equal to this one
        /// beforehand compare unequal afterwards. newValue must be a JObject or null to pass the
        /// cast.
        /// </summary>
        public override void SetInnerValue(object newValue)
        {
            _memoryAddress = Guid.NewGuid().ToString();
            _value = (JObject)newValue;
        }

    }
}
