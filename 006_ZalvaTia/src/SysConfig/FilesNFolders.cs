namespace SysConfig
{
    public static class FilesNFolders
    {
        /// <summary>
        /// Where the game keeps its files; empty: the user's application data folder.
        /// </summary>
        public static string LocalStorageFolder = "";
        public static string RomingFolderForSaves = "SaveGames";
        public static string RomingFolderForScreenshots = "Screenshots";
        public static string RomingFolderForTempData = "Temp";
        public static string ScreenshotFilenameTemplate = "screenshot{000}.png";
        public static string DeployLocation = "";
        public static string DeployLocationParent = "";
        public static string FolderToSkipDeployment = "";
    }
}
