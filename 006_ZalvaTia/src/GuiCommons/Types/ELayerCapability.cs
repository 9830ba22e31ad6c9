using System;

namespace GuiCommons.Types
{
    /// <summary>
    /// What a screen layer holds; the script names of the game are the other spellings.
    /// </summary>
    [Flags]
    public enum ELayerCapability
    {
        Visuals = 1,
        ModalDialogs = 2,
        Controls = 4,
        SpritesAndFx = 8,
        SpritesFx = 16,
        OupsSprites = 32,
        FlyersQueue = 64,
        DebugInfo = 128,
        DeveloperInfo = 256,
        EventSender = 512,
        EventsReceiver = 1024,
        UserInput = 2048,

        Sprites2D = Visuals,
        SystemDialogs = ModalDialogs,
        CustomDialogs = Controls,
        CustomSprites = SpritesAndFx,
        TipsAndFlyers = FlyersQueue,
        DebugDialogger = DebugInfo,
        Developer = DeveloperInfo,
    }
}
