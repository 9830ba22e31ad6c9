/*
 * Holds one variable's value, declared type and attributes. Validate derives the const, private
 * and overwrite flags, and SuspendConstCheck and ResumeConstCheck temporarily switch off the const
 * flag reported by IsConst.
 */
using RalveTra;
using System.Collections.Generic;

namespace BrileDex.Evaluable.Helper
{
    public class RegisteredVariableDetails
    {
        private bool _isConst = false;
        private bool _isPrivate = false;
        private bool _isOverwrite = false;
        /// <summary>
        /// While set, IsConst reports false even for a const variable, so setters that check
        /// IsConst allow assignment.
        /// </summary>
        private bool _constCheckSuspended = false;
        public List<string> Attributes { get; set; } = new List<string>();
        public VariableValue Value { get; set; }
        public ValueTypeDef TypeDef { get; set; }
        public bool IsPrivate => _isPrivate;
        /// <summary>
        /// If suspended, it will not check - will return true as it is not const - so it can be changed
        /// </summary>
        public bool IsConst => _isConst && !_constCheckSuspended;
        public bool IsOverwrite => _isOverwrite;

        /// <summary>
        /// Const and private are reset on each call, and later "private" or "public" entries
        /// override earlier ones. Overwrite is only set, never cleared.
        /// </summary>
        public void Validate()
        {
            _isConst = false;
            _isPrivate = false;
            for (int c = 0; c < Attributes.Count; c++)
            {
                if (Attributes[c] == "const") { _isConst = true; }
                else if (Attributes[c] == "private") { _isPrivate = true; }
                else if (Attributes[c] == "public") { _isPrivate = false; }
                else if (Attributes[c] == "overwrite") { _isOverwrite = true; }
            }
        }

        /// <summary>
        /// Suspension is a single flag, not a counter, so one ResumeConstCheck ends any number of
        /// earlier suspends.
        /// </summary>
        public void SuspendConstCheck()
        {
            _constCheckSuspended = true;
        }
        public void ResumeConstCheck()
        {
            _constCheckSuspended = false;
        }
    }
}
