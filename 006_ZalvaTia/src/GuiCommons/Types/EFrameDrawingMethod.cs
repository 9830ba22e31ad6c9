namespace GuiCommons.Types
{
    /// <summary>
    /// How a control's frame (its border) is drawn. The first four are the ways there are; the others are the names
    /// the parts and the scripts also use for them.
    /// </summary>
    public enum EFrameDrawingMethod
    {
        /// <summary>No frame.</summary>
        None,
        /// <summary>The border parts of the colour set ColorSetName.</summary>
        Color,
        /// <summary>FrameColor: a registered GUI texture (a plain colour), or a colour given by name or hex.</summary>
        BuiltInColor,
        /// <summary>FaceTrueColor.</summary>
        TrueColor,

        NoFrame = None,
        DoNotDraw = None,
        UseNoColor = None,
        Disabled = None,
        Flat = None,
        ColorSetFrame = Color,
        ButtonFrame = Color,
        Texture = Color,
        UseColor = Color,
        DrawFrame = Color,
        DrawBoth = Color,
        Surface = Color,
        Full = Color,
        All = Color,
        Box = Color,
        DefaultOnly = Color,
        SHIELDS_CODE = Color,
        BuiltIn = BuiltInColor,
        UseSideColors = BuiltInColor,
        Rectangle = BuiltInColor,
    }
}
