/*
 * Builds the home screen's top toolbar: one panel holding a menu button, a music toggle, a
 * sound-effects toggle and an experience-points label. Every method that touches frames first
 * saves the active workbench name, switches to "WORKBENCH_HomeScreen", works there, and then
 * restores the saved name. The created widget IDs are kept in fields; the update methods return
 * early while an ID is empty, so they do nothing before Load or after Clear. Each click handler
 * flips the setting, saves it with Write, and then redraws its own icon and tooltip.
 */
using System.Collections.Generic;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using SOLBETIX.CaligineNet.Translators;
using SOLBETIX.CaligineNet.Prefabs.Windows;
using SOLBETIX.Configuration;
using SOLBETIX.Data.Queries;

namespace SOLBETIX.Game.HomeScreen.Views;

public class HorizontalToolbarBase{
	/// <summary>
	/// ID of the toolbar panel that holds every widget; it is empty until Load runs and is reset to
	/// empty by Clear.
	/// </summary>
	protected string PanelID = "";

	/// <summary>
	/// Widget IDs that the update methods use to find their button or label; an empty string means
	/// "not built".
	/// </summary>
	protected string _buttonMusicToggleOnOffID = "";
	protected string _buttonSoundFXToggleOnOffID = "";
	protected string _labelExperiencePointsID = "";

	public void Load( bool firstTime = false){

		// Saves the current workbench name so the last line of Load can switch back to it after
		// the toolbar is built.
		string frameManagementName = GameScriptHandler.Modules.Workbench.Management.GetName(  );
		GameScriptHandler.Modules.Workbench.Management.Activate( "WORKBENCH_HomeScreen" );
		PanelID = GameScriptHandler.Modules.Workbench.Frames.Panel.CreatePanel( 32,32, 
			EAnchorType.LEFT_TOP,
			1856, 90, 
			EFaceDrawingMethod.VERTICALGRADIENT, "#211218", 0.6f  ); 
		GameScriptHandler.Modules.Workbench.Frames.Helpers.SetZIndex(PanelID, 1);


		// Buttons are laid out right to left: the menu button sits at x=1771, and each later
		// button is 128 further left, so music is at 1643 and sound effects at 1515.
		int hStart = 1771 ;
		int vStart = 5;
		int pb = hStart  ;
//------------------------ BASIC MENU -------------------		
		string iconPanelWidgetID = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(
			LinkedAction.FromAction(SOLBETIX.Game.Menu.Controller.Begin), 
			true,
			pb, vStart, EAnchorType.LEFT_TOP, 80, 80
			, "fancy_button"
		);
		// The menu icon and tooltip are fixed here, while the toggle buttons get theirs from their
		// update methods.
		GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(iconPanelWidgetID, "fancy_button", 1f); 
	 
		string content = GameScriptHandler.Modules.Workbench.Content.Texture.CreateIconScaled("Icon:Menu", 1.0f, default, default, default, default, EVerticalAlignment.CENTER, EHorizontalAlignment.CENTER);
		GameScriptHandler.Modules.Workbench.Frames.Helpers.Content( iconPanelWidgetID, content );

		string tooltip = PartsFactory.CreateTooltipText( Translator.Translate("tkeys.by_components.horizontalToolbar1.btnShowMenu.tooltip") );
		GameScriptHandler.Modules.Workbench.Frames.Helpers.Tooltip(iconPanelWidgetID, tooltip);

		GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(PanelID, iconPanelWidgetID);
		// Moves the x position left by one step so that the next button sits before the menu
		// button.
		pb = pb - 128;
//------------------------ MUSIC ONOFF -------------------		
		LinkedAction linkedActionOnClickTextButton = LinkedAction.FromAction(MusicButton_OnClick);
		// Created with no content; the UpdateMusicIcon call below fills in the icon and tooltip
		// that match the current music setting.
		_buttonMusicToggleOnOffID = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton( 
			linkedActionOnClickTextButton ,
			true,
			pb,vStart, EAnchorType.LEFT_TOP, 80, 80
			, "fancy_button"
		);
		GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(_buttonMusicToggleOnOffID, "fancy_button", 1f); 
		GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(PanelID,_buttonMusicToggleOnOffID);
		pb = pb - 128;
		// Called directly with null arguments, which the handler ignores; the button ID is already
		// set, so the early return does not fire.
		Calls.CallNow(UpdateMusicIcon, null, null, null);

//------------------------ SOUND FX ONOFF -------------------		
		LinkedAction linkedActionOnClickTextButton2 = LinkedAction.FromAction(SoundFXButton_OnClick);
		_buttonSoundFXToggleOnOffID = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton( 
			linkedActionOnClickTextButton2 ,
			true,
			pb,vStart, EAnchorType.LEFT_TOP, 80, 80
			, "fancy_button"
		);
		GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(_buttonSoundFXToggleOnOffID, "fancy_button", 1f); 
		GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(PanelID,_buttonSoundFXToggleOnOffID);
		// Same first-time fill as for music; this runs after the ID is stored in the field so the
		// empty-ID guard passes.
		Calls.CallNow(UpdateSoundFXIcon, null, null, null);

//------------------------ EXPERIENCE POINTS LABEL -------------------		
		CreateExperiencePointsLabel(0);
		

		// Places the panel in "gui" only after all child widgets have been added to it.
		GameScriptHandler.Modules.Workbench.Frames.Helpers.Place(PanelID, "gui");
		GameScriptHandler.Modules.Workbench.Management.Activate(frameManagementName);		
	}

	/// <summary>
	/// Virtual so a subclass can build the label differently; leftButtonLeft is used as the label's
	/// x position, and y is fixed at 5.
	/// </summary>
	protected virtual void CreateExperiencePointsLabel(int leftButtonLeft ){
		_labelExperiencePointsID = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel( leftButtonLeft,5, 
		EAnchorType.LEFT_TOP, -1, 90
		, EFaceDrawingMethod.HORIZONTALGRADIENT, "ABSENT"
		,0f
		);
		GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(_labelExperiencePointsID, "fancy_button", 1f); 
		string tooltip = PartsFactory.CreateTooltipText( Translator.Translate("tkeys.by_components.horizontalToolbar1.lblCollectionExp.tooltip") );
		GameScriptHandler.Modules.Workbench.Frames.Helpers.Tooltip(_labelExperiencePointsID, tooltip);

		GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(PanelID, _labelExperiencePointsID );		
		// The label is created with a placeholder face, and this call writes the real points text
		// into it.
		Calls.CallNow(UpdateExperiencePointsLabel, null, null, null);
	}

	/// <summary>
	/// Matches the linked-action handler signature so it can be wired to actions; the arguments are
	/// not used. It formats the translated text with the active collection's points: for example, a
	/// text of "XP: {0}" with 250 points shows "XP: 250".
	/// </summary>
	public virtual void UpdateExperiencePointsLabel(object caller, string linkedActionIdentifier, List<SimpleValue> parameters ){
		// The label ID is empty before Load and after Clear, so calls at those times leave the
		// workbench untouched.
		if( string.IsNullOrEmpty(_labelExperiencePointsID) )
		{
			return;
		}		
		string frameManagementName = GameScriptHandler.Modules.Workbench.Management.GetName(  );
		GameScriptHandler.Modules.Workbench.Management.Activate( "WORKBENCH_HomeScreen" );
		
		string messageText = Translator.Translate("tkeys.by_components.horizontalToolbar1.lblCollectionExp.text");
		int currentExperiencePoints = ActiveCollection.GetExperiencePoints();
		string frame = GameScriptHandler.Modules.Workbench.Content.Text.CreateText( string.Format( messageText, currentExperiencePoints)
			, Colors.ToolbarLabelTextColor, default, default, default, default, 
			EVerticalAlignment.BOTTOM, EHorizontalAlignment.LEFT, 
			"DisplaySubTitle_RSO"
		);
		GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_labelExperiencePointsID, frame);

		GameScriptHandler.Modules.Workbench.Management.Activate(frameManagementName);		
	}

//------------------GENERIC BUTTONS------------------------	
	public void MusicButton_OnClick(object caller, string linkedActionIdentifier, List<SimpleValue> parameters ){
		// Saves right after toggling so the new setting is kept, then redraws the icon from the
		// controller's current state and not from a local flag.
		SOLBETIX.Game.SoundAndMusic.Controller.ToggleMusicOnOff(  );
		SOLBETIX.Game.SoundAndMusic.Controller.Write(  );
		Calls.CallNow(UpdateMusicIcon, null, null, null);
	}	
	/// <summary>
	/// Reads IsMusicOn each time it runs, so it also fixes the icon if the setting was changed
	/// somewhere else.
	/// </summary>
	public void UpdateMusicIcon(object caller, string linkedActionIdentifier, List<SimpleValue> parameters ){
		if( string.IsNullOrEmpty(_buttonMusicToggleOnOffID) )
		{
			return;
		}

		string frameManagementName = GameScriptHandler.Modules.Workbench.Management.GetName(  );
		GameScriptHandler.Modules.Workbench.Management.Activate( "WORKBENCH_HomeScreen" );

		// Starts from the "off" icon and tooltip and switches both only when music is on, so the
		// two always match.
		string iconName = "Icon:NoMusic";
		string tooltipKey = "tkeys.by_components.horizontalToolbar1.btnToggleMusic.tooltip_disabled";
		if( SOLBETIX.Game.SoundAndMusic.Controller.IsMusicOn( ) ){
			iconName = "Icon:Music";
			tooltipKey = "tkeys.by_components.horizontalToolbar1.btnToggleMusic.tooltip_enabled";
		}			
		string tooltip = PartsFactory.CreateTooltipText( Translator.Translate(tooltipKey) );
		GameScriptHandler.Modules.Workbench.Frames.Helpers.Tooltip(_buttonMusicToggleOnOffID, tooltip);
		string content = GameScriptHandler.Modules.Workbench.Content.Texture.CreateIconScaled(iconName, 1.0f, default, default, default, default, EVerticalAlignment.CENTER, EHorizontalAlignment.CENTER);
		GameScriptHandler.Modules.Workbench.Frames.Helpers.Content( _buttonMusicToggleOnOffID, content );					
		
		GameScriptHandler.Modules.Workbench.Management.Activate(frameManagementName);		
	}	

	public void SoundFXButton_OnClick(object caller, string linkedActionIdentifier, List<SimpleValue> parameters ){
		// Same toggle-then-Write-then-refresh order as the music handler, applied to sound
		// effects.
		SOLBETIX.Game.SoundAndMusic.Controller.ToggleSoundFXOnOff();
		SOLBETIX.Game.SoundAndMusic.Controller.Write();
		Calls.CallNow(UpdateSoundFXIcon, null, null, null);		
	}	
	public void UpdateSoundFXIcon(object caller, string linkedActionIdentifier, List<SimpleValue> parameters ){
		if( string.IsNullOrEmpty(_buttonSoundFXToggleOnOffID) )
		{
			return;
		}

		string frameManagementName = GameScriptHandler.Modules.Workbench.Management.GetName(  );
		GameScriptHandler.Modules.Workbench.Management.Activate( "WORKBENCH_HomeScreen" );

		// The "off" values are the default and are replaced only when IsSoundFXOn returns true.
		string iconName = "Icon:NoSoundFx";
		string tooltipKey = "tkeys.by_components.horizontalToolbar1.btnToggleSound.tooltip_disabled";
		if( SOLBETIX.Game.SoundAndMusic.Controller.IsSoundFXOn( ) ){
			iconName = "Icon:SoundFx";
			tooltipKey = "tkeys.by_components.horizontalToolbar1.btnToggleSound.tooltip_enabled";
		}			
		string tooltip = PartsFactory.CreateTooltipText( Translator.Translate(tooltipKey) );
		GameScriptHandler.Modules.Workbench.Frames.Helpers.Tooltip(_buttonSoundFXToggleOnOffID, tooltip);
		string content = GameScriptHandler.Modules.Workbench.Content.Texture.CreateIconScaled(iconName, 1.0f, default, default, default, default, EVerticalAlignment.CENTER, EHorizontalAlignment.CENTER);
		GameScriptHandler.Modules.Workbench.Frames.Helpers.Content( _buttonSoundFXToggleOnOffID, content );		
		
		GameScriptHandler.Modules.Workbench.Management.Activate(frameManagementName);		
	}	
	
	/// <summary>
	/// Undoes Load: it removes the panel and empties every stored ID, so a later Load builds a new
	/// toolbar.
	/// </summary>
	public void Clear(){
		string frameManagementName = GameScriptHandler.Modules.Workbench.Management.GetName(  );
		GameScriptHandler.Modules.Workbench.Management.Activate(  "WORKBENCH_HomeScreen" );	

		// Removes the panel from "gui", the same target that Load placed it in.
		GameScriptHandler.Modules.DirectUI.Helpers.Remove( PanelID, "gui" );		

		// Resetting the IDs makes the update methods return early until the next Load, so stale
		// IDs are never used.
		_buttonMusicToggleOnOffID = "";
		_buttonSoundFXToggleOnOffID = "";
		_labelExperiencePointsID = "";
		PanelID = "";
		
		GameScriptHandler.Modules.Workbench.Management.Activate(frameManagementName);		
	}
}
