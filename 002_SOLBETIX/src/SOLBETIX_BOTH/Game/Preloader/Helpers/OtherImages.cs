using GameData;
using CaligineBindings;
using CaligineBindings.Data.GambitData;
using CaligineBindings.GameScriptsInterfaces;
using GameScriptHandler;
using GameScriptHandler.CodeActivation;
using GameScriptHandler.Constructs;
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
