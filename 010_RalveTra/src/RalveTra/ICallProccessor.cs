/*
 * A processor that can be invoked with parameters and can get or set named values.
 */
using RalveTra.CCTypes;

using System.Collections.Generic;

namespace RalveTra
{
  public interface ICallProccessor
  {
    VariableValue Process(List<VariableValue> parameters);
    VariableValue Get(string name);
    VariableValue Set(string name, VariableValue value);
  }
}
