/*
 * Exposes the count-up clock to scripts as functions under the path
 * "modules.workbench.frames.content.CountUpClock". RegisterModules pairs each function name and
 * its typed parameter list with a handler. Each handler reads its arguments from the parameters
 * list by position, converts them with the Cast methods and forwards them to CsExtension. Clocks
 * are addressed by the string id that CreateContent returns, so a script must create a clock first
 * and pass that id as contentId to every other function. Handlers that only change a clock return
 * null, while CreateContent and GetTicks wrap their result in a typed value.
 */
namespace ClockContent.CountUpClock
{
    public static class BrileDexExtension
    {
        /// <summary>
        /// Registers seven functions. The position of each entry in a parameter list is the index
        /// the matching handler reads, so adding or reordering a parameter means changing both
        /// places.
        /// </summary>
        public static void RegisterModules()
        {



            // CreateContent takes the font color, the font name, the format string for the clock
            // text and the vertical and horizontal alignment names, all as strings that
            // CsExtension parses later.
            var args = new System.Collections.Generic.List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ElementName="fontColorName", ElementType="string", ElementDocumentation=""} ,
                new RalveTra.DocumentedParameter(){ElementName="fontName", ElementType="string", ElementDocumentation=""} ,
                new RalveTra.DocumentedParameter(){ElementName="textFormatter", ElementType="string", ElementDocumentation=""} ,
                new RalveTra.DocumentedParameter(){ElementName="vAlignName", ElementType="string", ElementDocumentation=""} ,
                new RalveTra.DocumentedParameter(){ElementName="hAlignName", ElementType="string", ElementDocumentation=""},
            };

            
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames.content.CountUpClock", new RalveTra.Documented() { ElementName = "CreateContent", ElementDocumentation = "" }, args.ToArray(), Hnd_CreateContent);


            // The same variable is reused for each function; ToArray is called before each
            // reassignment, so each registration keeps its own array.
            args = new System.Collections.Generic.List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ElementName="contentId", ElementType="string", ElementDocumentation=""} ,
                new RalveTra.DocumentedParameter(){ElementName="minMilliseconds", ElementType="int", ElementDocumentation=""} ,
                new RalveTra.DocumentedParameter(){ElementName="linkedAction", ElementType="string", ElementDocumentation=""},
            };


            // Scripts give the event threshold in milliseconds, not ticks; Hnd_AddEvent converts
            // it before it reaches the clock.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames.content.CountUpClock", new RalveTra.Documented() { ElementName = "AddEvent", ElementDocumentation = "" }, args.ToArray(), Hnd_AddEvent);



            args = new System.Collections.Generic.List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ElementName="contentId", ElementType="string", ElementDocumentation=""} ,
            };


            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames.content.CountUpClock", new RalveTra.Documented() { ElementName = "Stop", ElementDocumentation = "" }, args.ToArray(), Hnd_Stop);


            args = new System.Collections.Generic.List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ElementName="contentId", ElementType="string", ElementDocumentation=""} ,
                new RalveTra.DocumentedParameter(){ElementName="paused", ElementType="bool", ElementDocumentation=""} ,
            };


            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames.content.CountUpClock", new RalveTra.Documented() { ElementName = "SetPaused", ElementDocumentation = "" }, args.ToArray(), Hnd_SetPaused);

            args = new System.Collections.Generic.List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ElementName="contentId", ElementType="string", ElementDocumentation=""} ,
                new RalveTra.DocumentedParameter(){ElementName="format", ElementType="string", ElementDocumentation=""} ,
            };


            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames.content.CountUpClock", new RalveTra.Documented() { ElementName = "ChangeFormat", ElementDocumentation = "" }, args.ToArray(), Hnd_ChangeFormat);


            args = new System.Collections.Generic.List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ElementName="contentId", ElementType="string", ElementDocumentation=""} ,
                new RalveTra.DocumentedParameter(){ElementName="ticks", ElementType="long", ElementDocumentation=""} ,
            };


            // SetTicks and GetTicks work in raw ticks, unlike AddEvent, so a script that mixes
            // them with AddEvent must multiply milliseconds by 10,000 itself.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames.content.CountUpClock", new RalveTra.Documented() { ElementName = "SetTicks", ElementDocumentation = "" }, args.ToArray(), Hnd_SetTicks);



            args = new System.Collections.Generic.List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ElementName="contentId", ElementType="string", ElementDocumentation=""} ,
            };


            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames.content.CountUpClock", new RalveTra.Documented() { ElementName = "GetTicks", ElementDocumentation = "" }, args.ToArray(), Hnd_GetTicks);

        }

        /// <summary>
        /// Reads the five strings in registration order and returns the new clock's id as a string
        /// value, which the script must keep for every later call.
        /// </summary>
        public static RalveTra.VariableValue Hnd_CreateContent(string method, System.Collections.Generic.List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            var fontColorName = parameters[0].CastToString();
            var fontName = parameters[1].CastToString();

            var textFormatter = parameters[2].CastToString();

            var vAlignName = parameters[3].CastToString();

            var hAlignName = parameters[4].CastToString();

            var cID = CsExtension.CreateContent(fontColorName, fontName, textFormatter, vAlignName, hAlignName);
            var ret = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
            ret.SetValue(cID);
            return ret;
        }

        public static RalveTra.VariableValue Hnd_AddEvent(string method, System.Collections.Generic.List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            var cID = parameters[0].CastToString();
            var minMiliSeconds = parameters[1].CastToInt();
            var linkedAction = parameters[2].CastToString();
            // TimeSpan ticks are 100 ns, so one millisecond is 10,000 ticks; for example 1500 ms
            // becomes 15,000,000 ticks. The multiplication is done in long, so even the largest
            // int value fits without overflow.
            CsExtension.AddEvent(cID, 10000L * minMiliSeconds, linkedAction);
            // Null is the result for functions that produce no value.
            return null;

        }

        public static RalveTra.VariableValue Hnd_Stop(string method, System.Collections.Generic.List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            var cID = parameters[0].CastToString();
            // If the id does not yield a clock content, CsExtension returns without doing
            // anything, so this call has no visible effect in that case.
            CsExtension.Stop(cID);
            return null;
        }

        public static RalveTra.VariableValue Hnd_SetPaused(string method, System.Collections.Generic.List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            var cID = parameters[0].CastToString();
            var paused = parameters[1].CastToBool();
            // Pausing only stops counting and event firing; the count is kept and resumes from the
            // same value when paused is set back to false.
            CsExtension.SetPaused(cID,paused);
            return null;
        }

        public static RalveTra.VariableValue Hnd_ChangeFormat(string method, System.Collections.Generic.List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            var cID = parameters[0].CastToString();
            var format = parameters[1].CastToString();
            // The new format is used the next time the clock rebuilds its text, on the next update
            // or measure.
            CsExtension.ChangeFormat(cID, format);
            return null;
        }

        public static RalveTra.VariableValue Hnd_SetTicks(string method, System.Collections.Generic.List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            var cID = parameters[0].CastToString();
            var ticks = parameters[1].CastToLong();
            // The displayed text changes on the next update, and any event whose threshold is at
            // or below the new value fires then, unless the clock is paused or stopped.
            CsExtension.SetTicks(cID, ticks);
            return null;
        }

        public static RalveTra.VariableValue Hnd_GetTicks(string method, System.Collections.Generic.List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            var cID = parameters[0].CastToString();
            // Returns 0 when the id does not yield a clock, so 0 can also mean that no clock was
            // found.
            var ticks = CsExtension.GetTicks(cID);

            var rv = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("long"));
            rv.SetValue(ticks);
            return rv;
        }
    }
}
