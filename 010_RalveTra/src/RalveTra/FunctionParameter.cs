/*
 * Describes one parameter in a function declaration: its name, declared type, optional default
 * value and attribute words. Analyse must run once TypeDef is set. It derives the type name,
 * reference flag, direction, params flag and optionality, which ModuleFunction.Validate later
 * reads.
 */
using System.Collections.Generic;
namespace RalveTra
{
	public class FunctionParameter
	{
		public string Name;

		public VariableValue DefaultValue;

		public ValueTypeDef TypeDef;

		public List<string> Attributes = new List<string>();

		private bool _isOptional;

		private EParameterDirection _direction;

		private bool _isParams;

		private bool _isReferenceType;

		private string _typeName;

		public bool IsReferenceType
		{
			get
			{
				return this._isReferenceType;
			}
			set
			{
				this._isReferenceType = value;
			}
		}

		public string TypeName
		{
			get
			{
				return this._typeName;
			}
			set
			{
				this._typeName = value;
			}
		}

		public bool IsOptional
		{
			get
			{
				return this._isOptional;
			}
			set
			{
				this._isOptional = value;
			}
		}

		public EParameterDirection Direction
		{
			get
			{
				return this._direction;
			}
			set
			{
				this._direction = value;
			}
		}

		public bool IsParams
		{
			get
			{
				return this._isParams;
			}
			set
			{
				this._isParams = value;
			}
		}

		/// <summary>
		/// Direction follows the last "out" or "inout", and "params" anywhere in the list sets
		/// IsParams. Duplicate attributes are dropped, keeping the order of first occurrence.
		/// </summary>
		public void Analyse()
		{
			this.IsOptional = (this.DefaultValue != null);
			this.TypeName = this.TypeDef.TypeName;
			this._isParams = false;
			List<string> list = new List<string>();
			this._direction = EParameterDirection.In;
			foreach (string current in this.Attributes)
			{
				if (current == "out")
				{
					this.Direction = EParameterDirection.Out;
				}
				if (current == "inout")
				{
					this.Direction = EParameterDirection.InOut;
				}
				if (current == "params")
				{
					this._isParams = true;
				}
				if (!this.ContainsAttribute(list, current))
				{
					list.Add(current);
				}
			}
			this.Attributes = list;
			this.IsReferenceType = this.TypeDef.IsReference;
			// Recomputed after the loop because a params parameter counts as optional even without
			// a default; the assignment at the top of Analyse only considered DefaultValue.
			this.IsOptional = (this.DefaultValue != null || this._isParams);
		}
		private bool ContainsAttribute(List<string> attributes, string attribute)
		{
			foreach (string current in attributes)
			{
				if (current == attribute)
				{
					return true;
				}
			}
			return false;
		}
	}
}
