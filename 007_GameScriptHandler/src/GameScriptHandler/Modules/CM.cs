/*
 * Static entry points for content handling. A content manager is registered under a name with a
 * root folder and later unregistered by that name. Textures, sounds, music and base64-encoded
 * textures are loaded through the engine proxy singleton under the same name, so the name passed
 * to Ensure is the key that the loading calls use.
 */
using GameFacade.Facades.Managers;

namespace GameScriptHandler.Modules
{
    public static class CM
    {
        public static void Ensure(string cmName, string rootFolder)
        {
            ContentManager.Register(cmName, rootFolder);
        }

        public static void Clean(string cmName)
        {
            ContentManager.Unregister(cmName);
        }

        /// <summary>
        /// Takes no manager name: the unload goes to the engine proxy as a whole, and no name is
        /// unregistered, so names set up by Ensure stay registered.
        /// </summary>
        public static void CleanAll()
        {
            Engine3DProxy.Singleton.Instance.UnloadAll();
        }

        public static void Cache(string cmName, string textureId)
        {
            Engine3DProxy.Singleton.Instance.LoadTexture(cmName, textureId);
        }

        public static void CacheSound(string cmName, string soundId)
        {
            Engine3DProxy.Singleton.Instance.LoadSound(cmName, soundId);
        }

        public static void CacheMusic(string cmName, string musicId)
        {
            Engine3DProxy.Singleton.Instance.LoadMusic(cmName, musicId);
        }

        public static void TextureFromBase64Image(string cmName, string textureId, string base64Data)
        {
            Engine3DProxy.Singleton.Instance.LoadTextureFromBase64Data(cmName, textureId, base64Data);
        }
    }
}
