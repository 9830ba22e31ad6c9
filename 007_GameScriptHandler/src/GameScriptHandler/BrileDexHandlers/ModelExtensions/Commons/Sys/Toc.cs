/*
 * Registers the system-level script functions: OS queries, script-cache control, file access
 * inside the data folder, timing, sleeping, opening URLs and folder lookups. Toc.RegisterModules
 * is the entry point. It first calls RegisterModules on the sibling groups, including OS and
 * ScriptsCache defined here, then binds its own functions under "modules.sys", the group OS also
 * uses. Each handler takes its arguments as a positional VariableValue list and either wraps a
 * result in a VariableValue or returns null. scriptExists, deleteResource and readFile pass names
 * through CombineDataPath, which throws for any path that resolves outside
 * SysConfig.Main.DataFolder.
 */
using RalveTra;
using BrileDexManager;
using GameData;
using GuiCommons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using AlvavioReader;
using Engine3DProxy.Helpers;
using System.Diagnostics;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons.Sys
{
    /// <summary>
    /// Answers two platform questions by asking GuiCommons.Singleton.Instance.Game; neither
    /// function takes arguments, so both register an empty parameter list.
    /// </summary>
    static class OS
    {
        public static void RegisterModules()
        {
            var Params = new List<DocumentedParameter>();

            // getOS goes into the "modules.sys" group, the same one Toc's own functions use,
            // rather than a separate OS group.
            Solver.Instance.RegisterSolver("modules.sys", new() { ElementName = "getOS", ElementDocumentation = "" }, Params.ToArray(), (method, parameters, ct, threadId) => { return Hnd_GetOS(method, parameters, ct, threadId); });

            Params = new List<DocumentedParameter>();

            Solver.Instance.RegisterSolver("modules.sys", new() { ElementName = "isMouseOS", ElementDocumentation = "" }, Params.ToArray(), (method, parameters, ct, threadId) => { return Hnd_IsMouseOS(method, parameters, ct, threadId); });


        }

        /// <summary>
        /// Wraps the name from GetOSName as a script string; the text is not mapped here.
        /// </summary>
        public static VariableValue Hnd_GetOS(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            return VariableValue.FromString(GuiCommons.Singleton.Instance.Game.GetOSName());
        }

        /// <summary>
        /// Returns a script bool taken directly from the game object's IsMouseOS.
        /// </summary>
        public static VariableValue Hnd_IsMouseOS(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            return VariableValue.FromBool(GuiCommons.Singleton.Instance.Game.IsMouseOS());
        }
    }

    /// <summary>
    /// Gives scripts access to the ScriptCaller.Instance cache by fileAddress; each handler passes
    /// the caller's CancellationToken and threadId on unchanged.
    /// </summary>
    static class ScriptsCache
    {
        public static void RegisterModules()
        {
            var Params = new List<DocumentedParameter>() {
                    new() { ElementName = "fileAddress", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "fileContent", ElementType = "string", ElementDocumentation = "" }
                    };

            // addToCache is the only one of the four that takes the script text as an argument;
            // the other three take just the address.
            Solver.Instance.RegisterSolver("modules.scriptCache", new() { ElementName = "addToCache", ElementDocumentation = "" }, Params.ToArray(), (method, parameters, ct, threadId) => { return Hnd_addToCache(method, parameters, ct, threadId); });


            Params = new List<DocumentedParameter>() {
                    new() { ElementName = "fileAddress", ElementType = "string", ElementDocumentation = "" }
                    };

            Solver.Instance.RegisterSolver("modules.scriptCache", new() { ElementName = "ensureScriptCached", ElementDocumentation = "" }, Params.ToArray(), (method, parameters, ct, threadId) => { return Hnd_ensureScriptCached(method, parameters, ct, threadId); });


            Params = new List<DocumentedParameter>() {
                    new() { ElementName = "fileAddress", ElementType = "string", ElementDocumentation = "" }
                    };

            Solver.Instance.RegisterSolver("modules.scriptCache", new() { ElementName = "removeFromCache", ElementDocumentation = "" }, Params.ToArray(), (method, parameters, ct, threadId) => { return Hnd_removeFromCache(method, parameters, ct, threadId); });


            Params = new List<DocumentedParameter>() {
                    new() { ElementName = "fileAddress", ElementType = "string", ElementDocumentation = "" }
                    };

            Solver.Instance.RegisterSolver("modules.scriptCache", new() { ElementName = "isAlreadyCached", ElementDocumentation = "" }, Params.ToArray(), (method, parameters, ct, threadId) => { return Hnd_isAlreadyCached(method, parameters, ct, threadId); });
        }

        /// <summary>
        /// Passes address and content to LoadFromContent and returns null; what happens for an
        /// address already cached is decided by ScriptCaller.
        /// </summary>
        public static VariableValue Hnd_addToCache(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var fileAddress = parameters[0].CastToString();
            var fileContent = parameters[1].CastToString();

            ScriptCaller.Instance.LoadFromContent(fileAddress, fileContent, ct, threadId);

            return null;
        }

        /// <summary>
        /// Delegates to EnsureScriptCached and returns null; unlike isAlreadyCached, it reports
        /// nothing back to the script.
        /// </summary>
        public static VariableValue Hnd_ensureScriptCached(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var fileAddress = parameters[0].CastToString();

            ScriptCaller.Instance.EnsureScriptCached(fileAddress, ct, threadId);

            return null;
        }

        /// <summary>
        /// Delegates removal of fileAddress to RemFromCache and returns null.
        /// </summary>
        public static VariableValue Hnd_removeFromCache(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var fileAddress = parameters[0].CastToString();

            ScriptCaller.Instance.RemFromCache(fileAddress, ct, threadId);

            return null;
        }

        /// <summary>
        /// Wraps ScriptCaller's answer with FromBool so the script gets a bool it can branch on.
        /// </summary>
        public static VariableValue Hnd_isAlreadyCached(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var fileAddress = parameters[0].CastToString();

            return VariableValue.FromBool(ScriptCaller.Instance.IsAlreadyCached(fileAddress, ct, threadId));
        }
    }

    /// <summary>
    /// Root of the system registrations: one call to its RegisterModules registers every group
    /// listed at its start plus its own functions.
    /// </summary>
    static class Toc
    {
        public static void RegisterModules()
        {
            // The group registrations run before Toc's own, so all of these names are bound by the
            // time this method returns.
            AppOrContainer.RegisterModules();
            OS.RegisterModules();
            ScriptsCache.RegisterModules();
            Web.RegisterModules();
            Debugger.RegisterModules();
            Developer.RegisterModules();

            var Params = new List<DocumentedParameter>() {
                    new() { ElementName = "fileName", ElementType = "string", ElementDocumentation = "" }
                    };

            Solver.Instance.RegisterSolver("modules.sys", new() { ElementName = "scriptExists", ElementDocumentation = "" }, Params.ToArray(), (method, parameters, ct, threadId) => { return Hnd_scriptExists(method, parameters, ct, threadId); });


            Params = new List<DocumentedParameter>() {
                    new() { ElementName = "fileName", ElementType = "string", ElementDocumentation = "" }
                    };

            Solver.Instance.RegisterSolver("modules.sys", new() { ElementName = "deleteResource", ElementDocumentation = "" }, Params.ToArray(), (method, parameters, ct, threadId) => { return Hnd_deleteResource(method, parameters, ct, threadId); });


            Params = new List<DocumentedParameter>() {
                    };

            Solver.Instance.RegisterSolver("modules.sys", new() { ElementName = "getTimestamp", ElementDocumentation = "" }, Params.ToArray(), (method, parameters, ct, threadId) => { return Hnd_getTimestamp(method, parameters, ct, threadId); });


            Params = new List<DocumentedParameter>() {
                    new() { ElementName = "fileName", ElementType = "string", ElementDocumentation = "" }
                    };

            Solver.Instance.RegisterSolver("modules.sys", new() { ElementName = "readFile", ElementDocumentation = "" }, Params.ToArray(), (method, parameters, ct, threadId) => { return Hnd_readFile(method, parameters, ct, threadId); });


            Params = new List<DocumentedParameter>() {
                    };

            Solver.Instance.RegisterSolver("modules.sys", new() { ElementName = "getLicenseHash", ElementDocumentation = "" }, Params.ToArray(), (method, parameters, ct, threadId) => { return Hnd_GetLicenseHash(method, parameters, ct, threadId); });


            Params = new List<DocumentedParameter>() {
                    new() { ElementName = "durationMS", ElementType = "int", ElementDocumentation = "" }
                    };

            Solver.Instance.RegisterSolver("modules.sys", new() { ElementName = "sleep", ElementDocumentation = "" }, Params.ToArray(), (method, parameters, ct, threadId) => { return Hnd_Sleep(method, parameters, ct, threadId); });


            // The second sleep form adds cancellationTokenId; both forms reach Hnd_Sleep, which
            // tells them apart by parameters.Count.
            Params = new List<DocumentedParameter>() {
                    new() { ElementName = "durationMS", ElementType = "int", ElementDocumentation = "" },
                    new() { ElementName = "cancellationTokenId", ElementType = "string", ElementDocumentation = "" }
                    };

            Solver.Instance.RegisterSolver("modules.sys", new() { ElementName = "sleep", ElementDocumentation = "" }, Params.ToArray(), (method, parameters, ct, threadId) => { return Hnd_Sleep(method, parameters, ct, threadId); });


            Params = new List<DocumentedParameter>() {
                    new() { ElementName = "url", ElementType = "string", ElementDocumentation = "" }
                    };

            Solver.Instance.RegisterSolver("modules.sys", new() { ElementName = "openUrl", ElementDocumentation = "" }, Params.ToArray(), (method, parameters, ct, threadId) => { return Hnd_openUrl(method, parameters, ct, threadId); });

            // Params = new() gives an empty list, the same as the explicit empty initializers
            // above.
            Params = new();
            Solver.Instance.RegisterSolver("modules.sys", new() { ElementName = "getScreenshotsFolder", ElementDocumentation = "" }, Params.ToArray(), (method, parameters, ct, threadId) => { return Hnd_getScreenshotsFolder(method, parameters, ct, threadId); });

            Params = new();
            // Scripts reach Hnd_getSavegamesFolder through the registered name getSavegameFsolder,
            // exactly as written.
            Solver.Instance.RegisterSolver("modules.sys", new() { ElementName = "getSavegameFsolder", ElementDocumentation = "" }, Params.ToArray(), (method, parameters, ct, threadId) => { return Hnd_getSavegamesFolder(method, parameters, ct, threadId); });
        }

        /// <summary>
        /// Appends the .c-cup extension, so scripts pass a bare name: "intro" is checked as
        /// intro.c-cup inside the data folder. A name that leads outside the data folder throws
        /// from CombineDataPath rather than returning false.
        /// </summary>
        public static VariableValue Hnd_scriptExists(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string fileName = parameters[0].CastToString() + ".c-cup";
            bool fileExists = FileHelper.FileExists(CombineDataPath(fileName));
            var ret = new VariableValue(new ValueTypeDef("bool"));
            ret.SetValue(fileExists);
            return ret;
        }

        /// <summary>
        /// Deletes through AlvavioReader.AdvResourceDelete after CombineDataPath has checked the
        /// path; unlike scriptExists, it adds no extension.
        /// </summary>
        public static VariableValue Hnd_deleteResource(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string fileName = parameters[0].CastToString();
            AlvavioReader.AlvavioReader.AdvResourceDelete(CombineDataPath(fileName));
            return null;
            
        }

        /// <summary>
        /// Formats local time as 24-hour hours, minutes, seconds and three-digit milliseconds, with
        /// no date part, so values only order correctly within one day.
        /// </summary>
        public static VariableValue Hnd_getTimestamp(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string res = DateTime.Now.ToString("HH:mm:ss.fff");
            var ret = new VariableValue(new ValueTypeDef("string"));
            ret.SetValue(res);
            return ret;
        }

        /// <summary>
        /// Reads the file content with FileHelper.DoReadFile and returns it as a script string; the
        /// name is used as given, with no extension added.
        /// </summary>
        public static VariableValue Hnd_readFile(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string fileName = parameters[0].CastToString();

            string content = FileHelper.DoReadFile(CombineDataPath(fileName));

            var ret = new VariableValue(new ValueTypeDef("string"));
            ret.SetValue(content);
            return ret;
        }

        /// <summary>
        /// Joins fileName to SysConfig.Main.DataFolder and throws UnauthorizedAccessException if
        /// the resolved path leaves that folder; on success it returns the joined path, not the
        /// normalised full path.
        /// </summary>
        private static string CombineDataPath(string fileName)
        {
            string dataFolder = SysConfig.Main.DataFolder;
            string combined = Path.Combine(dataFolder, fileName);
            // The base gets exactly one trailing separator, so the prefix test needs a real folder
            // boundary: with base Data, a path resolving to the sibling DataOld/x fails while
            // Data/x passes. An empty data folder means the current directory, and the comparison
            // ignores letter case.
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(dataFolder) ? "." : dataFolder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath collapses .. segments, so "../notes.txt" resolves to the data folder's
            // parent and fails the check. A rooted fileName replaces the data folder in
            // Path.Combine and is caught the same way.
            string full = Path.GetFullPath(combined);
            if (!full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("Path is outside the data folder.");
            return combined;
        }

        /// <summary>
        /// Returns the game object's license hash unchanged, as a script string.
        /// </summary>
        public static VariableValue Hnd_GetLicenseHash(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            return VariableValue.FromString(GuiCommons.Singleton.Instance.Game.GetLicenseHash());
        }

        /// <summary>
        /// Blocks the calling thread for durationMS milliseconds by waiting on Task.Delay. With a
        /// second argument, the id is looked up in GameData's ThreadCancellationSources, so
        /// cancelling that source from elsewhere ends the sleep early. The exception from the
        /// cancelled wait is caught, and the call returns null just as after a full wait.
        /// </summary>
        public static VariableValue Hnd_Sleep(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            int durationMS = parameters[0].CastToInt();

            if (parameters.Count > 1)
            {
                var token = parameters[1].CastToString();

                CancellationTokenSource cts;
                if (!GameData.Singleton.Instance.GameData.ThreadCancellationSources.TryGetValue(token, out cts))
                    cts = null;
                try
                {
                    Task.Delay(durationMS, cts.Token).Wait();
                }
                catch {; }
            }
            else
                Task.Delay(durationMS).Wait();

            return null;
        }

        /// <summary>
        /// Passes the script's string unchanged to the game object's OpenUrl and returns null.
        /// </summary>
        public static VariableValue Hnd_openUrl(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var url = parameters[0].CastToString();
            GuiCommons.Singleton.Instance.Game.OpenUrl(url);
            return null;
        }

        /// <summary>
        /// Wraps the path GameDataOps2 reports for screenshots as a script string.
        /// </summary>
        public static VariableValue Hnd_getScreenshotsFolder(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string res = GameData.Singleton.Instance.GameData.GameDataOps2.GetScreenshotsFolder();
            var ret = new VariableValue(new ValueTypeDef("string"));
            ret.SetValue(res);
            return ret;
        }
        
        /// <summary>
        /// Same pattern as the screenshots lookup, but reads GetSavegamesFolder.
        /// </summary>
        public static VariableValue Hnd_getSavegamesFolder(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string res = GameData.Singleton.Instance.GameData.GameDataOps2.GetSavegamesFolder();
            var ret = new VariableValue(new ValueTypeDef("string"));
            ret.SetValue(res);
            return ret;
        }
    }
}
