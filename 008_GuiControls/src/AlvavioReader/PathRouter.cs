/*
 * Process-wide holder of the active path router, which starts as a NullRouter.
 */
using IOBase;

namespace AlvavioReader
{
    public sealed class PathRouter
    {
        private PathRouter() { ActiveRouter = new NullRouter(); }
        
        public static PathRouter Instance { get; } = new PathRouter();

        public IPathRouter ActiveRouter { get; set; }
    }
}
