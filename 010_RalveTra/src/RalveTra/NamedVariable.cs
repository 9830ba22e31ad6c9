/*
 * Holds a named script variable with its current value, a default value and attribute words.
 * Validate turns the attributes into the static, private and overwrite flags exposed by the
 * read-only properties.
 */
using System.Collections.Generic;
namespace RalveTra
{
    public class NamedVariable
    {
        public string Name;

        public VariableValue Value;

        public VariableValue DefaultValue;

        public List<string> Attributes = new List<string>();

        private bool _isStatic;

        private bool _isPrivate;

        private bool _isOverwrite;

        /// <summary>
        /// Value starts as a fresh VariableValue, so it is not null after construction, while
        /// DefaultValue stays null until set.
        /// </summary>
        public NamedVariable()
        {
            this.Value = new VariableValue();
        }

        public bool IsStatic
        {
            get
            {
                return this._isStatic;
            }
        }

        public bool IsPrivate
        {
            get
            {
                return this._isPrivate;
            }
        }

        public bool IsOverwrite
        {
            get
            {
                return this._isOverwrite;
            }
        }

        /// <summary>
        /// The flags are cleared first, so calling Validate again reflects only the current
        /// attributes. A later "public" undoes an earlier "private", and unrecognised words are
        /// ignored.
        /// </summary>
        public void Validate()
        {
            this._isStatic = false;
            this._isPrivate = false;
            this._isOverwrite = false;
            for (int i = 0; i < this.Attributes.Count; i++)
            {
                if (this.Attributes[i] == "static")
                {
                    this._isStatic = true;
                }
                else if (this.Attributes[i] == "private")
                {
                    this._isPrivate = true;
                }
                else if (this.Attributes[i] == "public")
                {
                    this._isPrivate = false;
                }
                else if (this.Attributes[i] == "overwrite")
                {
                    this._isOverwrite = true;
                }
            }
        }
    }
}
