/*
 * Registers the fancy skin's colorsets with Initialization, one method per widget: button,
 * tintable button, dialog form, dialog title, tooltip and checkbox. Each method follows the same
 * three steps: it names four sheets from asset paths under Configuration.Game.LOAD_ALVAVIO,
 * registers eight parts that map the four states of a base colorset and of its _DISABLED twin onto
 * those sheets, and then sets a compactor of 1.0 and zero paddings. The methods do not call one
 * another, and being virtual lets a subclass replace one widget's registration without touching
 * the rest. The message box in BrileDexSignalHandler borders its label with the "fancy_button"
 * colorset registered here.
 */
using GameScriptHandler.Modules;
using GameScriptHandler.Modules.DirectUI;
using GameScriptHandler.Modules.Workbench.Frames;

using GuiCommons.LinkableAction;
using GuiCommons.Types;
using SOLBETIX.Configuration;
using SOLBETIX.CaligineNet.Prefabs.Windows;

namespace SOLBETIX.Game.Preloader.Helpers
{
  public class SkinFancyBase
  {
    /// <summary>
    /// Nothing here is registered until this is called; sheet keys are the colorset name plus H, D
    /// or P, and the parts below refer to them by those keys.
    /// </summary>
    public virtual void 
    LoadFancyButton()
    {
      Initialization.RegisterColorsetSheet("fancy_button", Configuration.Game.LOAD_ALVAVIO + "/fancy/button/normal"); 
      Initialization.RegisterColorsetSheet("fancy_buttonH", Configuration.Game.LOAD_ALVAVIO + "/fancy/button/hover"); 
      Initialization.RegisterColorsetSheet("fancy_buttonD", Configuration.Game.LOAD_ALVAVIO + "/fancy/button/disable"); 
      Initialization.RegisterColorsetSheet("fancy_buttonP", Configuration.Game.LOAD_ALVAVIO + "/fancy/button/hover"); 

      // Each part reads sheet key, colorset, state, then six numbers that stay the same for every
      // part in this method; normal unpressed comes from the base sheet and normal pressed from
      // the P sheet.
      Initialization.RegisterColorsetPart("fancy_button", "fancy_button", "normalunpressed", 0, 0, 310, 60, 9, 9);
      Initialization.RegisterColorsetPart("fancy_buttonP", "fancy_button", "normalpressed", 0, 0, 310, 60, 9, 9);
      Initialization.RegisterColorsetPart("fancy_buttonH", "fancy_button", "hoveredunpressed", 0, 0, 310, 60, 9, 9);
      // hoveredpressed uses the H sheet with the same numbers as hoveredunpressed, so the two
      // hovered states get identical parts.
      Initialization.RegisterColorsetPart("fancy_buttonH", "fancy_button", "hoveredpressed", 0, 0, 310, 60, 9, 9);
      // The disabled colorset takes all four states from the D sheet with identical numbers, so
      // hover and press give no different part while disabled.
      Initialization.RegisterColorsetPart("fancy_buttonD", "fancy_button_DISABLED", "normalunpressed", 0, 0, 310, 60, 9, 9);
      Initialization.RegisterColorsetPart("fancy_buttonD", "fancy_button_DISABLED", "normalpressed", 0, 0, 310, 60, 9, 9);
      Initialization.RegisterColorsetPart("fancy_buttonD", "fancy_button_DISABLED", "hoveredunpressed", 0, 0, 310, 60, 9, 9);
      Initialization.RegisterColorsetPart("fancy_buttonD", "fancy_button_DISABLED", "hoveredpressed", 0, 0, 310, 60, 9, 9);
       
      // Compactor 1.0 goes on the base colorset, while the zero paddings are set on the
      // fancy_buttonD key.
      Initialization.SetColorsetPreferedCompactor("fancy_button", 1.0f);
      Initialization.SetColorsetPreferredPaddings("fancy_buttonD", 0, 0, 0, 0);  
    }

    /// <summary>
    /// Same pattern as LoadFancyButton under fancy_button_tint names, with sheets loaded from the
    /// button_tintable folder, each of the four keys from its own path.
    /// </summary>
    public virtual void 
    LoadFancyButtonTintable()
    {
      Initialization.RegisterColorsetSheet("fancy_button_tint", Configuration.Game.LOAD_ALVAVIO + "/fancy/button_tintable/normal"); 
      Initialization.RegisterColorsetSheet("fancy_button_tintH", Configuration.Game.LOAD_ALVAVIO + "/fancy/button_tintable/hover"); 
      Initialization.RegisterColorsetSheet("fancy_button_tintD", Configuration.Game.LOAD_ALVAVIO + "/fancy/button_tintable/disable"); 
      Initialization.RegisterColorsetSheet("fancy_button_tintP", Configuration.Game.LOAD_ALVAVIO + "/fancy/button_tintable/press"); 

      // The part numbers match the plain button's 0, 0, 310, 60, 9, 9, so both button styles share
      // the same part layout.
      Initialization.RegisterColorsetPart("fancy_button_tint", "fancy_button_tint", "normalunpressed", 0, 0, 310, 60, 9, 9);
      Initialization.RegisterColorsetPart("fancy_button_tintP", "fancy_button_tint", "normalpressed", 0, 0, 310, 60, 9, 9);
      Initialization.RegisterColorsetPart("fancy_button_tintH", "fancy_button_tint", "hoveredunpressed", 0, 0, 310, 60, 9, 9);
      Initialization.RegisterColorsetPart("fancy_button_tintH", "fancy_button_tint", "hoveredpressed", 0, 0, 310, 60, 9, 9);
      Initialization.RegisterColorsetPart("fancy_button_tintD", "fancy_button_tint_DISABLED", "normalunpressed", 0, 0, 310, 60, 9, 9);
      Initialization.RegisterColorsetPart("fancy_button_tintD", "fancy_button_tint_DISABLED", "normalpressed", 0, 0, 310, 60, 9, 9);
      Initialization.RegisterColorsetPart("fancy_button_tintD", "fancy_button_tint_DISABLED", "hoveredunpressed", 0, 0, 310, 60, 9, 9);
      Initialization.RegisterColorsetPart("fancy_button_tintD", "fancy_button_tint_DISABLED", "hoveredpressed", 0, 0, 310, 60, 9, 9);
       
      // As in LoadFancyButton, the compactor targets the base colorset and the zero paddings the D
      // key.
      Initialization.SetColorsetPreferedCompactor("fancy_button_tint", 1.0f);
      Initialization.SetColorsetPreferredPaddings("fancy_button_tintD", 0, 0, 0, 0);  
    }

    /// <summary>
    /// All four form sheet keys load the same dialog_background path, so every state of the form
    /// and its disabled twin points at one asset.
    /// </summary>
    public virtual void 
    LoadFancyForm()
    {
      Initialization.RegisterColorsetSheet("fancy_form", Configuration.Game.LOAD_ALVAVIO + "/fancy/dialog_background"); 
      Initialization.RegisterColorsetSheet("fancy_formH", Configuration.Game.LOAD_ALVAVIO + "/fancy/dialog_background"); 
      Initialization.RegisterColorsetSheet("fancy_formD", Configuration.Game.LOAD_ALVAVIO + "/fancy/dialog_background"); 
      Initialization.RegisterColorsetSheet("fancy_formP", Configuration.Game.LOAD_ALVAVIO + "/fancy/dialog_background"); 
      // The form's parts use 0, 0, 1600, 880, 7, 7, larger than the button's 310 by 60 and with 7
      // in place of 9 for the last pair.
      Initialization.RegisterColorsetPart("fancy_form", "fancy_form", "normalunpressed", 0, 0, 1600, 880, 7, 7);
      Initialization.RegisterColorsetPart("fancy_formP", "fancy_form", "normalpressed", 0, 0, 1600, 880, 7, 7);
      Initialization.RegisterColorsetPart("fancy_formH", "fancy_form", "hoveredunpressed", 0, 0, 1600, 880, 7, 7);
      Initialization.RegisterColorsetPart("fancy_formH", "fancy_form", "hoveredpressed", 0, 0, 1600, 880, 7, 7);
      Initialization.RegisterColorsetPart("fancy_formD", "fancy_form_DISABLED", "normalunpressed", 0, 0, 1600, 880, 7, 7);
      Initialization.RegisterColorsetPart("fancy_formD", "fancy_form_DISABLED", "normalpressed", 0, 0, 1600, 880, 7, 7);
      Initialization.RegisterColorsetPart("fancy_formD", "fancy_form_DISABLED", "hoveredunpressed", 0, 0, 1600, 880, 7, 7);
      Initialization.RegisterColorsetPart("fancy_formD", "fancy_form_DISABLED", "hoveredpressed", 0, 0, 1600, 880, 7, 7);

      // From here on, both the compactor and the zero paddings are set on the base colorset name.
      Initialization.SetColorsetPreferedCompactor("fancy_form", 1.0f);
      Initialization.SetColorsetPreferredPaddings("fancy_form", 0, 0, 0, 0);
    }

    public virtual void 
    LoadFancyTitle()
    {

      // Title sheets load normal for both the base and P keys, hover for H and disable for D.
      Initialization.RegisterColorsetSheet("fancy_title", Configuration.Game.LOAD_ALVAVIO + "/fancy/dialog_title/normal"); 
      Initialization.RegisterColorsetSheet("fancy_titleH", Configuration.Game.LOAD_ALVAVIO + "/fancy/dialog_title/hover"); 
      Initialization.RegisterColorsetSheet("fancy_titleD", Configuration.Game.LOAD_ALVAVIO + "/fancy/dialog_title/disable"); 
      Initialization.RegisterColorsetSheet("fancy_titleP", Configuration.Game.LOAD_ALVAVIO + "/fancy/dialog_title/normal"); 
   
      // The title's last two numbers, 85 and 10, differ from each other, unlike the equal pairs
      // used by every other widget here.
      Initialization.RegisterColorsetPart("fancy_title", "fancy_title", "normalunpressed", 0, 0, 700, 96, 85, 10);
      Initialization.RegisterColorsetPart("fancy_titleP", "fancy_title", "normalpressed", 0, 0, 700, 96, 85, 10);
      Initialization.RegisterColorsetPart("fancy_titleH", "fancy_title", "hoveredunpressed", 0, 0, 700, 96, 85, 10);
      Initialization.RegisterColorsetPart("fancy_titleH", "fancy_title", "hoveredpressed", 0, 0, 700, 96, 85, 10);
      Initialization.RegisterColorsetPart("fancy_titleD", "fancy_title_DISABLED", "normalunpressed", 0, 0, 700, 96, 85, 10);
      Initialization.RegisterColorsetPart("fancy_titleD", "fancy_title_DISABLED", "normalpressed", 0, 0, 700, 96, 85, 10);
      Initialization.RegisterColorsetPart("fancy_titleD", "fancy_title_DISABLED", "hoveredunpressed", 0, 0, 700, 96, 85, 10);
      Initialization.RegisterColorsetPart("fancy_titleD", "fancy_title_DISABLED", "hoveredpressed", 0, 0, 700, 96, 85, 10);

      Initialization.SetColorsetPreferedCompactor("fancy_title", 1.0f);
      Initialization.SetColorsetPreferredPaddings("fancy_title", 0, 0, 0, 0);
    }

    public virtual void 
    LoadFancyTooltip()
    {

      // Like the form, all four tooltip sheet keys share one background path.
      Initialization.RegisterColorsetSheet("fancy_tooltip", Configuration.Game.LOAD_ALVAVIO + "/fancy/tooltip/background"); 
      Initialization.RegisterColorsetSheet("fancy_tooltipH", Configuration.Game.LOAD_ALVAVIO + "/fancy/tooltip/background"); 
      Initialization.RegisterColorsetSheet("fancy_tooltipD", Configuration.Game.LOAD_ALVAVIO + "/fancy/tooltip/background"); 
      Initialization.RegisterColorsetSheet("fancy_tooltipP", Configuration.Game.LOAD_ALVAVIO + "/fancy/tooltip/background"); 
   
      // Tooltip parts reuse the form's numbers 1600, 880, 7, 7.
      Initialization.RegisterColorsetPart("fancy_tooltip", "fancy_tooltip", "normalunpressed", 0, 0, 1600, 880, 7, 7);
      Initialization.RegisterColorsetPart("fancy_tooltipP", "fancy_tooltip", "normalpressed", 0, 0, 1600, 880, 7, 7);
      Initialization.RegisterColorsetPart("fancy_tooltipH", "fancy_tooltip", "hoveredunpressed", 0, 0, 1600, 880, 7, 7);
      Initialization.RegisterColorsetPart("fancy_tooltipH", "fancy_tooltip", "hoveredpressed", 0, 0, 1600, 880, 7, 7);
      Initialization.RegisterColorsetPart("fancy_tooltipD", "fancy_tooltip_DISABLED", "normalunpressed", 0, 0, 1600, 880, 7, 7);
      Initialization.RegisterColorsetPart("fancy_tooltipD", "fancy_tooltip_DISABLED", "normalpressed", 0, 0, 1600, 880, 7, 7);
      Initialization.RegisterColorsetPart("fancy_tooltipD", "fancy_tooltip_DISABLED", "hoveredunpressed", 0, 0, 1600, 880, 7, 7);
      Initialization.RegisterColorsetPart("fancy_tooltipD", "fancy_tooltip_DISABLED", "hoveredpressed", 0, 0, 1600, 880, 7, 7);

      Initialization.SetColorsetPreferedCompactor("fancy_tooltip", 1.0f);
      Initialization.SetColorsetPreferredPaddings("fancy_tooltip", 0, 0, 0, 0);
    }

    public virtual void 
    LoadFancyCheckbox()
    {
      // Checkbox sheets come from four separate paths, including a press path for the P key.
      Initialization.RegisterColorsetSheet("fancy_checkbox", Configuration.Game.LOAD_ALVAVIO + "/fancy/checkbox/normal"); 
      Initialization.RegisterColorsetSheet("fancy_checkboxH", Configuration.Game.LOAD_ALVAVIO + "/fancy/checkbox/hover"); 
      Initialization.RegisterColorsetSheet("fancy_checkboxD", Configuration.Game.LOAD_ALVAVIO + "/fancy/checkbox/disable"); 
      Initialization.RegisterColorsetSheet("fancy_checkboxP", Configuration.Game.LOAD_ALVAVIO + "/fancy/checkbox/press"); 

      // Checkbox parts start at 2, 2 rather than 0, 0, and use 8 for the last pair.
      Initialization.RegisterColorsetPart("fancy_checkbox", "fancy_checkbox", "normalunpressed", 2, 2, 60, 64, 8, 8);
      Initialization.RegisterColorsetPart("fancy_checkboxP", "fancy_checkbox", "normalpressed", 2, 2, 60, 60, 8, 8);
      Initialization.RegisterColorsetPart("fancy_checkboxH", "fancy_checkbox", "hoveredunpressed", 2, 2, 60, 60, 8, 8);
      Initialization.RegisterColorsetPart("fancy_checkboxH", "fancy_checkbox", "hoveredpressed", 2, 2, 60, 60, 8, 8);
      Initialization.RegisterColorsetPart("fancy_checkboxD", "fancy_checkbox_DISABLED", "normalunpressed", 2, 2, 60, 60, 8, 8);
      Initialization.RegisterColorsetPart("fancy_checkboxD", "fancy_checkbox_DISABLED", "normalpressed", 2, 2, 60, 60, 8, 8);
      Initialization.RegisterColorsetPart("fancy_checkboxD", "fancy_checkbox_DISABLED", "hoveredunpressed", 2, 2, 60, 60, 8, 8);
      Initialization.RegisterColorsetPart("fancy_checkboxD", "fancy_checkbox_DISABLED", "hoveredpressed", 2, 2, 60, 60, 8, 8);

      // As in the form, title and tooltip methods, compactor and paddings both target the base
      // colorset name.
      Initialization.SetColorsetPreferedCompactor("fancy_checkbox", 1.0f);
      Initialization.SetColorsetPreferredPaddings("fancy_checkbox", 0, 0, 0, 0);
    }
  }
}
