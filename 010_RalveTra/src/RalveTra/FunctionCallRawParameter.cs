/*
 * Holds a call argument before evaluation, as name and value expressions plus attribute words.
 * Analyse derives the direction and removes duplicate attributes.
 */
using System.Collections.Generic;
using BrileDex.Evaluable;
namespace RalveTra
{
	public class FunctionCallRawParameter
	{
		public IEvaluable EvaluableName;

		public IEvaluable EvaluableValue;

		public List<string> Attributes = new List<string>();

		private EParameterDirection _direction;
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
		/// The last "out" or "inout" sets Direction. The attribute list is rebuilt keeping first
		/// occurrences in order, e.g. ["out", "const", "out"] becomes ["out", "const"].
		/// </summary>
		public void Analyse()
		{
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
				if (!this.ContainsAttribute(list, current))
				{
					list.Add(current);
				}
			}
			this.Attributes = list;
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
