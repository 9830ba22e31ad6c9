/*
 * Keeps one shared key-to-text map that JSON language files fill and Translate reads. Both methods
 * lock the same object, so a load and any lookups never run at the same time.
 */
using Engine3DProxy.Helpers;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace SOLBETIX.CaligineNet.Translators
{
    public static class Translator
    {
        private static Dictionary<string, string> _translations = new Dictionary<string, string>();
        private static object _lock = new object();

        public static string Translate(string key)
        {
            // The indexer throws KeyNotFoundException if the key was never loaded.
            lock (_lock) { return _translations[key]; }
        }

        public static void LoadData(string languageFile)
        {
            lock (_lock)
            {
                using (Stream vStream = FileHelper.DoReadFileStream(languageFile))
                using (StreamReader vStreamReader = new StreamReader(vStream))
                using (JsonReader vJsonReader = new JsonTextReader(vStreamReader))
                {
                    JsonSerializer vJsonSerializer = new JsonSerializer();
                    Dictionary<string, string> dictionary = vJsonSerializer.Deserialize<Dictionary<string, string>>(vJsonReader);
                    // Each file key gets the "tkeys." prefix, so a file entry "ok" is read back as
                    // "tkeys.ok". Later loads overwrite matching keys and keep all the others.
                    foreach (string vKey in dictionary.Keys.ToArray())
                    {
                        _translations["tkeys." + vKey] = dictionary[vKey];
                    }

                }
            }
        }
    }
}
