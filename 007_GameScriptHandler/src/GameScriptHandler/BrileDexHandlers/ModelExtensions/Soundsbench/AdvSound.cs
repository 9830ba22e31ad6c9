/*
 * Connects script commands in the modules.soundsbench.advSound namespace to the static methods of
 * the sound module class that has the same name. RegisterModules has to run first, because the
 * handlers can only be reached through the solver entries it creates. Each entry pairs a command
 * name with an ordered parameter list, and that order fixes the index each handler reads. Every
 * handler casts its positional arguments with the CastTo methods, passes them to the module, and
 * returns null rather than a script value.
 */
using System.Collections.Generic;
using System.Linq;
using RalveTra;
using BrileDexManager;
using System.Threading;
using GameScriptHandler.Modules.Soundsbench;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Soundsbench
{
    static class AdvSound
    {
        /// <summary>
        /// Registers six commands that share one namespace string. Each call gets its own parameter
        /// list, so a change to one command's list does not affect the others.
        /// </summary>
        public static void RegisterModules()
        {

            List<DocumentedParameter> doc;
            // The order of entries here has to match the indexes in Hnd_AddSound (channel at 0
            // through delayLinkedAction at 7). Reordering one side without the other would feed,
            // for example, the volume into the loop flag.
            doc = new List<DocumentedParameter>
            {
            new DocumentedParameter() { ElementName = "channel", ElementType = "string", ElementDocumentation = "" },
            new DocumentedParameter() { ElementName = "cmName", ElementType = "string", ElementDocumentation = "" },
            new DocumentedParameter() { ElementName = "resourceId", ElementType = "string", ElementDocumentation = "" },
            new DocumentedParameter() { ElementName = "volume", ElementType = "float", ElementDocumentation = "" },
            new DocumentedParameter() { ElementName = "loop", ElementType = "bool", ElementDocumentation = "" },
            new DocumentedParameter() { ElementName = "delayStart", ElementType = "int", ElementDocumentation = "" },
            new DocumentedParameter() { ElementName = "linkedAction", ElementType = "string", ElementDocumentation = "" },
            new DocumentedParameter() { ElementName = "delayLinkedAction", ElementType = "int", ElementDocumentation = "" }

            };
            // doc.ToArray() copies the list into a new array, so pointing doc at a fresh list for
            // the next command does not alter what is registered here.
            Solver.Instance.RegisterSolver("modules.soundsbench.advSound", new Documented
            {
                ElementName = "add",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_AddSound);

            doc = new List<DocumentedParameter>
            {
            new DocumentedParameter() { ElementName = "channel", ElementType = "string", ElementDocumentation = "" }
            };
            Solver.Instance.RegisterSolver("modules.soundsbench.advSound", new Documented
            {
                ElementName = "pause",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_PauseSound);

            doc = new List<DocumentedParameter>
            {
            new DocumentedParameter() { ElementName = "channel", ElementType = "string", ElementDocumentation = "" }
            };
            Solver.Instance.RegisterSolver("modules.soundsbench.advSound", new Documented
            {
                ElementName = "resume",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_ResumeSound);

            // stop is the only advSound command that takes a bool as its second argument. Its
            // handler reads that bool at index 1.
            doc = new List<DocumentedParameter>
            {
            new DocumentedParameter() { ElementName = "channel", ElementType = "string", ElementDocumentation = "" },
            new DocumentedParameter() { ElementName = "fireLinkedAction", ElementType = "bool", ElementDocumentation = "" }
            };
            Solver.Instance.RegisterSolver("modules.soundsbench.advSound", new Documented
            {
                ElementName = "stop",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_StopSound);

            // This entry and setMute name their first parameter identifier, while the other
            // commands call it channel.
            doc = new List<DocumentedParameter>
            {
            new DocumentedParameter() { ElementName = "identifier", ElementType = "string", ElementDocumentation = "" },
            new DocumentedParameter() { ElementName = "volume", ElementType = "float", ElementDocumentation = "" }
            };
            Solver.Instance.RegisterSolver("modules.soundsbench.advSound", new Documented
            {
                ElementName = "setVolume",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_SetVolume);


            doc = new List<DocumentedParameter>
            {
            new DocumentedParameter() { ElementName = "identifier", ElementType = "string", ElementDocumentation = "" },
            new DocumentedParameter() { ElementName = "mute", ElementType = "bool", ElementDocumentation = "" }
            };
            Solver.Instance.RegisterSolver("modules.soundsbench.advSound", new Documented
            {
                ElementName = "setMute",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_SetMute);
        }


        /// <summary>
        /// add(channel, cmName, resourceId, volume, loop, delayStart, linkedAction, delayLinkedAction)
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_AddSound(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Arguments are read strictly by position. A list with fewer than eight items makes
            // the List indexer throw ArgumentOutOfRangeException before any sound is added.
            string chnl = parameters[0].CastToString();
            string cmName = parameters[1].CastToString();
            string resId = parameters[2].CastToString();
            float vol = parameters[3].CastToFloat();
            bool loop = parameters[4].CastToBool();
            // Both delays are read as ints and passed through unchanged. Their unit and meaning
            // are left to the module method.
            int delayStart = parameters[5].CastToInt();
            string linkedAction = parameters[6].CastToString();
            int delayLinkedAction = parameters[7].CastToInt();

            // The global:: prefix is needed because this handler class is also named AdvSound.
            // Inside it, an unqualified AdvSound would resolve to the handler class and not to the
            // module class.
            global::GameScriptHandler.Modules.Soundsbench.AdvSound.AddSound(chnl, cmName, resId, vol, loop, delayStart, linkedAction, delayLinkedAction);
            // Returns null, so the command gives the script no value object.
            return null;
        }


        /// <summary>
        /// pause(channel)
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_PauseSound(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Only index 0 is read, so the channel is the whole input to pausing.
            string chnlId = parameters[0].CastToString();
            global::GameScriptHandler.Modules.Soundsbench.AdvSound.PauseSound(chnlId);
            return null;
        }


        /// <summary>
        /// resume(channel)
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_ResumeSound(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // The channel string at index 0 is all the module gets for resuming.
            string chnlId = parameters[0].CastToString();
            global::GameScriptHandler.Modules.Soundsbench.AdvSound.ResumeSound(chnlId);
            return null;
        }

        /// <summary>
        /// stop(channel, fireLinkedAction)
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_StopSound(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string chnlId = parameters[0].CastToString();
            // The bool at index 1 becomes StopSound's second argument. The module decides what it
            // does with it.
            bool fireLinkedAction = parameters[1].CastToBool();
            global::GameScriptHandler.Modules.Soundsbench.AdvSound.StopSound(chnlId, fireLinkedAction);
            return null;
        }


        public static VariableValue Hnd_SetVolume(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string chnlId = parameters[0].CastToString();
            // Index 1 is cast to float and handed to SetBenchVolume, and the handler returns null.
            float val = parameters[1].CastToFloat();
            global::GameScriptHandler.Modules.Soundsbench.AdvSound.SetBenchVolume(val);
            return null;
        }


        public static VariableValue Hnd_SetMute(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string chnlId = parameters[0].CastToString();
            // Index 1 is cast to bool and handed to SetMute, and the handler returns null.
            bool val = parameters[1].CastToBool();
            global::GameScriptHandler.Modules.Soundsbench.AdvSound.SetMute(val);
            return null;
        }

    }
}
