namespace GuiCommons.Types
{
    /// <summary>
    /// How a control's face is drawn. The first six are the ways there are; the others are the names
    /// the parts and the scripts also use for them.
    /// </summary>
    public enum EFaceDrawingMethod
    {
        /// <summary>No face.</summary>
        None,
        /// <summary>The face is drawn as the frame is (the frame method says what it uses).</summary>
        Image,
        /// <summary>The middle of the colour set ColorSetName.</summary>
        Color,
        /// <summary>The registered GUI texture FaceBuiltInGuiTexture.</summary>
        BuiltInGuiTexture,
        /// <summary>FaceBuiltInColor: a registered GUI texture (a plain colour), or a colour given by name or hex.</summary>
        BuiltInColor,
        /// <summary>FaceTrueColor.</summary>
        TrueColor,

        NoFace = None,
        none = None,
        Nothing = None,
        Absent = None,
        FDM_NONE = None,
        Unprocessed = None,
        Static = None,
        OnlyFace = None,
        Stretched = None,
        StretchedJoined = None,
        NatureScaleFaceToFit = None,
        HORIZONTALGRADIENT = None,
        Montage = None,
        UseNoColor = None,
        Transparent = None,
        TRANSPARENT = None,
        TransparentAndErased = None,
        AlphaChannelMinimum = None,
        SameAsFrame = Image,
        ColorSet = Color,
        ButtonFace = Color,
        COLORSET = Color,
        UseColor = Color,
        TintedColor = Color,
        Custom = Color,
        Texture = Color,
        IMAGESET = Color,
        BuiltIn = BuiltInGuiTexture,
        Picture = BuiltInGuiTexture,
        EMBOSSED = BuiltInGuiTexture,
        Border = BuiltInGuiTexture,
        FDM_FACE_PADDED = BuiltInGuiTexture,
        SIMPLE_TEXTURE = BuiltInGuiTexture,
        SolidColor = BuiltInColor,
        solidColor = BuiltInColor,
        BuildInColor = BuiltInColor,
        BuildInColor_With_Gradient = BuiltInColor,
        UseSpecialColor = BuiltInColor,
        UseColorWithTransparency = BuiltInColor,
        InterpolateVertical = BuiltInColor,
        VERTICALGRADIENT = BuiltInColor,
        TruecolorNonTransparent = TrueColor,
        ScaleHeight = TrueColor,
        WhiteFill = TrueColor,
        Augmented = None,
    }
}
