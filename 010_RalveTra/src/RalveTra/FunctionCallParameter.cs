/*
 * Describes one argument passed to a function call: its name, evaluated value and attribute words.
 * Analyse must run after Value is set, since it reads Value.TypeDef to fill TypeName and
 * IsReferenceType and turns the attributes into a Direction. Clone then reproduces that analysed
 * state.
 */
using System.Collections.Generic;
namespace RalveTra
{
	public class FunctionCallParameter
	{
		public string Name;

		public VariableValue Value;

		public List<string> Attributes = new List<string>();

		private bool _isReferenceType;

		private EParameterDirection _direction;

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

		/// <summary>
		/// Direction starts as In, and each "out" or "inout" overwrites it, so the last one listed
		/// wins: ["inout", "out"] gives Out.
		/// </summary>
		public void Analyse()
		{
			this.TypeName = this.Value.TypeDef.TypeName;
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
			}
			this.IsReferenceType = this.Value.TypeDef.IsReference;
		}
		public RalveTra.FunctionCallParameter Clone()
		{
			RalveTra.FunctionCallParameter functionCallParameter = new RalveTra.FunctionCallParameter();
			// A fresh attribute list is filled, so later changes to either parameter's list do not
			// affect the other.
			functionCallParameter.Attributes = new List<string>();
			for (int i = 0; i < this.Attributes.Count; i++)
			{
				functionCallParameter.Attributes.Add(this.Attributes[i]);
			}
			functionCallParameter.Direction = this.Direction;
			functionCallParameter.IsReferenceType = this.IsReferenceType;
			functionCallParameter.Name = this.Name;
			functionCallParameter.TypeName = this.TypeName;
			functionCallParameter.Value = this.Value;
			return functionCallParameter;
		}
	}
}
