using GameData;
using CaligineBindings;
using CaligineBindings.Data.GambitData;
using CaligineBindings.GameScriptsInterfaces;
using GuiCommons.Types;
using GuiCommons.DirectUI.Skins;
using GuiCommons.LinkableAction;
using static GameScriptHandler.Modules.DirectUI.Skins.Event;
using GameScriptHandler;
using GameScriptHandler.CodeActivation;
using GameScriptHandler.Modules.CM;
using GameScriptHandler.Modules.DirectUI;
using GameScriptHandler.Modules.DirectUI.Skins;
using SysConfig;

namespace SOLBETIX.Game.Preloader.Helpers
{
    public static class SkinFancy
    {
        public static SkinFancyBase Worker { get; set; } = new SkinFancyBase();
        public static void LoadFancyButton() => Worker.LoadFancyButton();
        public static void LoadFancyButtonTintable() => Worker.LoadFancyButtonTintable();
        public static void LoadFancyForm() => Worker.LoadFancyForm();
        public static void LoadFancyTitle() => Worker.LoadFancyTitle();
        public static void LoadFancyTooltip() => Worker.LoadFancyTooltip();
        public static void LoadFancyCheckbox() => Worker.LoadFancyCheckbox();
    }
}
