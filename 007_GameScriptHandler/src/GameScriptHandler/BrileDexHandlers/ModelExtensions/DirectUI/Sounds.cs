/*
 * Exposes sound playback to scripts under "modules.ui", registering playSound five times with
 * different parameter lists, plus stopSound, playSong and stopSong. Handlers check how many
 * arguments arrived and fill in the missing ones with defaults (volume 1.0, loop false). They then
 * call PlaySound or StopSound on the Instance imported from Engine3DProxy.Singleton. playSong and
 * stopSong share the fixed instance id "background-song", which ties the two calls together.
 */
using System.Collections.Generic;
using System.Threading;
using RalveTra;
using BrileDexManager;
using static Engine3DProxy.Singleton;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.DirectUI
{
    public static class Sounds
    {
        public static void RegisterModules()
        {
            List<DocumentedParameter> pList = new List<DocumentedParameter>() {
                new DocumentedParameter() { ElementName = "cmName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "trackId", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "volume", ElementType = "float", ElementDocumentation = "" },
            };
            // The name playSound is reused for five registrations. This three-parameter form and
            // the two-parameter one below go to Hnd_playSound, which picks the volume by argument
            // count.
            Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "playSound", ElementDocumentation = "" }, pList.ToArray(), Hnd_playSound);

            pList = new List<DocumentedParameter>() {
                new DocumentedParameter() { ElementName = "cmName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "trackId", ElementType = "string", ElementDocumentation = "" },
            };
            // Without a volume, Hnd_playSound sees Count 2 and passes 1.0f.
            Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "playSound", ElementDocumentation = "" }, pList.ToArray(), Hnd_playSound);

            pList = new List<DocumentedParameter>() {
                new DocumentedParameter() { ElementName = "cmName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "trackId", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "volume", ElementType = "float", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "loop", ElementType = "bool", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "instanceId", ElementType = "string", ElementDocumentation = "" },
            };
            // The full form, handled by Hnd_playSoundInstance: with all five arguments, index 3 is
            // the loop flag and index 4 the instance id.
            Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "playSound", ElementDocumentation = "" }, pList.ToArray(), Hnd_playSoundInstance);

            pList = new List<DocumentedParameter>() {
                new DocumentedParameter() { ElementName = "cmName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "trackId", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "volume", ElementType = "float", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "instanceId", ElementType = "string", ElementDocumentation = "" },
            };
            // With four arguments, Hnd_playSoundInstance takes the Count > 3 branch, reads the id
            // from index 3 and sets loop to false.
            Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "playSound", ElementDocumentation = "" }, pList.ToArray(), Hnd_playSoundInstance);

            pList = new List<DocumentedParameter>() {
                new DocumentedParameter() { ElementName = "cmName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "trackId", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "instanceId", ElementType = "string", ElementDocumentation = "" },
            };
            // Same parameter count as the form at the first playSound registration, but index 2 is
            // declared string here and float there. Hnd_playSoundInstance reads index 2 as the
            // instance id, with volume 1.0f and loop false.
            Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "playSound", ElementDocumentation = "" }, pList.ToArray(), Hnd_playSoundInstance);

            pList = new List<DocumentedParameter>() {
                new DocumentedParameter() { ElementName = "instanceId", ElementType = "string", ElementDocumentation = "" },
            };
            // stopSound takes only an instance id, the same kind of value the instance forms of
            // playSound pass to PlaySound.
            Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "stopSound", ElementDocumentation = "" }, pList.ToArray(), Hnd_stopSoundInstance);

            pList = new List<DocumentedParameter>() {
                new DocumentedParameter() { ElementName = "cmName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "trackId", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "loop", ElementType = "bool", ElementDocumentation = "" },
            };
            // playSong has no volume or instance id parameter; Hnd_playSong supplies volume 1.0f
            // and a fixed id.
            Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "playSong", ElementDocumentation = "" }, pList.ToArray(), Hnd_playSong);

            pList = new List<DocumentedParameter>() {
            };
            // Takes no arguments: the handler stops the fixed id used by playSong.
            Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "stopSong", ElementDocumentation = "" }, pList.ToArray(), Hnd_stopSong);
        }

        public static VariableValue Hnd_playSound(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // A Count above 2 means a volume was given. For example, ("ui", "click", 0.5) plays at
            // 0.5, while ("ui", "click") plays at 1.0f.
            if (parameters.Count > 2)
                Instance.PlaySound(parameters[0].CastToString(), parameters[1].CastToString(), parameters[2].CastToFloat());
            else
                Instance.PlaySound(parameters[0].CastToString(), parameters[1].CastToString(), 1.0f);
            return null;
        }

        public static VariableValue Hnd_playSoundInstance(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Branches on argument count, highest first. With 5, it reads volume, loop and id from
            // indices 2 to 4. With 4, it reads volume at 2 and id at 3, with loop false. With 3,
            // it takes the id from index 2, with volume 1.0f and loop false. Fewer than three
            // arguments would make the indexer throw.
            if (parameters.Count > 4)
                Instance.PlaySound(parameters[0].CastToString(), parameters[1].CastToString(), parameters[2].CastToFloat(), parameters[3].CastToBool(), parameters[4].CastToString());
            else if (parameters.Count > 3)
                Instance.PlaySound(parameters[0].CastToString(), parameters[1].CastToString(), parameters[2].CastToFloat(), false, parameters[3].CastToString());
            else
                Instance.PlaySound(parameters[0].CastToString(), parameters[1].CastToString(), 1.0f, false, parameters[2].CastToString());
            return null;
        }

        public static VariableValue Hnd_stopSoundInstance(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            Instance.StopSound(parameters[0].CastToString());
            return null;
        }

        public static VariableValue Hnd_playSong(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // The instance id "background-song" must match the literal in Hnd_stopSong. A script
            // that passes that id to an instance form of playSound uses the same id that stopSong
            // passes to StopSound.
            Instance.PlaySound(parameters[0].CastToString(), parameters[1].CastToString(), 1.0f, parameters[2].CastToBool(), "background-song");
            return null;
        }

        public static VariableValue Hnd_stopSong(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            Instance.StopSound("background-song");
            return null;
        }
    }
}
