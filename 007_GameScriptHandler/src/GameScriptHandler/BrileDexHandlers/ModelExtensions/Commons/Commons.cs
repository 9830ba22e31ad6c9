/*
 * Exposes three groups of callable functions under the names modules.cm, modules.saveAndLoad and
 * modules.screens by registering handler delegates with the shared
 * BrileDexManager.Solver.Instance. Each class's RegisterModules builds one DocumentedParameter
 * list per function, and the order of that list fixes the index each handler later reads from its
 * parameters list. When a handler runs, it converts its positional VariableValue arguments with
 * CastToString, CastToInt or CastToBool, or reads the raw inner value. It then forwards them to
 * the matching static method in GameScriptHandler.Modules and either returns null or wraps a
 * boolean result in a VariableValue. The two load handlers also write their payload back into the
 * third argument, which is registered with direction out.
 */
using RalveTra;
using System.Collections.Generic;
using System.Threading;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons
{
    /// <summary>
    /// Holds the modules.cm registrations and their handlers; every handler here only unpacks
    /// string arguments by position and passes them to the method of the same purpose on
    /// GameScriptHandler.Modules.CM, returning null.
    /// </summary>
    static class CM
    {
        /// <summary>
        /// Registers seven functions under modules.cm: ensure, clean, cleanAll, cache, cacheSound,
        /// cacheMusic and textureFromBase64Image. Each RegisterSolver call pairs a Documented name
        /// with a parameter array and the handler delegate that reads those parameters at the same
        /// positions.
        /// </summary>
        public static void RegisterModules()
        {
            // The order of this list is the contract with Hnd_ensure, which reads cmName at index
            // 0 and rootFolder at index 1. Reordering or inserting entries requires the same
            // change in the handler, or the values are swapped silently because both are strings.
            var ensureParamList = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "cmName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "rootFolder", ElementType = "string", ElementDocumentation = "" },
            };

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.cm",
                new Documented() { ElementName = "ensure", ElementDocumentation = "" },
                ensureParamList.ToArray(),
                Hnd_ensure);

            var cleanParamList = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "cmName", ElementType = "string", ElementDocumentation = "" }
            };

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.cm",
                new Documented() { ElementName = "clean", ElementDocumentation = "" },
                cleanParamList.ToArray(),
                Hnd_clean);

            // cleanAll takes no arguments, so an empty list yields a zero-length parameter array
            // rather than null.
            var cleanAllParamList = new List<DocumentedParameter>();

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.cm",
                new Documented() { ElementName = "cleanAll", ElementDocumentation = "" },
                cleanAllParamList.ToArray(),
                Hnd_cleanAll);

            // The script-facing name for this one is cache, with textureId as its second argument,
            // read at index 1 by Hnd_cache.
            var textureParamList = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "cmName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "textureId", ElementType = "string", ElementDocumentation = "" },
            };

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.cm",
                new Documented() { ElementName = "cache", ElementDocumentation = "" },
                textureParamList.ToArray(),
                Hnd_cache);

            var soundParamList = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "cmName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "soundId", ElementType = "string", ElementDocumentation = "" },
            };

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.cm",
                new Documented() { ElementName = "cacheSound", ElementDocumentation = "" },
                soundParamList.ToArray(),
                Hnd_cacheSound);

            var musicParamList = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "cmName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "musicId", ElementType = "string", ElementDocumentation = "" },
            };

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.cm",
                new Documented() { ElementName = "cacheMusic", ElementDocumentation = "" },
                musicParamList.ToArray(),
                Hnd_cacheMusic);

            // Three strings; base64Data holds the encoded image text and is read at index 2 by
            // Hnd_textureFromBase64Image.
            var base64ImgParamList = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "cmName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "textureId", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "base64Data", ElementType = "string", ElementDocumentation = "" },
            };

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.cm",
                new Documented() { ElementName = "textureFromBase64Image", ElementDocumentation = "" },
                base64ImgParamList.ToArray(),
                Hnd_textureFromBase64Image);
        }

        /// <summary>
        /// Reads cmName and rootFolder from positions 0 and 1 and hands both to Modules.CM.Ensure.
        /// If fewer than two arguments arrive, the List indexer throws ArgumentOutOfRangeException
        /// before anything is forwarded.
        /// </summary>
        public static VariableValue Hnd_ensure(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string cmName = parameters[0].CastToString();
            string rootFolder = parameters[1].CastToString();

            GameScriptHandler.Modules.CM.Ensure(cmName, rootFolder);

            return null;
        }

        /// <summary>
        /// Single-argument form: only cmName at index 0 is read and passed to Modules.CM.Clean.
        /// </summary>
        public static VariableValue Hnd_clean(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string cmName = parameters[0].CastToString();

            GameScriptHandler.Modules.CM.Clean(cmName);

            return null;
        }

        /// <summary>
        /// Reads no arguments at all, so the parameters list may be empty; it calls
        /// Modules.CM.CleanAll and returns null.
        /// </summary>
        public static VariableValue Hnd_cleanAll(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            GameScriptHandler.Modules.CM.CleanAll();
            return null;
        }

        /// <summary>
        /// Passes cmName and textureId, indexes 0 and 1, to Modules.CM.Cache.
        /// </summary>
        public static VariableValue Hnd_cache(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string cmName = parameters[0].CastToString();
            string textureId = parameters[1].CastToString();

            GameScriptHandler.Modules.CM.Cache(cmName, textureId);

            return null;
        }

        /// <summary>
        /// Same shape as Hnd_cache: the second argument, registered as soundId, is read into the
        /// local textureId and passed as the second argument of Modules.CM.CacheSound.
        /// </summary>
        public static VariableValue Hnd_cacheSound(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string cmName = parameters[0].CastToString();
            string textureId = parameters[1].CastToString();

            GameScriptHandler.Modules.CM.CacheSound(cmName, textureId);

            return null;
        }

        /// <summary>
        /// As with Hnd_cacheSound, the local textureId actually carries the musicId argument
        /// registered at index 1, and it goes to Modules.CM.CacheMusic.
        /// </summary>
        public static VariableValue Hnd_cacheMusic(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string cmName = parameters[0].CastToString();
            string textureId = parameters[1].CastToString();

            GameScriptHandler.Modules.CM.CacheMusic(cmName, textureId);

            return null;
        }

        /// <summary>
        /// No decoding or validation happens here: the Base64 text at index 2 goes to
        /// Modules.CM.TextureFromBase64Image as a raw string, together with cmName and textureId.
        /// </summary>
        public static VariableValue Hnd_textureFromBase64Image(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string cmName = parameters[0].CastToString();
            string textureId = parameters[1].CastToString();
            string b64Data = parameters[2].CastToString();

            GameScriptHandler.Modules.CM.TextureFromBase64Image(cmName, textureId, b64Data);

            return null;
        }
    }

    static partial class SaveAndLoad
    {
        /// <summary>
        /// Registers seven functions under modules.saveAndLoad: save, saveStream, load, loadStream,
        /// exists, delete and deleteSubfolder. The stream variants declare their data parameter as
        /// MemoryStream. Both load variants mark data with ElementDirection out, so their handlers
        /// write into that argument instead of only returning it.
        /// </summary>
        public static void RegisterModules()
        {
            var saveParamList = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "filename", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "subfolder", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "data", ElementType = "string", ElementDocumentation = "" },
            };

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.saveAndLoad",
                new Documented() { ElementName = "save", ElementDocumentation = "" },
                saveParamList.ToArray(),
                Hnd_save);

            // Same positions as save, but data is declared MemoryStream; Hnd_saveStream reads it
            // as a raw inner value rather than through CastToString.
            var saveStreamParamList = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "filename", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "subfolder", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "data", ElementType = "MemoryStream", ElementDocumentation = "" },
            };

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.saveAndLoad",
                new Documented() { ElementName = "saveStream", ElementDocumentation = "" },
                saveStreamParamList.ToArray(),
                Hnd_saveStream);

            // data is declared out: the caller supplies a variable at index 2, and Hnd_load
            // replaces its contents with the loaded text.
            var loadParamList = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "filename", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "subfolder", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "data", ElementType = "string", ElementDocumentation = "", ElementDirection = "out" },
            };

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.saveAndLoad",
                new Documented() { ElementName = "load", ElementDocumentation = "" },
                loadParamList.ToArray(),
                Hnd_load);

            // Out counterpart of saveStream: Hnd_loadStream puts the loaded MemoryStream into the
            // argument at index 2.
            var loadStreamParamList = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "filename", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "subfolder", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "data", ElementType = "MemoryStream", ElementDocumentation = "", ElementDirection = "out" },
            };

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.saveAndLoad",
                new Documented() { ElementName = "loadStream", ElementDocumentation = "" },
                loadStreamParamList.ToArray(),
                Hnd_loadStream);

            var existsParamList = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "filename", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "subfolder", ElementType = "string", ElementDocumentation = "" },
            };

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.saveAndLoad",
                new Documented() { ElementName = "exists", ElementDocumentation = "" },
                existsParamList.ToArray(),
                Hnd_exists);

            // The script name delete maps to Modules.SaveAndLoad.DeleteFile through Hnd_delete.
            var deleteParamList = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "filename", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "subfolder", ElementType = "string", ElementDocumentation = "" },
            };

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.saveAndLoad",
                new Documented() { ElementName = "delete", ElementDocumentation = "" },
                deleteParamList.ToArray(),
                Hnd_delete);

            // Only a subfolder name, at index 0; the script name deleteSubfolder maps to
            // Modules.SaveAndLoad.DeleteFolder through Hnd_deleteSubfolder.
            var deleteFolderParamList = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "subfolder", ElementType = "string", ElementDocumentation = "" },
            };

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.saveAndLoad",
                new Documented() { ElementName = "deleteSubfolder", ElementDocumentation = "" },
                deleteFolderParamList.ToArray(),
                Hnd_deleteSubfolder);
        }

        /// <summary>
        /// Returns the boolean from Modules.SaveAndLoad.Save wrapped by VariableValue.FromBool, so
        /// the caller receives a success flag rather than null.
        /// </summary>
        public static VariableValue Hnd_save(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string fileName = parameters[0].CastToString();
            string subfolder = parameters[1].CastToString();
            string data = parameters[2].CastToString();

            return VariableValue.FromBool(GameScriptHandler.Modules.SaveAndLoad.Save(fileName, subfolder, data));
        }

        public static VariableValue Hnd_saveStream(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string fileName = parameters[0].CastToString();
            string subfolder = parameters[1].CastToString();
            // The MemoryStream is taken straight from the inner value of the third argument
            // instead of through a Cast helper. A value of another type makes this explicit cast
            // throw InvalidCastException, while a null inner value passes through as null.
            var data = (System.IO.MemoryStream)parameters[2].GetInnerVariable().GetInnerValue();

            return VariableValue.FromBool(GameScriptHandler.Modules.SaveAndLoad.SaveStream(fileName, subfolder, data));
        }

        /// <summary>
        /// Returns success as a new bool VariableValue and delivers the loaded text through
        /// parameters[2], the argument registered as out.
        /// </summary>
        public static VariableValue Hnd_load(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string fileName = parameters[0].CastToString();
            string subfolder = parameters[1].CastToString();

            // C# requires Load to assign data before it returns normally, so data is defined here
            // whether loadResult is true or false; what it holds on failure is decided inside
            // Load.
            var loadResult = GameScriptHandler.Modules.SaveAndLoad.Load(fileName, subfolder, out string data);

            VariableValue vv_Success = new VariableValue(new ValueTypeDef("bool"));
            vv_Success.SetValue(loadResult);

            VariableValue vv_Data = new VariableValue(new ValueTypeDef("string"));
            vv_Data.SetValue(data);
            // Swapping the inner variable of the supplied argument is how the text reaches the
            // caller, since the return slot only carries the success flag. This runs whether or
            // not the load succeeded, so a failed load still overwrites the caller's data
            // variable.
            parameters[2].SetInnerVariable(vv_Data.GetInnerVariable());

            return vv_Success;
        }

        /// <summary>
        /// Stream version of Hnd_load, with the same out pattern; here the data argument is filled
        /// before the success flag is built.
        /// </summary>
        public static VariableValue Hnd_loadStream(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string fileName = parameters[0].CastToString();
            string subfolder = parameters[1].CastToString();

            var loadResult = GameScriptHandler.Modules.SaveAndLoad.LoadStream(fileName, subfolder, out System.IO.MemoryStream data);

            VariableValue vv_Data = new VariableValue(new ValueTypeDef("MemoryStream"));
            // A MemoryStream is stored with SetInnerValue on the inner variable rather than
            // through SetValue, as Hnd_load does for a string.
            vv_Data.GetInnerVariable().SetInnerValue(data);
            // Like Hnd_load, this replacement is unconditional, so the caller's data argument
            // changes even when loadResult is false.
            parameters[2].SetInnerVariable(vv_Data.GetInnerVariable());

            VariableValue vv_Success = new VariableValue(new ValueTypeDef("bool"));
            vv_Success.SetValue(loadResult);

            return vv_Success;
        }

        /// <summary>
        /// Wraps the result of Modules.SaveAndLoad.Exists for the given file name and subfolder in
        /// a new bool VariableValue.
        /// </summary>
        public static VariableValue Hnd_exists(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string fileName = parameters[0].CastToString();
            string subfolder = parameters[1].CastToString();

            var existResult = GameScriptHandler.Modules.SaveAndLoad.Exists(fileName, subfolder);

            VariableValue vv_Success = new VariableValue(new ValueTypeDef("bool"));
            vv_Success.SetValue(existResult);

            return vv_Success;
        }

        /// <summary>
        /// Reads file name and subfolder at indexes 0 and 1, calls Modules.SaveAndLoad.DeleteFile
        /// and returns its boolean result as a VariableValue.
        /// </summary>
        public static VariableValue Hnd_delete(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string fileName = parameters[0].CastToString();
            string subfolder = parameters[1].CastToString();

            var deleteResult = GameScriptHandler.Modules.SaveAndLoad.DeleteFile(fileName, subfolder);

            VariableValue vv_Success = new VariableValue(new ValueTypeDef("bool"));
            vv_Success.SetValue(deleteResult);

            return vv_Success;
        }

        /// <summary>
        /// Takes a single subfolder at index 0, with no file name, unlike delete, and returns the
        /// boolean from Modules.SaveAndLoad.DeleteFolder.
        /// </summary>
        public static VariableValue Hnd_deleteSubfolder(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string folder = parameters[0].CastToString();

            var deleteResult = GameScriptHandler.Modules.SaveAndLoad.DeleteFolder(folder);

            VariableValue vv_Success = new VariableValue(new ValueTypeDef("bool"));
            vv_Success.SetValue(deleteResult);

            return vv_Success;
        }
    }

    /// <summary>
    /// Holds the modules.screens registrations; each handler forwards to
    /// GameScriptHandler.Modules.ScreensAndLayers and returns null.
    /// </summary>
    static class Screens
    {
        /// <summary>
        /// Registers set twice, once with two parameters and once with one, then clearLayers,
        /// addLayer and showLayer.
        /// </summary>
        public static void RegisterModules()
        {
            var setParamList = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "screenHandlerName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "linkedAction", ElementType = "string", ElementDocumentation = "" },
            };

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.screens",
                new Documented() { ElementName = "set", ElementDocumentation = "" },
                setParamList.ToArray(),
                Hnd_set);

            // Second registration of set, with the same module and name but only
            // screenHandlerName. It is bound to Hnd_set_Alt01, so the two set entries differ only
            // in parameter count and handler.
            var set_Alt01_ParamList = new List<DocumentedParameter>() { new DocumentedParameter() { ElementName = "screenHandlerName", ElementType = "string", ElementDocumentation = "" } };
            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.screens",
                new Documented() { ElementName = "set", ElementDocumentation = "" },
                set_Alt01_ParamList.ToArray(),
                Hnd_set_Alt01);

            var clearLayersParamList = new List<DocumentedParameter>();

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.screens",
                new Documented() { ElementName = "clearLayers", ElementDocumentation = "" },
                clearLayersParamList.ToArray(),
                Hnd_clearLayers);

            // inputOrder is declared int and read with CastToInt at index 2; layerCapabilities is
            // passed to AddLayer as an unparsed string.
            var addLayerParamList = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "layerCapabilities", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "inputOrder", ElementType = "int", ElementDocumentation = "" },
            };

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.screens",
                new Documented() { ElementName = "addLayer", ElementDocumentation = "" },
                addLayerParamList.ToArray(),
                Hnd_addLayer);

            var showLayerParamList = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "layerVisible", ElementType = "bool", ElementDocumentation = "" },
            };

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.screens",
                new Documented() { ElementName = "showLayer", ElementDocumentation = "" },
                showLayerParamList.ToArray(),
                Hnd_showLayer);
        }

        /// <summary>
        /// Two-argument form of set: passes both the screen handler name and the linked action to
        /// ScreensAndLayers.Set.
        /// </summary>
        public static VariableValue Hnd_set(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string screenHandlerName = parameters[0].CastToString();
            string linkedAction = parameters[1].CastToString();
            
            GameScriptHandler.Modules.ScreensAndLayers.Set(screenHandlerName, linkedAction);
            
            return null;
        }

        /// <summary>
        /// One-argument form: calls the ScreensAndLayers.Set overload that takes only the screen
        /// handler name.
        /// </summary>
        public static VariableValue Hnd_set_Alt01(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string screenHandlerName = parameters[0].CastToString();

            GameScriptHandler.Modules.ScreensAndLayers.Set(screenHandlerName);

            return null;
        }

        /// <summary>
        /// Takes no arguments; the script name clearLayers maps to
        /// ScreensAndLayers.RemoveAllLayers.
        /// </summary>
        public static VariableValue Hnd_clearLayers(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            GameScriptHandler.Modules.ScreensAndLayers.RemoveAllLayers();

            return null;
        }

        /// <summary>
        /// Reads name and capabilities as strings and the order as an int. For example, the
        /// arguments ("hud", caps, 2) become AddLayer("hud", caps, 2).
        /// </summary>
        public static VariableValue Hnd_addLayer(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string layerName = parameters[0].CastToString();
            string layerCapabilities = parameters[1].CastToString();
            int layerOrder = parameters[2].CastToInt();

            GameScriptHandler.Modules.ScreensAndLayers.AddLayer(layerName, layerCapabilities, layerOrder);

            return null;
        }

        /// <summary>
        /// The layerVisible argument is converted with CastToBool at index 1 before ShowLayer is
        /// called.
        /// </summary>
        public static VariableValue Hnd_showLayer(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string layerName = parameters[0].CastToString();
            bool visible = parameters[1].CastToBool();

            GameScriptHandler.Modules.ScreensAndLayers.ShowLayer(layerName, visible);

            return null;
        }
    }
}
