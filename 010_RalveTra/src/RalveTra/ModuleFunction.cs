/*
 * Represents a declared script function: its name, return type, code range, parameters and
 * attributes. Validate checks parameter ordering and turns attributes into the static, private,
 * overwrite and async flags. It relies on each FunctionParameter having been analysed, so that
 * IsParams is set. The two GetSignature overloads build the same "name(type, type)" text, one from
 * a declaration and one from call arguments, so the results can be compared.
 */
using System.Collections.Generic;
using System;
namespace RalveTra
{
	public class ModuleFunction
	{
		public string Name;

		public ValueTypeDef TypeDef;

		public int RealCodeStart;

		public int RealCodeStop;

		public List<FunctionParameter> Parameters = new List<FunctionParameter>();

		public List<string> Attributes = new List<string>();

		private bool _isStatic;

		private bool _isAsync;

		private bool _isPrivate;

		private bool _isOverwrite;

		public bool IsAsync
		{
			get
			{
				return this._isAsync;
			}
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
		/// Joins the parameter type names with ", " inside parentheses: foo with int and string
		/// gives "foo(int, string)", and no parameters gives "foo()".
		/// </summary>
		public string GetSignature()
		{
			string text = "";
			text = text + this.Name + "(";
			if (this.Parameters != null && this.Parameters.Count > 0)
			{
				for (int i = 0; i < this.Parameters.Count - 1; i++)
				{
					text = text + this.Parameters[i].TypeDef.TypeName + ", ";
				}
				return text + this.Parameters[this.Parameters.Count - 1].TypeDef.TypeName + ")";
			}
			return text + ")";
		}

		/// <summary>
		/// Throws if a params parameter is not last, or if a parameter with neither a default nor
		/// params follows one with a default. For example, a default on the first parameter and
		/// none on the second fails, but the second passes if it is params.
		/// </summary>
		public void Validate()
		{
			int num = 0;
			bool flag = false;
			if (this.Parameters != null && this.Parameters.Count != 0)
			{
				for (int i = 0; i < this.Parameters.Count; i++)
				{
					FunctionParameter functionParameter = this.Parameters[i];
					if (functionParameter.IsParams)
					{
						num++;
						if (i != this.Parameters.Count - 1)
						{
							throw new Exception("Only the last parameter can be a \"params\" parameter!");
						}
					}
					if (flag && functionParameter.DefaultValue == null && !functionParameter.IsParams)
					{
						throw new Exception("All parameters after a default parameter must be default parameters too!");
					}
					if (functionParameter.DefaultValue != null)
					{
						flag = true;
					}
				}
			}
			this._isStatic = false;
			this._isPrivate = false;
			this._isOverwrite = false;
			for (int j = 0; j < this.Attributes.Count; j++)
			{
				if (this.Attributes[j] == "static")
				{
					this._isStatic = true;
				}
				else if (this.Attributes[j] == "private")
				{
					this._isPrivate = true;
				}
				else if (this.Attributes[j] == "public")
				{
					// "public" clears the private flag, so whichever of "private" and "public"
					// comes last decides IsPrivate.
					this._isPrivate = false;
				}
				else if (this.Attributes[j] == "overwrite")
				{
					this._isOverwrite = true;
				}
				else if (this.Attributes[j] == "async")
				{
					this._isAsync = true;
				}
			}
		}

		/// <summary>
		/// A name already ending in ")" is treated as a finished signature and returned as is.
		/// Otherwise the argument types are read from each Value.TypeDef.
		/// </summary>
		public static string GetSignature(string name, List<FunctionCallParameter> parameters)
		{
			string text = "";
			if (name.EndsWith(")"))
			{
				return name;
			}
			text = text + name + "(";
			if (parameters != null && parameters.Count > 0)
			{
				for (int i = 0; i < parameters.Count - 1; i++)
				{
					text = text + parameters[i].Value.TypeDef.TypeName + ", ";
				}
				text = text + parameters[parameters.Count - 1].Value.TypeDef.TypeName + ")";
			}
			else
			{
				text += ")";
			}
			return text;
		}
	}
}
