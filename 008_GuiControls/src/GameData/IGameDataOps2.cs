using System.IO;

namespace GameData
{
    /// <summary>
    /// The game's files in local storage: savegames (by file name and subfolder) and the folders the game uses.
    /// </summary>
    public interface IGameDataOps2
    {
        string GetLocalStorageFolder();
        string GetSavegamesFolder();
        string GetScreenshotsFolder();

        bool Save(string filename, string subfolder, string data);
        bool SaveStream(string filename, string subfolder, MemoryStream stream);
        bool Load(string filename, string subfolder, out string data);
        bool LoadStream(string filename, string subfolder, out MemoryStream stream);
        bool Exists(string filename, string subfolder);
        bool Delete(string filename, string subfolder);
        bool DeleteSubfolder(string subfolder);
    }
}
