/*
 * Hooks the clock into the script system: registers the namespace path one level at a time, from
 * "modules" down to "modules.workbench.frames.content.CountUpClock", and then registers the clock
 * functions under that full path.
 */
namespace ClockContent.CountUpClock
{
    public class Registar : GuiCommons.ICCupExtension
    {
        public void Register()
        {
            {
                // Each block registers a path that extends the previous one, so every parent
                // exists before its child.
                var d = new RalveTra.Documented()
                {
                    ElementName = "modules",
                    ElementDocumentation = ""
                };

                BrileDexManager.Solver.Instance.RegisterNamespace(d);
            }
            {
                var d = new RalveTra.Documented()
                {
                    ElementName = "modules.workbench",
                    ElementDocumentation = ""
                };

                BrileDexManager.Solver.Instance.RegisterNamespace(d);
            }

            {
                var d = new RalveTra.Documented()
                {
                    ElementName = "modules.workbench.frames",
                    ElementDocumentation = ""
                };
                BrileDexManager.Solver.Instance.RegisterNamespace(d);
            }

            {
                var d = new RalveTra.Documented()
                {
                    ElementName = "modules.workbench.frames.content",
                    ElementDocumentation = ""
                };
                BrileDexManager.Solver.Instance.RegisterNamespace(d);
            }

            {
                var d = new RalveTra.Documented()
                {
                    ElementName = "modules.workbench.frames.content.CountUpClock",
                    ElementDocumentation = ""
                };
                BrileDexManager.Solver.Instance.RegisterNamespace(d);
            }

            // Called last, so the functions are registered after the namespace they are placed in.
            BrileDexExtension.RegisterModules();
        }
    }
}
