/*
 * Creates short-lived flyer controls showing text alone, with a texture, or with an icon, and
 * places them on a named layer of the active screen. The overloads that take colour and anchor
 * names parse them with Enums and delegate to the typed overloads. Each typed overload looks up
 * the layer and builds a Flyer with its sound settings. It then anchors the flyer at the given
 * screen point, initialises it and adds it to the layer under the control's Id.
 */
using BrileDexManager;
using GameControls.Controls.CommonGui;
using GameScriptHandler.BrileDexHandlers.Helpers;
using RalveTra;
using GuiCommons.Types.LayerTypes;
using GuiCommons.Types;
using GuiCommons.LinkableAction;
using GuiControls;

namespace GameScriptHandler.Modules.Messages
{
  public static class Flyers
  {
    /// <summary>
    /// String-name entry point for text flyers: foreColorName and anchorTypeName go through
    /// Enums.Parse_Color and Parse_EAnchorType, and every other argument passes through unchanged.
    /// </summary>
    public static void CreateFlyerText(
  string text, string font, string foreColorName, int screenX, int screenY,
  string anchorTypeName, int lifespan, double speedMultiplier, string soundCM,
  string soundRes, float soundVolume, string layerName)
    {
      GuiCommons.Types.Color foreColor = Enums.Parse_Color(foreColorName);
      GuiCommons.Types.EAnchorType anchorType = Enums.Parse_EAnchorType(anchorTypeName);

      CreateFlyerText(
        text, font, foreColor, screenX, screenY,
        anchorType, lifespan, speedMultiplier, soundCM,
        soundRes, soundVolume, layerName);
    }

    public static void CreateFlyerText(
      string text, string font, GuiCommons.Types.Color foreColor, int screenX, int screenY,
      EAnchorType anchorType, int lifespan, double speedMultiplier, string soundCM,
      string soundRes, float soundVolume, string layerName)
    {
      // The layer is found by its code on whichever screen is active at the moment of the call.
      GuiCommons.Types.LayerTypes.IScreenLayer targetLayer = ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName);

      // The sound fields SoundCM, SoundRes and SoundVolume are set through the initializer, before
      // the control is anchored or initialised.
      GuiCommons.Types.IFrameControl control = new Flyer(text, font, foreColor, lifespan, speedMultiplier)
      {
        SoundCM = soundCM,
        SoundRes = soundRes,
        SoundVolume = soundVolume
      };
      // The order is Anchor, then Init, then AddComponent, so the control is positioned and
      // initialised before the layer holds it.
      control.Anchor(screenX, screenY, anchorType);
      control.Init();
      // The layer keys the flyer by the control's own Id.
      targetLayer.AddComponent(control.Id, control);
    }

    public static void CreateFlyerTexture(
  string text, string font, string foreColorName, string cmName, string textureId,
  int textureHeight, int screenX, int screenY, string anchorTypeName, int lifespan,
  double speedMultiplier, string soundCM, string soundRes, float soundVolume, string layerName)
    {
      GuiCommons.Types.Color foreColor = Enums.Parse_Color(foreColorName);
      GuiCommons.Types.EAnchorType anchorType = Enums.Parse_EAnchorType(anchorTypeName);

      CreateFlyerTexture(
        text, font, foreColor, cmName, textureId,
        textureHeight, screenX, screenY, anchorType, lifespan,
        speedMultiplier, soundCM,
        soundRes, soundVolume, layerName);
    }

    /// <summary>
    /// The texture form adds cmName, textureId and textureHeight to the Flyer constructor;
    /// everything else matches the text form.
    /// </summary>
    public static void CreateFlyerTexture(
      string text, string font, GuiCommons.Types.Color foreColor, string cmName, string textureId, int textureHeight, int screenX, int screenY,
      EAnchorType anchorType, int lifespan, double speedMultiplier, string soundCM,
      string soundRes, float soundVolume, string layerName)
    {
      GuiCommons.Types.LayerTypes.IScreenLayer targetLayer = ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName);

      GuiCommons.Types.IFrameControl control = new Flyer(text, font, foreColor, cmName, textureId, textureHeight, lifespan, speedMultiplier)
      {
        SoundCM = soundCM,
        SoundRes = soundRes,
        SoundVolume = soundVolume
      };
      control.Anchor(screenX, screenY, anchorType);
      control.Init();
      targetLayer.AddComponent(control.Id, control);
    }

    public static void CreateFlyerIcon(
      string text, string font, string foreColorName, string iconName,
  int screenX, int screenY, string anchorTypeName, int lifespan, double speedMultiplier,
  string soundCM, string soundRes, float soundVolume, string layerName)
    {
      GuiCommons.Types.Color foreColor = Enums.Parse_Color(foreColorName);
      GuiCommons.Types.EAnchorType anchorType = Enums.Parse_EAnchorType(anchorTypeName);

      CreateFlyerIcon(
      text, font, foreColor, iconName, screenX, screenY,
      anchorType, lifespan, speedMultiplier,
  soundCM, soundRes, soundVolume, layerName);
    }

    /// <summary>
    /// The icon form passes iconName to the Flyer in place of the texture arguments.
    /// </summary>
    public static void CreateFlyerIcon(
      string text, string font, GuiCommons.Types.Color foreColor, string iconName,
      int screenX, int screenY, EAnchorType anchorType, int lifespan, double speedMultiplier,
      string soundCM, string soundRes, float soundVolume, string layerName)
    {
      GuiCommons.Types.LayerTypes.IScreenLayer targetLayer = ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName);

      GuiCommons.Types.IFrameControl control = new Flyer(text, font, foreColor, iconName, lifespan, speedMultiplier)
      {
        SoundCM = soundCM,
        SoundRes = soundRes,
        SoundVolume = soundVolume
      };
      control.Anchor(screenX, screenY, anchorType);
      control.Init();
      targetLayer.AddComponent(control.Id, control);
    }

    /// <summary>
    /// This variant has no string-name counterpart. Instead of SoundCM, SoundRes and SoundVolume,
    /// it takes a LinkedAction that is assigned as PlaySoundAlt.
    /// </summary>
    public static void CreateFlyerIcon(
     string text, string font, GuiCommons.Types.Color foreColor, string iconName,
     int screenX, int screenY, EAnchorType anchorType, int lifespan, double speedMultiplier,
     GuiCommons.LinkableAction.LinkedAction playSoundAlt, string layerName)
    {
      GuiCommons.Types.LayerTypes.IScreenLayer targetLayer = ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName);

      // The control is held as the concrete Flyer, through which PlaySoundAlt is assigned; no
      // SoundCM, SoundRes or SoundVolume is set here.
      GameControls.Controls.CommonGui.Flyer control = new GameControls.Controls.CommonGui.Flyer(text, font, foreColor, iconName, lifespan, speedMultiplier);
      control.PlaySoundAlt = playSoundAlt;
      control.Anchor(screenX, screenY, anchorType);
      control.Init();
      targetLayer.AddComponent(control.Id, control);
    }
  }
}
