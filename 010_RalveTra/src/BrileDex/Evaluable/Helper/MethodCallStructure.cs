/*
 * Holds the data describing a function: its return type, attribute words, declared parameters,
 * call parameter structures and code lines. Validate turns the attribute words into flags exposed
 * as read-only properties. FunctionCallParameterStructure groups a value with its name, an int
 * position and a direction.
 */
using RalveTra;
using System.Collections.Generic;

namespace BrileDex.Evaluable.Helper
{
    internal class CalledFunctionDetails
    {
        public ValueTypeDef ReturnType { get; set; }

        public List<string> Attributes { get; set; } = new List<string>();

        public List<FunctionParameter> DeclParameters { get; set; }

        public List<FunctionCallParameterStructure> Parameters { get; set; }

        public List<IEvaluable> Code { get; set; }

        public string FunctionName { get; set; }

        private bool _isAsync = false;
        private bool _isStatic = false;
        private bool _isPrivate = false;
        private bool _isOverwrite = false;
        public bool IsAsync => _isAsync;
        public bool IsStatic => _isStatic;
        public bool IsPrivate => _isPrivate;
        public bool IsOverwrite => _isOverwrite;

        /// <summary>
        /// Attributes are scanned in order, and unknown words are ignored. For private and public
        /// the later word wins, so [private, public] gives not private and [public, private] gives
        /// private.
        /// </summary>
        public void Validate()
        {
            _isStatic = false;
            _isPrivate = false;
            for (int i = 0; i < Attributes.Count; i++)
            {
                if (Attributes[i] == "static")
                    _isStatic = true;
                else if (Attributes[i] == "private")
                    _isPrivate = true;
                else if (Attributes[i] == "public")
                    _isPrivate = false;
                else if (Attributes[i] == "overwrite")
                    _isOverwrite = true;
                else if (Attributes[i] == "async")
                    _isAsync = true;
            }
        }

    }

    public class FunctionCallParameterStructure
    {
        public VariableValue Value { get; set; }
        public string Name { get; set; }
        public int PositionOfCandidatesInCall { get; set; }
        public EParameterDirection Direction { get; set; }


    }
}
