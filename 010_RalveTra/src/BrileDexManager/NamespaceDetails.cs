/*
 * A node of the function registry tree that holds child namespaces and overload lists; both
 * dictionaries are immutable and are replaced whole when they change.
 */
using RalveTra;

using System.Collections.Immutable;

namespace BrileDexManager
{
  internal class NamespaceDetails
  {
    public Documented Documentation;
    /// <summary>
    /// Key is the child namespace name.
    /// </summary>
    public ImmutableDictionary<string, NamespaceDetails> ChildNamespaces = ImmutableDictionary<string, NamespaceDetails>.Empty;
    /// <summary>
    /// Key is the function name.
    /// </summary>
    public ImmutableDictionary<string, ImmutableArray<FunctionDetails>> FunctionDetails = ImmutableDictionary<string, ImmutableArray<FunctionDetails>>.Empty;

    /// <summary>
    /// Makes each name in hierachy, from currentLevel on, exist as a nested child and reuses nodes
    /// that already exist; adding a, b to an empty node creates a and then b under it, and
    /// repeating the call adds nothing.
    /// </summary>
    public void AddChilds(string[] hierachy, int currentLevel)
    {
      if (currentLevel >= hierachy.Length)
        return;

      var key = hierachy[currentLevel];
      if (ChildNamespaces.ContainsKey(key))
      {
        ChildNamespaces[key].AddChilds(hierachy, currentLevel+1);
        return;
      }

      var toAdd = new NamespaceDetails();
      toAdd.Documentation = new Documented { ElementName = key };
      ChildNamespaces = ChildNamespaces.Add(key, toAdd);
      ChildNamespaces[key].AddChilds(hierachy, currentLevel+1);
    }
  }
}
