/*
 * Holds a registered function's attributes, return type, declared parameters and code. Validate
 * turns the attribute strings into the static, private, overwrite and async flags read by lookup
 * and registration.
 */
using RalveTra;
using System.Collections.Generic;

namespace BrileDex.Evaluable.Helper
{
    public class RegisteredFunctionDetails
    {
        private bool _isAsync = false;
        private bool _isStatic = false;
        private bool _isPrivate = false;
        private bool _isOverwrite = false;
        public List<string> Attributes { get; set; } = new List<string>();

        public ValueTypeDef ReturnType { get; set; }
        public List<FunctionParameter> DeclParameters { get; set; }

        public List<IEvaluable> Code { get; set; }
        public bool IsAsync => _isAsync;
        public bool IsStatic => _isStatic;
        public bool IsPrivate => _isPrivate;
        public bool IsOverwrite => _isOverwrite;

        /// <summary>
        /// Must be called after Attributes is set and before the flags are read. Static and private
        /// are reset first, while overwrite and async are only ever set here.
        /// </summary>
        public void Validate()
        {
            _isStatic = false;
            _isPrivate = false;
            // Later attributes win for visibility: ["private", "public"] leaves the function
            // public, and the reverse leaves it private. Unknown strings are ignored.
            for (int c = 0; c < Attributes.Count; c++)
            {
                if (Attributes[c] == "static") { _isStatic = true; }
                else if (Attributes[c] == "private") { _isPrivate = true; }
                else if (Attributes[c] == "public") { _isPrivate = false; }
                else if (Attributes[c] == "overwrite") { _isOverwrite = true; }
                else if (Attributes[c] == "async") { _isAsync = true; }
            }
        }

    }
}
