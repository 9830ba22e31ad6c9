/*
 * Creates tip controls from plain text, from a texture or from an icon, and places them on a named
 * layer of the active screen. Each form has an overload that takes names for the colour, anchor
 * and face drawing method, parses them through Enums and delegates to the typed overload. The
 * typed overloads look up the layer and build a Tip with the drawing method, its parameter, the
 * lifespan and the sound settings. They then anchor it at the screen point, initialise it and add
 * it to the layer under its Id.
 */
using BrileDexManager;
using GameControls.Controls.CommonGui;
using GameScriptHandler.BrileDexHandlers.Helpers;
using RalveTra;
using GuiCommons.Types.LayerTypes;
using GuiCommons.Types;
using GuiControls;

namespace GameScriptHandler.Modules.Messages
{
  public static class Tips
  {

    /// <summary>
    /// Three names are parsed here, while drawingMethodParameter stays a string and is passed on
    /// unparsed.
    /// </summary>
    public static void CreateTipFromText(string text, string foreColorName, 
      int screenX, int screenY, string anchorTypeName, string drawingMethodName, string drawingMethodParameter,
      int lifespan, string soundCM, string soundRes, float soundVolume, string layerName)
    {
      GuiCommons.Types.Color foreColor = Enums.Parse_Color(foreColorName);
      GuiCommons.Types.EAnchorType anchorType = Enums.Parse_EAnchorType(anchorTypeName);
      GuiCommons.Types.EFaceDrawingMethod drawingMethod = Enums.Parse_EFaceDrawingMethod(drawingMethodName);

      CreateTipFromText(
        text, foreColor, screenX, screenY, anchorType,
         drawingMethod, drawingMethodParameter, lifespan, soundCM,
        soundRes, soundVolume, layerName);
    }

    public static void CreateTipFromText(
      string text, GuiCommons.Types.Color foreColor, int screenX, int screenY, GuiCommons.Types.EAnchorType anchorType,
      GuiCommons.Types.EFaceDrawingMethod drawingMethod, string drawingMethodParameter, int lifespan, string soundCM,
      string soundRes, float soundVolume, string layerName)
    {
      // The layer is resolved by its code on the screen that is active when the call runs.
      GuiCommons.Types.LayerTypes.IScreenLayer targetLayer = ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName);

      // Unlike Flyer, Tip takes no font. Text and colour come first, then the drawing method, its
      // parameter and the lifespan.
      GuiCommons.Types.IFrameControl control = new Tip(
        text, foreColor,
        drawingMethod, drawingMethodParameter, lifespan)
      {
        SoundCM = soundCM,
        SoundRes = soundRes,
        SoundVolume = soundVolume
      };
      // Same order as the flyers: anchor, initialise, then add to the layer keyed by the control's
      // Id.
      control.Anchor(screenX, screenY, anchorType);
      control.Init();
      targetLayer.AddComponent(control.Id, control);
    }

    /// <summary>
    /// String-name texture entry point: it does the same three Enums parses as the text form, then
    /// calls the typed texture overload directly.
    /// </summary>
    public static void CreateTipFromTexture(
      string text, string foreColorName, string cmName, string textureId,
  int textureHeight, int screenX, int screenY, string anchorTypeName, string drawingMethodName, string drawingMethodParameter,
  int lifespan, string soundCM, string soundRes, float soundVolume, string layerName)
    {
      GuiCommons.Types.Color foreColor = Enums.Parse_Color(foreColorName);
      GuiCommons.Types.EAnchorType anchorType = Enums.Parse_EAnchorType(anchorTypeName);
      GuiCommons.Types.EFaceDrawingMethod drawingMethod = Enums.Parse_EFaceDrawingMethod(drawingMethodName);

      CreateTipFromTexture(
        text, foreColor, cmName, textureId,
  textureHeight, screenX, screenY, anchorType, drawingMethod, drawingMethodParameter,
  lifespan, soundCM, soundRes, soundVolume, layerName);
    }

    /// <summary>
    /// The texture form inserts cmName, textureId and textureHeight after the colour in the Tip
    /// constructor.
    /// </summary>
    public static void CreateTipFromTexture(
      string text, GuiCommons.Types.Color foreColor, string cmName, string textureId, int textureHeight, int screenX, int screenY,
      GuiCommons.Types.EAnchorType anchorType, GuiCommons.Types.EFaceDrawingMethod drawingMethod, string drawingMethodParameter, int lifespan, string soundCM,
      string soundRes, float soundVolume, string layerName)
    {
      GuiCommons.Types.LayerTypes.IScreenLayer targetLayer = ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName);

      GuiCommons.Types.IFrameControl control = new Tip(
        text, foreColor, cmName, textureId, textureHeight,
        drawingMethod, drawingMethodParameter, lifespan)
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
    /// Icon entry point with the same parsing as the other two forms: drawingMethodName goes
    /// through Parse_EFaceDrawingMethod, while iconName passes through unchanged.
    /// </summary>
    public static void CreateTipFromIcon(
      string text, string foreColorName, string iconName,
      int screenX, int screenY, string anchorTypeName, string drawingMethodName, string drawingMethodParameter,
      int lifespan, string soundCM, string soundRes, float soundVolume, string layerName)
    {
      GuiCommons.Types.Color foreColor = Enums.Parse_Color(foreColorName);
      GuiCommons.Types.EAnchorType anchorType = Enums.Parse_EAnchorType(anchorTypeName);
      GuiCommons.Types.EFaceDrawingMethod drawingMethod = Enums.Parse_EFaceDrawingMethod(drawingMethodName);

      CreateTipFromIcon(
    text, foreColor, iconName, screenX, screenY, anchorType,
     drawingMethod, drawingMethodParameter, lifespan, soundCM,
    soundRes, soundVolume, layerName);
    }

    /// <summary>
    /// The icon form puts iconName after the colour; unlike Flyers, there is no LinkedAction
    /// variant here.
    /// </summary>
    public static void CreateTipFromIcon(
      string text, GuiCommons.Types.Color foreColor, string iconName, int screenX, int screenY, EAnchorType anchorType,
      EFaceDrawingMethod drawingMethod, string drawingMethodParameter, int lifespan, string soundCM,
      string soundRes, float soundVolume, string layerName)
    {
      GuiCommons.Types.LayerTypes.IScreenLayer targetLayer = ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName);

      GuiCommons.Types.IFrameControl control = new Tip(
        text, foreColor, iconName, drawingMethod, drawingMethodParameter, lifespan)
      {
        SoundCM = soundCM,
        SoundRes = soundRes,
        SoundVolume = soundVolume
      };
      // Anchored before Init, as in every create method in this file.
      control.Anchor(screenX, screenY, anchorType);
      control.Init();
      targetLayer.AddComponent(control.Id, control);
    }
  }
}
