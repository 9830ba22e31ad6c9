/*
 * Static front for loading the fancy skin: each Load method forwards to the object in Worker,
 * which starts as a new SkinFancyBase. Worker is read at each call, so assigning another instance
 * redirects all later loads.
 */
using GameData;
using GuiCommons.Types;
using GuiCommons.LinkableAction;
using GameScriptHandler;
using static GameScriptHandler.Modules.CM;
using GameScriptHandler.Modules.DirectUI;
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
