namespace GuiCommons
{
    /// <summary>
    /// The three kinds of fonts: MonoGame sprite fonts, bitmap (BMFont) fonts and fonts drawn from a TTF file.
    /// </summary>
    public enum EFontType
    {
        EngineMonogame,
        EngineMonogameExtended,
        EngineDynamic,

        Sprite = EngineMonogame,
        SpriteFont = EngineMonogame,
        Bitmap = EngineMonogameExtended,
        ContentFont = EngineMonogameExtended,
        Dynamic = EngineDynamic,
        DynamicFont = EngineDynamic,
        TTF = EngineDynamic,
    }
}
