/*
 * Caches the standard tip texture with Main.MainCM ahead of its use; it is the only image this
 * helper handles.
 */
using GameData;
using GameScriptHandler;
using GameScriptHandler.Modules.DirectUI;
using SysConfig;

namespace SOLBETIX.Game.Preloader.Helpers
{
    static class OtherImages
    {
        public static void Cache()
        {
            GameScriptHandler.Modules.CM.Cache(Main.MainCM, Configuration.Graphics.STANDARD_TIP_TEXTURE);
        }
    }
}
