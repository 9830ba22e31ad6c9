/*
 * Maps file operations onto a per-application folder under the user's local application data
 * directory. Every path is built from LocalApplicationData, then LocalFolderForApplication, then a
 * caller-given subfolder and file name. Most methods call Directory.CreateDirectory on the folder
 * first, so even reading a file or checking that it exists creates its folder. SavegamesStorage,
 * ScreenshotsStorage and TempStorage pass their own subfolder prefix into these methods. The
 * private helpers derive a default folder name from configuration, or from the entry assembly's
 * company, product and version metadata.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace LocalStorage
{
    public static class Root
    {
        private static readonly string _pathToLocalApplicationData;
        /// <summary>
        /// Empty by default, which places files directly under the local application data folder.
        /// Set it before any file call, because every path reads it.
        /// </summary>
        public static string LocalFolderForApplication { get; set; } = "";

        /// <summary>
        /// The static constructor runs once before first use, so the special-folder lookup is
        /// cached for the whole process.
        /// </summary>
        static Root()
        {
            _pathToLocalApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        }

        /// <summary>
        /// A configured LocalStorageFolder takes priority. Otherwise company, product and version
        /// each come from the entry assembly's attribute, falling back to the file version info of
        /// the module that declares the entry point. The three are joined as nested folders:
        /// company/product/version.
        /// </summary>
        private static string GetDefaultLocalFolderForApplication()
        {
            if (!string.IsNullOrEmpty(SysConfig.FilesNFolders.LocalStorageFolder))
                return SysConfig.FilesNFolders.LocalStorageFolder;

            var assembly = Assembly.GetEntryAssembly();
            var fileVersionInfo = GetAppFileVersionInfo();

            object[] customAttributes;
            string company;
            if ((customAttributes = assembly?.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false)) != null && customAttributes.Length > 0)
                company = ((AssemblyCompanyAttribute)customAttributes[0]).Company;
            else if ((company = fileVersionInfo.CompanyName) != null)
                company = company.Trim();

            string product;
            if ((customAttributes = assembly?.GetCustomAttributes(typeof(AssemblyProductAttribute), false)) != null && customAttributes.Length > 0)
                product = ((AssemblyProductAttribute)customAttributes[0]).Product;
            else if ((product = fileVersionInfo.ProductName) != null)
                product = product.Trim();

            string version;
            if ((customAttributes = assembly?.GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false)) != null && customAttributes.Length > 0)
                version = ((AssemblyInformationalVersionAttribute)customAttributes[0]).InformationalVersion;
            else if ((version = fileVersionInfo.ProductVersion) != null)
                version = version.Trim();

            return Path.Combine(company, product, version);
        }

        /// <summary>
        /// Returns null when there is no entry point type, or when a DllNotFoundException is raised
        /// while reading the version info.
        /// </summary>
        private static FileVersionInfo GetAppFileVersionInfo()
        {
            FileVersionInfo fileVersionInfo = null;
            try
            {
                var appMainType = GetAppMainType();
                if (appMainType != (Type)null)
                {
                    try
                    {
                        fileVersionInfo = FileVersionInfo.GetVersionInfo(appMainType.Module.FullyQualifiedName);
                    }
                    finally
                    {
                    }
                }
            }
            catch (DllNotFoundException)
            {
            }

            return fileVersionInfo;
        }

        /// <summary>
        /// The type that declares the entry point method, or null if there is no entry assembly.
        /// </summary>
        private static Type GetAppMainType()
        {
            return Assembly.GetEntryAssembly()?.EntryPoint.ReflectedType;
        }

        public static string PathToLocalApplicationData => _pathToLocalApplicationData;

        /// <summary>
        /// Returns null when the file does not exist. Otherwise it copies the file in 32 KB chunks
        /// into a new MemoryStream, rewound to position 0, which the caller then owns.
        /// </summary>
        public static MemoryStream LoadDataStream(string filename, string subfolderName)
        {
            var memoryStream = new MemoryStream();
            var str = Path.Combine(Directory.CreateDirectory(Path.Combine(_pathToLocalApplicationData, LocalFolderForApplication, subfolderName)).FullName, filename);
            if (!File.Exists(str))
                return null;
            using (Stream stream = File.Open(str, FileMode.OpenOrCreate, FileAccess.Read))
            {
                var buffer = new byte[32768];
                int count;
                while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                    memoryStream.Write(buffer, 0, count);
                memoryStream.Position = 0L;
            }
            return memoryStream;
        }

        /// <summary>
        /// No existence check is made here. The file is opened with OpenOrCreate and its whole
        /// content is returned as one string.
        /// </summary>
        public static string LoadData(string filename, string subfolderName)
        {
            var empty = string.Empty;
            using (Stream stream = File.Open(Path.Combine(Directory.CreateDirectory(Path.Combine(_pathToLocalApplicationData, LocalFolderForApplication, subfolderName)).FullName, filename), FileMode.OpenOrCreate, FileAccess.Read))
                using (var streamReader = new StreamReader(stream))
                    empty = streamReader.ReadToEnd();
            return empty;
        }

        /// <summary>
        /// FileMode.Create replaces any existing file. The source is rewound first so it is written
        /// in full whatever its position, and it is left positioned at its end.
        /// </summary>
        public static void SaveDataStream(string filename, string subfolderName, MemoryStream data)
        {
            using (Stream stream = File.Open(Path.Combine(Directory.CreateDirectory(Path.Combine(_pathToLocalApplicationData, LocalFolderForApplication, subfolderName)).FullName, filename), FileMode.Create, FileAccess.Write))
            {
                data.Position = 0L;
                data.CopyTo(stream);
                stream.Flush();
                stream.Close();
            }
        }

        /// <summary>
        /// Replaces the file with the string, written by a StreamWriter, which uses UTF-8 by
        /// default.
        /// </summary>
        public static void SaveData(string filename, string subfolderName, string data)
        {
            using (Stream stream = File.Open(Path.Combine(Directory.CreateDirectory(Path.Combine(_pathToLocalApplicationData, LocalFolderForApplication, subfolderName)).FullName, filename), FileMode.Create, FileAccess.Write))
                using (var streamWriter = new StreamWriter(stream))
                {
                    streamWriter.Write(data);
                    streamWriter.Flush();
                    streamWriter.Close();
                }
        }

        /// <summary>
        /// The folder is created as a side effect, even when the answer is false.
        /// </summary>
        public static bool FileExists(string filename, string subfolderName)
        {
            return File.Exists(Path.Combine(Directory.CreateDirectory(Path.Combine(_pathToLocalApplicationData, LocalFolderForApplication, subfolderName)).FullName, filename));
        }

        /// <summary>
        /// Unlike the other helpers, this one does not create the folder.
        /// </summary>
        public static bool FolderExists(string subfolderName)
        {
            return Directory.Exists(Path.Combine(_pathToLocalApplicationData, LocalFolderForApplication, subfolderName));
        }

        public static string EnsureFolder(string subfolderName)
        {
            return Directory.CreateDirectory(Path.Combine(_pathToLocalApplicationData, LocalFolderForApplication, subfolderName)).FullName;
        }

        /// <summary>
        /// A missing file is ignored.
        /// </summary>
        public static void FileDelete(string filename, string subfolderName)
        {
            var path = Path.Combine(Directory.CreateDirectory(Path.Combine(_pathToLocalApplicationData, LocalFolderForApplication, subfolderName)).FullName, filename);
            if (!File.Exists(path))
                return;
            File.Delete(path);
        }

        public static void FolderDelete(string subfolderName)
        {
            // Only the application folder is created here, so a missing subfolder is not made just
            // to be deleted. An existing subfolder is removed along with all its contents.
            var path = Path.Combine(Directory.CreateDirectory(Path.Combine(_pathToLocalApplicationData, LocalFolderForApplication)).FullName, subfolderName);
            if (!Directory.Exists(path))
                return;
            Directory.Delete(path, true);
        }

        /// <summary>
        /// The caller owns the returned stream and must dispose it.
        /// </summary>
        public static Stream OpenAsReadOnlyStream(string filename, string subfolderName)
        {
            return File.Open(Path.Combine(Directory.CreateDirectory(Path.Combine(_pathToLocalApplicationData, LocalFolderForApplication, subfolderName)).FullName, filename), FileMode.OpenOrCreate, FileAccess.Read);
        }

        public static Stream CreateAsWritableStream(string filename, string subfolderName)
        {
            // Any existing content is truncated, and the stream also allows reading back what was
            // written.
            return File.Open(Path.Combine(Directory.CreateDirectory(Path.Combine(_pathToLocalApplicationData, LocalFolderForApplication, subfolderName)).FullName, filename), FileMode.Create, FileAccess.ReadWrite);
        }
    }
}
