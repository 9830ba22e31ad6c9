/*
 * Static pass-through to the GameDataOps2 object of the shared game data, for storage addressed by
 * a file name inside a subfolder. Save and load each have a string variant and a MemoryStream
 * variant. Loaded data comes back in an out parameter. Every method returns the bool of the call
 * it forwards unchanged.
 */
using GuiControls;
using System.IO;

namespace GameScriptHandler.Modules
{
    public static class SaveAndLoad
    {
        public static bool Save(string filename, string subfolder, string data)
        {
             return GameData.Singleton.Instance.GameData.GameDataOps2.Save(filename, subfolder, data);
        }

        public static bool SaveStream(string filename, string subfolder, MemoryStream stream)
        {
            return GameData.Singleton.Instance.GameData.GameDataOps2.SaveStream(filename, subfolder, stream);
        }

        public static bool Load(string filename, string subfolder, out string data)
        {
            return GameData.Singleton.Instance.GameData.GameDataOps2.Load(filename, subfolder, out data);
        }

        public static bool LoadStream(string filename, string subfolder, out MemoryStream stream)
        {
            return GameData.Singleton.Instance.GameData.GameDataOps2.LoadStream(filename, subfolder, out stream);
        }

        public static bool Exists(string filename, string subfolder)
        {
            return GameData.Singleton.Instance.GameData.GameDataOps2.Exists(filename, subfolder);
        }

        /// <summary>
        /// Forwards to Delete, not DeleteFile, so the name here differs from the one on
        /// GameDataOps2.
        /// </summary>
        public static bool DeleteFile(string filename, string subfolder)
        {
            return GameData.Singleton.Instance.GameData.GameDataOps2.Delete(filename, subfolder);
        }

        /// <summary>
        /// Takes only a subfolder and forwards to DeleteSubfolder, so it acts on the folder as a
        /// whole rather than on one file.
        /// </summary>
        public static bool DeleteFolder(string subfolder)
        {
            return GameData.Singleton.Instance.GameData.GameDataOps2.DeleteSubfolder(subfolder);
        }
    }
}
