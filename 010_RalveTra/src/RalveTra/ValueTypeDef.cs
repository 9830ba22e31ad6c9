/*
 * Describes a script value type as an inner type name plus optional generic arguments and array
 * dimensions. The constructors derive the engine data type, the array and reference flags and a
 * display TypeName such as "List<int>[,]". UpdateTypeName rebuilds that name when the inner name
 * changes. ParseTypeName builds a type from source text, and GetElementType strips one array
 * dimension.
 */
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using BrileDex;
using BrileDex.FlowParsers;
using BrileDex.Evaluable;
using BrileDex.Exceptions;
using FlowParserHelpers = BrileDex.FlowParsers.FlowParserHelpers;

namespace RalveTra
{
    public class ValueTypeDef
    {
        /// <summary>
        /// Cache of shared instances that holds only bool. TypeOfBool hands out that one object, so
        /// a change made through ChangeInnerTypeName or the TypeName setter is seen by every
        /// holder.
        /// </summary>
        private static readonly Dictionary<string, ValueTypeDef> _baseTypes = new Dictionary<string, ValueTypeDef>
        {
            {
                "bool",
                new ValueTypeDef("bool")
            }
        };

        private string _innerTypeName;

        private readonly List<ValueTypeDef> _genericsUsed;

        public EEngineDataType InnerDataType { get; }

        public bool IsArray { get; }

        public bool IsReference { get; }

        public string TypeName { get; set; } = "unknown";

        public List<List<VariableValue>> Dimensions { get; set; }

        public static ValueTypeDef TypeOfBool
        {
            get
            {
                return _baseTypes["bool"];
            }
        }

        /// <summary>
        /// Writes the inner name, then the generic argument names between '&lt;' and '&gt;'
        /// separated by ',', then one bracket pair per dimension with a ',' between entries; entry
        /// values are not written. Inner "List", generics [int] and dimensions [[a, b], [c]] give
        /// "List&lt;int&gt;[,][]". Generic names are read at call time, so a later change to an
        /// argument shows only after this runs again.
        /// </summary>
        private void UpdateTypeName()
        {
            StringBuilder stringBuilder = new StringBuilder();
            this.TypeName = "";
            stringBuilder.Append(this._innerTypeName);
            if (this._genericsUsed != null && this._genericsUsed.Count > 0)
            {
                stringBuilder.Append("<");
                for (int i = 0; i < this._genericsUsed.Count - 1; i++)
                {
                    stringBuilder.Append(this._genericsUsed[i].TypeName).Append(',');
                }
                stringBuilder.Append(this._genericsUsed[this._genericsUsed.Count - 1].TypeName).Append('>');
            }
            if (this.Dimensions != null && this.Dimensions.Count != 0)
            {
                for (int j = 0; j < this.Dimensions.Count; j++)
                {
                    List<VariableValue> list = this.Dimensions[j];
                    stringBuilder.Append("[");
                    bool flag = false;
                    for (int k = 0; k < list.Count; k++)
                    {
                        VariableValue variableValue = list[k];
                        if (flag)
                        {
                            stringBuilder.Append(",");
                        }
                        flag = true;
                    }
                    stringBuilder.Append("]");
                }
                this.TypeName = stringBuilder.ToString();
            }
            else
            {
                this.TypeName = stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Enum.TryParse matches EEngineDataType member names, case-sensitively by default; any
        /// name that does not parse maps to Reference.
        /// </summary>
        private static EEngineDataType InnerTypeNameToInnerDataType(string innerTypeName)
        {
            EEngineDataType result;
            if (System.Enum.TryParse<EEngineDataType>(innerTypeName, out result))
            {
                return result;
            }
            return EEngineDataType.Reference;
        }

        /// <summary>
        /// Rejects names containing '&lt;' or '['; generics and dimensions go in through the other
        /// constructors. The check runs after the chained constructor has already built the object.
        /// </summary>
        public ValueTypeDef(string innerTypeName) : this(innerTypeName, null, null)
        {
            if (innerTypeName.IndexOfAny(new char[]
            {
                '<',
                '['
            }) > -1)
            {
                throw new CCInternalValidationFailureException();
            }
        }

        public ValueTypeDef(string innerTypeName, List<List<VariableValue>> dimensions) : this(innerTypeName, dimensions, null)
        {
        }

        public ValueTypeDef(string innerTypeName, List<ValueTypeDef> genericsUsed) : this(innerTypeName, null, genericsUsed)
        {
        }

        public ValueTypeDef(string innerTypeName, List<List<VariableValue>> dimensions, List<ValueTypeDef> genericsUsed)
        {
            _innerTypeName = innerTypeName;
            InnerDataType = InnerTypeNameToInnerDataType(innerTypeName);
            // Any dimension or generic argument makes the type a reference. Otherwise only inner
            // names resolving to Reference or void count as references, and that includes every
            // name that is not an EEngineDataType member.
            if ((dimensions != null && dimensions.Count > 0) || (genericsUsed != null && genericsUsed.Count > 0))
            {
                IsReference = true;
            }
            else
            {
                IsReference = (InnerDataType == EEngineDataType.Reference || InnerDataType == EEngineDataType.@void);
            }
            Dimensions = dimensions;
            _genericsUsed = genericsUsed;
            IsArray = (dimensions != null && dimensions.Count > 0);
            UpdateTypeName();
        }

        public ValueTypeDef GetArrayType(int skippLevels)
        {
            throw new System.Exception("To review if we still need it after adding GetElementType and changing VariableValue.CreateElements");
        }

        /// <summary>
        /// Returns a new type with the same inner name and generics but without the first
        /// dimension: [[a, b], [c]] becomes [[c]], so "int[,][]" yields "int[]". With one
        /// dimension, the result is not an array. The remaining dimension lists are the same list
        /// objects.
        /// </summary>
        public ValueTypeDef GetElementType()
        {
            if (!this.IsArray)
            {
                throw new System.Exception("Unable to get array item type as object is not an array");
            }
            List<List<VariableValue>> list = new List<List<VariableValue>>();
            for (int i = 1; i < this.Dimensions.Count; i++)
            {
                list.Add(this.Dimensions[i]);
            }
            return new ValueTypeDef(this._innerTypeName, list, this._genericsUsed);
        }

        /// <summary>
        /// Returns an empty new list when no generics were given, so callers never see null.
        /// </summary>
        public List<ValueTypeDef> GetGenericsUsed()
        {
            return this._genericsUsed ?? new List<ValueTypeDef>();
        }

        public List<List<VariableValue>> GetDimensions()
        {
            return this.Dimensions ?? new List<List<VariableValue>>();
        }

        /// <summary>
        /// Turns the text into a code flow, spans a block over all its parts and lets the type
        /// reader parse from index 0, returning the type it produces.
        /// </summary>
        public static ValueTypeDef ParseTypeName(string fullTypeName, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            CodeFlow codeFlow = BrileDexEngineHelper.ScriptCodeToCodeFlow(fullTypeName, ct, threadId);
            CodeBlock block = new CodeBlock()
            {
                StartPosition = 0,
                StopPosition = codeFlow.Count() - 1
            };
            ValueTypeDef result;
            int num = 0;
            FlowParserHelpers.TypeReader.Read(block, codeFlow, evaluator, ct, threadId, ref num, out result);
            return result;
        }

        /// <summary>
        /// Only the inner name and TypeName change; InnerDataType, IsReference and IsArray keep the
        /// values computed at construction.
        /// </summary>
        public void ChangeInnerTypeName(string newInnerTypeName)
        {
            this._innerTypeName = newInnerTypeName;
            this.UpdateTypeName();
        }
    }
}
