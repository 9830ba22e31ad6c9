/*
 * Registers five colorset skins for the fancy GUI: button, tintable button, form, title and
 * tooltip. Each method follows the same steps. It first registers four sheets named by the base
 * name plus the suffixes H, D and P, each loaded from a path under LOAD_ALVAVIO. It then registers
 * eight parts that map the normal or hovered and unpressed or pressed states onto those sheets;
 * the four D-sheet parts go under a separate _DISABLED colorset name. Last, it sets a compactor
 * value and paddings. The fancy_button and fancy_button_tint names registered here are the ones
 * other views pass to CreateButton and SetBorderAuto.
 */
using GameScriptHandler.Modules.DirectUI;
using SOLBETIX.Configuration;

namespace SOLBETIX.Game.Preloader.Helpers

{
    internal class SkinFancySpt : SkinFancyBase
    {
        /// <summary>
        /// The pressed sheet P loads from the hover path, so a pressed button shows the hover
        /// image; hoveredpressed also takes the H sheet.
        /// </summary>
        public override void LoadFancyButton()
        {
            Initialization.RegisterColorsetSheet("fancy_button", SOLBETIX.Configuration.Game.LOAD_ALVAVIO + "/fancy/button/normal");
            Initialization.RegisterColorsetSheet("fancy_buttonH", SOLBETIX.Configuration.Game.LOAD_ALVAVIO + "/fancy/button/hover");
            Initialization.RegisterColorsetSheet("fancy_buttonD", SOLBETIX.Configuration.Game.LOAD_ALVAVIO + "/fancy/button/disable");
            Initialization.RegisterColorsetSheet("fancy_buttonP", SOLBETIX.Configuration.Game.LOAD_ALVAVIO + "/fancy/button/hover");


            // The first argument names one of the four sheets above, the second the colorset, and
            // the third the state. All eight parts pass the same numbers (0, 0, 263, 79, 20, 20),
            // so only the sheet differs between states.
            Initialization.RegisterColorsetPart("fancy_button", "fancy_button", "normalunpressed", 0, 0, 263, 79, 20, 20);
            Initialization.RegisterColorsetPart("fancy_buttonP", "fancy_button", "normalpressed", 0, 0, 263, 79, 20, 20);
            Initialization.RegisterColorsetPart("fancy_buttonH", "fancy_button", "hoveredunpressed", 0, 0, 263, 79, 20, 20);
            Initialization.RegisterColorsetPart("fancy_buttonH", "fancy_button", "hoveredpressed", 0, 0, 263, 79, 20, 20);
            // All four states of the disabled colorset come from the D sheet, so a disabled button
            // looks the same whether hovered or pressed.
            Initialization.RegisterColorsetPart("fancy_buttonD", "fancy_button_DISABLED", "normalunpressed", 0, 0, 263, 79, 20, 20);
            Initialization.RegisterColorsetPart("fancy_buttonD", "fancy_button_DISABLED", "normalpressed", 0, 0, 263, 79, 20, 20);
            Initialization.RegisterColorsetPart("fancy_buttonD", "fancy_button_DISABLED", "hoveredunpressed", 0, 0, 263, 79, 20, 20);
            Initialization.RegisterColorsetPart("fancy_buttonD", "fancy_button_DISABLED", "hoveredpressed", 0, 0, 263, 79, 20, 20);


            // The compactor value 0.8 is set on the base button colorset only.
            Initialization.SetColorsetPreferedCompactor("fancy_button", 0.8f);
            Initialization.SetColorsetPreferredPaddings("fancy_buttonD", 0, 0, 0, 0);
        }

        /// <summary>
        /// Same layout as LoadFancyButton, but here the P sheet loads from its own press path, so
        /// pressed buttons have a separate image.
        /// </summary>
        public override void LoadFancyButtonTintable()
        {
            Initialization.RegisterColorsetSheet("fancy_button_tint", SOLBETIX.Configuration.Game.LOAD_ALVAVIO + "/fancy/button_tintable/normal");
            Initialization.RegisterColorsetSheet("fancy_button_tintH", SOLBETIX.Configuration.Game.LOAD_ALVAVIO + "/fancy/button_tintable/hover");
            Initialization.RegisterColorsetSheet("fancy_button_tintD", SOLBETIX.Configuration.Game.LOAD_ALVAVIO + "/fancy/button_tintable/disable");
            Initialization.RegisterColorsetSheet("fancy_button_tintP", SOLBETIX.Configuration.Game.LOAD_ALVAVIO + "/fancy/button_tintable/press");


            // These parts use the same 263 × 79 and 20, 20 numbers as the plain button, so both
            // button styles share one geometry.
            Initialization.RegisterColorsetPart("fancy_button_tint", "fancy_button_tint", "normalunpressed", 0, 0, 263, 79, 20, 20);
            Initialization.RegisterColorsetPart("fancy_button_tintP", "fancy_button_tint", "normalpressed", 0, 0, 263, 79, 20, 20);
            Initialization.RegisterColorsetPart("fancy_button_tintH", "fancy_button_tint", "hoveredunpressed", 0, 0, 263, 79, 20, 20);
            Initialization.RegisterColorsetPart("fancy_button_tintH", "fancy_button_tint", "hoveredpressed", 0, 0, 263, 79, 20, 20);
            Initialization.RegisterColorsetPart("fancy_button_tintD", "fancy_button_tint_DISABLED", "normalunpressed", 0, 0, 263, 79, 20, 20);
            Initialization.RegisterColorsetPart("fancy_button_tintD", "fancy_button_tint_DISABLED", "normalpressed", 0, 0, 263, 79, 20, 20);
            Initialization.RegisterColorsetPart("fancy_button_tintD", "fancy_button_tint_DISABLED", "hoveredunpressed", 0, 0, 263, 79, 20, 20);
            Initialization.RegisterColorsetPart("fancy_button_tintD", "fancy_button_tint_DISABLED", "hoveredpressed", 0, 0, 263, 79, 20, 20);


            // This is the colorset that ItemsListSpt tints for solved items, with the same 0.8
            // compactor as the plain button.
            Initialization.SetColorsetPreferedCompactor("fancy_button_tint", 0.8f);
            Initialization.SetColorsetPreferredPaddings("fancy_button_tintD", 0, 0, 0, 0);
        }

        /// <summary>
        /// All four sheets load the same dialog_background path, so every form state shows one
        /// image.
        /// </summary>
        public override void LoadFancyForm()
        {
            Initialization.RegisterColorsetSheet("fancy_form", SOLBETIX.Configuration.Game.LOAD_ALVAVIO + "/fancy/dialog_background");
            Initialization.RegisterColorsetSheet("fancy_formH", SOLBETIX.Configuration.Game.LOAD_ALVAVIO + "/fancy/dialog_background");
            Initialization.RegisterColorsetSheet("fancy_formD", SOLBETIX.Configuration.Game.LOAD_ALVAVIO + "/fancy/dialog_background");
            Initialization.RegisterColorsetSheet("fancy_formP", SOLBETIX.Configuration.Game.LOAD_ALVAVIO + "/fancy/dialog_background");


            // Form parts use 798 × 585 with 68, 68, larger values than the button entries.
            Initialization.RegisterColorsetPart("fancy_form", "fancy_form", "normalunpressed", 0, 0, 798, 585, 68, 68);
            Initialization.RegisterColorsetPart("fancy_formP", "fancy_form", "normalpressed", 0, 0, 798, 585, 68, 68);
            Initialization.RegisterColorsetPart("fancy_formH", "fancy_form", "hoveredunpressed", 0, 0, 798, 585, 68, 68);
            Initialization.RegisterColorsetPart("fancy_formH", "fancy_form", "hoveredpressed", 0, 0, 798, 585, 68, 68);
            Initialization.RegisterColorsetPart("fancy_formD", "fancy_form_DISABLED", "normalunpressed", 0, 0, 798, 585, 68, 68);
            Initialization.RegisterColorsetPart("fancy_formD", "fancy_form_DISABLED", "normalpressed", 0, 0, 798, 585, 68, 68);
            Initialization.RegisterColorsetPart("fancy_formD", "fancy_form_DISABLED", "hoveredunpressed", 0, 0, 798, 585, 68, 68);
            Initialization.RegisterColorsetPart("fancy_formD", "fancy_form_DISABLED", "hoveredpressed", 0, 0, 798, 585, 68, 68);


            // The compactor of 0.25 is the smallest value in this class; buttons use 0.8, and
            // title and tooltip use 1.
            Initialization.SetColorsetPreferedCompactor("fancy_form", 0.25f);
            Initialization.SetColorsetPreferredPaddings("fancy_form", 0, 0, 0, 0);
        }

        /// <summary>
        /// P loads the normal title path and D the disable path, so pressed titles look like normal
        /// ones; the parts use 767 × 121 with 21, 21.
        /// </summary>
        public override void LoadFancyTitle()
        {
            Initialization.RegisterColorsetSheet("fancy_title", SOLBETIX.Configuration.Game.LOAD_ALVAVIO + "/fancy/dialog_title/normal");
            Initialization.RegisterColorsetSheet("fancy_titleH", SOLBETIX.Configuration.Game.LOAD_ALVAVIO + "/fancy/dialog_title/hover");
            Initialization.RegisterColorsetSheet("fancy_titleD", SOLBETIX.Configuration.Game.LOAD_ALVAVIO + "/fancy/dialog_title/disable");
            Initialization.RegisterColorsetSheet("fancy_titleP", SOLBETIX.Configuration.Game.LOAD_ALVAVIO + "/fancy/dialog_title/normal");


            Initialization.RegisterColorsetPart("fancy_title", "fancy_title", "normalunpressed", 0, 0, 767, 121, 21, 21);
            Initialization.RegisterColorsetPart("fancy_titleP", "fancy_title", "normalpressed", 0, 0, 767, 121, 21, 21);
            Initialization.RegisterColorsetPart("fancy_titleH", "fancy_title", "hoveredunpressed", 0, 0, 767, 121, 21, 21);
            Initialization.RegisterColorsetPart("fancy_titleH", "fancy_title", "hoveredpressed", 0, 0, 767, 121, 21, 21);
            Initialization.RegisterColorsetPart("fancy_titleD", "fancy_title_DISABLED", "normalunpressed", 0, 0, 767, 121, 21, 21);
            Initialization.RegisterColorsetPart("fancy_titleD", "fancy_title_DISABLED", "normalpressed", 0, 0, 767, 121, 21, 21);
            Initialization.RegisterColorsetPart("fancy_titleD", "fancy_title_DISABLED", "hoveredunpressed", 0, 0, 767, 121, 21, 21);
            Initialization.RegisterColorsetPart("fancy_titleD", "fancy_title_DISABLED", "hoveredpressed", 0, 0, 767, 121, 21, 21);


            // Compactor 1 and zero paddings are set on the base title colorset.
            Initialization.SetColorsetPreferedCompactor("fancy_title", 1);
            Initialization.SetColorsetPreferredPaddings("fancy_title", 0, 0, 0, 0);
        }

        /// <summary>
        /// As with the form, all four tooltip sheets load one background path; the parts use 681 ×
        /// 422 with 7, 7.
        /// </summary>
        public override void LoadFancyTooltip()
        {
            Initialization.RegisterColorsetSheet("fancy_tooltip", SOLBETIX.Configuration.Game.LOAD_ALVAVIO + "/fancy/tooltip/background");
            Initialization.RegisterColorsetSheet("fancy_tooltipH", SOLBETIX.Configuration.Game.LOAD_ALVAVIO + "/fancy/tooltip/background");
            Initialization.RegisterColorsetSheet("fancy_tooltipD", SOLBETIX.Configuration.Game.LOAD_ALVAVIO + "/fancy/tooltip/background");
            Initialization.RegisterColorsetSheet("fancy_tooltipP", SOLBETIX.Configuration.Game.LOAD_ALVAVIO + "/fancy/tooltip/background");


            Initialization.RegisterColorsetPart("fancy_tooltip", "fancy_tooltip", "normalunpressed", 0, 0, 681, 422, 7, 7);
            Initialization.RegisterColorsetPart("fancy_tooltipP", "fancy_tooltip", "normalpressed", 0, 0, 681, 422, 7, 7);
            Initialization.RegisterColorsetPart("fancy_tooltipH", "fancy_tooltip", "hoveredunpressed", 0, 0, 681, 422, 7, 7);
            Initialization.RegisterColorsetPart("fancy_tooltipH", "fancy_tooltip", "hoveredpressed", 0, 0, 681, 422, 7, 7);
            Initialization.RegisterColorsetPart("fancy_tooltipD", "fancy_tooltip_DISABLED", "normalunpressed", 0, 0, 681, 422, 7, 7);
            Initialization.RegisterColorsetPart("fancy_tooltipD", "fancy_tooltip_DISABLED", "normalpressed", 0, 0, 681, 422, 7, 7);
            Initialization.RegisterColorsetPart("fancy_tooltipD", "fancy_tooltip_DISABLED", "hoveredunpressed", 0, 0, 681, 422, 7, 7);
            Initialization.RegisterColorsetPart("fancy_tooltipD", "fancy_tooltip_DISABLED", "hoveredpressed", 0, 0, 681, 422, 7, 7);


            // Compactor 1 and zero paddings are set on the base tooltip colorset.
            Initialization.SetColorsetPreferedCompactor("fancy_tooltip", 1);
            Initialization.SetColorsetPreferredPaddings("fancy_tooltip", 0, 0, 0, 0);
        }

    }
}
