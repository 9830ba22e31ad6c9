/*
 * Lets a module register its namespaces and functions with a binding solver.
 */
namespace RalveTra
{
  public interface IRegistar
  {
    void RegisterNamespaces(IBindingSolver solver);
    void RegisterModules(IBindingSolver solver);
  }
}
