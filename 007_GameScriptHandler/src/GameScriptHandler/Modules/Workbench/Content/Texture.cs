using GameData;
using GameScriptHandler.BrileDexHandlers.Helpers;
using GuiCommons.Types;
using GuiCommons.Types.GUI;
using GuiCommons.Types.LayerTypes;
using GuiControls;
using GuiControls.Content;
using GuiControls.ContentV2;
using System;

namespace GameScriptHandler.Modules.Workbench.Content
{
    /// <summary>
    /// Factory methods for texture, icon and sprite contents. Each one configures a content,
    /// registers it under a new GUID in the active bench and returns that id.
    /// </summary>
    public static class Texture
    {
        #region Color Texture
        /// <summary>
        /// <para>
        /// Creates a new texture content exact with a fixed size.
        /// </para>
        /// <para>
        /// All textrues are registered with this engine via C# code.
        /// This include assetname, texturename,and the boundaries
        /// where this texture is inside the provided asset.
        /// </para>
        /// </summary>
        /// <param name="cm">The name of a registered colorset to use.</param>
        /// <param name="texture">The name of the texture to display.</param>
        /// <param name="tintColorName">Tint color in string, can be in hex or a keyword like "RED"</param>
        /// <param name="transparency">A number from 0 (not transparent) to 1(fully transparent)</param>
        /// <param name="width">Fixed width in px</param>
        /// <param name="height">Fixed height in px</param>
        /// <param name="marginL">Left margin px</param>
        /// <param name="marginT">Top margin px</param>
        /// <param name="marginR">Right margin px</param>
        /// <param name="marginB">Bottom margin px</param>
        /// <param name="vAlignName">Vertical alignment of the content in the parent (frame), can be "Middle", "Bottom" or "Top". Any other value will be considered "Top"</param>
        /// <param name="hAlignName">Horizontal alignment of the content in the parent (frame), can be "Center", "Right" or "Left". Any other value will be considered "Left"</param>
        /// <returns>The content Id to be referenced when activating this content.</returns>
        public static string CreateTextureAtSize(
            string cm,
            string texture,
            string tintColorName,
            float transparency,
            int width,
            int height,
            int marginL,
            int marginT,
            int marginR,
            int marginB,
            string vAlignName,
            string hAlignName)
        {
            // Alignment and tint strings are converted here, then the typed overload builds the
            // content.
            EVerticalAlignment vAlign=Enums.Parse_EVerticalAlignment(vAlignName);
            EHorizontalAlignment hAlign=Enums.Parse_EHorizontalAlignment(hAlignName);
            Color tintColor=Enums.Parse_Color(tintColorName);
            return CreateTextureAtSize(cm, texture, tintColor, transparency, width, height, marginL, marginT, marginR, marginB, vAlign, hAlign);
        }

        /// <summary>
        /// <para>
        /// Creates a new texture content exact with a fixed size.
        /// </para>
        /// <para>
        /// All textrues are registered with this engine via C# code.
        /// This include assetname, texturename,and the boundaries
        /// where this texture is inside the provided asset.
        /// </para>
        /// </summary>
        /// <param name="cm">The name of a registered colorset to use.</param>
        /// <param name="texture">The name of the texture to display.</param>
        /// <param name="tintColor">Tint color</param>
        /// <param name="transparency">A number from 0 (not transparent) to 1(fully transparent)</param>
        /// <param name="width">Fixed width in px</param>
        /// <param name="height">Fixed height in px</param>
        /// <param name="marginL">Left margin px</param>
        /// <param name="marginT">Top margin px</param>
        /// <param name="marginR">Right margin px</param>
        /// <param name="marginB">Bottom margin px</param>
        /// <param name="vAlign">Vertical alignment of the content in the parent (frame).</param>
        /// <param name="hAlign">Horizontal alignment of the content in the parent (frame).</param>
        /// <returns>The content Id to be referenced when activating this content.</returns>
        public static string CreateTextureAtSize(
            string cm,
            string texture,
            Color tintColor,
            float transparency,
            int width,
            int height,
            int marginL,
            int marginT,
            int marginR,
            int marginB,
            EVerticalAlignment vAlign,
            EHorizontalAlignment hAlign)
        {
            AllGameData gData = GameData.Singleton.Instance.GameData;
            // The colorset name goes to the constructor, while texture id, margins, fixed size and
            // alignment are set through the initializer. All of them are assigned before Init
            // runs.
            var texCont = new TextureContentFix(cm)
            {
                TextureId = texture,
                Margins = new Sides(marginL, marginT, marginR, marginB),
                Transparency = transparency,
                TintColor = tintColor,
                FixWidth = width,
                FixHeight = height,
                VAlign=vAlign,
                HAlign=hAlign
            };
            // Init then LoadContent run on the fully configured object before it is registered. If
            // either throws, nothing is added to the bench and no id is returned.
            texCont.Init();
            texCont.LoadContent();

            // A fresh GUID per call means repeated calls with the same texture create independent
            // contents.
            string id = Guid.NewGuid().ToString();
            gData.WorkbenchManager.ActiveBench.ContentBench.Set(id, texCont);
            return id;
        }

        /// <summary>
        /// <para>
        /// Creates a new texture content stretched to the size of the frame that contains it.
        /// </para>
        /// <para>
        /// All textrues are registered with this engine via C# code.
        /// This include assetname, texturename,and the boundaries
        /// where this texture is inside the provided asset.
        /// </para>
        /// </summary>
        /// <param name="cm">The name of a registered colorset to use.</param>
        /// <param name="texture">The name of the texture to display.</param>
        /// <param name="tintColorName">Tint color in string, can be in hex or a keyword like "RED"</param>
        /// <param name="transparency">A number from 0 (not transparent) to 1(fully transparent)</param>
        /// <param name="marginL">Left margin px</param>
        /// <param name="marginT">Top margin px</param>
        /// <param name="marginR">Right margin px</param>
        /// <param name="marginB">Bottom margin px</param>
        /// <returns>The content Id to be referenced when activating this content.</returns>
        public static string CreateTextureStretchedToFill(
            string cm,
            string texture,
            string tintColorName,
            float transparency,
            int marginL,
            int marginT,
            int marginR,
            int marginB)
        {
            // Only the tint is converted. The stretched variant takes no alignment because it
            // fills the frame inside its margins.
            Color tintColor = Enums.Parse_Color(tintColorName);
            return CreateTextureStretchedToFill(cm, texture, tintColor, transparency, marginL, marginT, marginR, marginB);
        }

        /// <summary>
        /// <para>
        /// Creates a new texture content stretched to the size of the frame that contains it.
        /// </para>
        /// <para>
        /// All textrues are registered with this engine via C# code.
        /// This include assetname, texturename,and the boundaries
        /// where this texture is inside the provided asset.
        /// </para>
        /// </summary>
        /// <param name="cm">The name of a registered colorset to use.</param>
        /// <param name="texture">The name of the texture to display.</param>
        /// <param name="tintColor">Tint color</param>
        /// <param name="transparency">A number from 0 (not transparent) to 1(fully transparent)</param>
        /// <param name="marginL">Left margin px</param>
        /// <param name="marginT">Top margin px</param>
        /// <param name="marginR">Right margin px</param>
        /// <param name="marginB">Bottom margin px</param>
        /// <returns>The content Id to be referenced when activating this content.</returns>
        public static string CreateTextureStretchedToFill(
            string cm,
            string texture,
            Color tintColor,
            float transparency = 0f,
            int marginL = 0,
            int marginT = 0,
            int marginR = 0,
            int marginB = 0)
        {
            AllGameData gData = GameData.Singleton.Instance.GameData;
            // No size or alignment is set on TextureContentStretch. The margins are the only
            // layout inputs, and they default to zero on every side.
            var texCont = new TextureContentStretch(cm)
            {
                TextureId = texture,
                Margins = new Sides(marginL, marginT, marginR, marginB),
                Transparency = transparency,
                TintColor = tintColor
            };
            // Same order as the fixed-size variant: configure, then Init, then LoadContent, then
            // register.
            texCont.Init();
            texCont.LoadContent();

            string id = Guid.NewGuid().ToString();
            gData.WorkbenchManager.ActiveBench.ContentBench.Set(id, texCont);
            return id;
        }

        /// <summary>
        /// <para>
        /// Creates a new texture content scaled to fit the frame that contains it.
        /// Notice that in this case, content will self adapt to try to fill space.
        /// </para>
        /// <para>
        /// All textrues are registered with this engine via C# code.
        /// This include assetname, texturename,and the boundaries
        /// where this texture is inside the provided asset.
        /// </para>
        /// <para>
        /// A ratio based on width and height is important to render textures that scale.
        /// Use this ratio to keep aspect ratio of the texture even if resized.
        /// </para>
        /// </summary>
        /// <param name="cm">The name of a registered colorset to use.</param>
        /// <param name="texture">The name of the texture to display.</param>
        /// <param name="tintColorName">Tint color in string, can be in hex or a keyword like "RED"</param>
        /// <param name="transparency">A number from 0 (not transparent) to 1(fully transparent)</param>
        /// <param name="ratioWidth">Ratio of the image width</param>
        /// <param name="ratioHeight">Ratio of the image height</param>
        /// <param name="marginL">Left margin px</param>
        /// <param name="marginT">Top margin px</param>
        /// <param name="marginR">Right margin px</param>
        /// <param name="marginB">Bottom margin px</param>
        /// <param name="vAlignName">Vertical alignment of the content in the parent (frame), can be "Middle", "Bottom" or "Top". Any other value will be considered "Top"</param>
        /// <param name="hAlignName">Horizontal alignment of the content in the parent (frame), can be "Center", "Right" or "Left". Any other value will be considered "Left"</param>
        /// <returns>The content Id to be referenced when activating this content.</returns>
        public static string CreateTextureScaled(
            string cm,
            string texture,
            string tintColorName,
            float transparency,
            int ratioWidth,
            int ratioHeight,
            int marginL,
            int marginT,
            int marginR,
            int marginB,
            string vAlignName,
            string hAlignName)
        {
            // Alignment and tint strings are converted here, then the typed overload builds the
            // scaled texture.
            EVerticalAlignment vAlign=Enums.Parse_EVerticalAlignment(vAlignName);
            EHorizontalAlignment hAlign=Enums.Parse_EHorizontalAlignment(hAlignName);
            Color tintColor = Enums.Parse_Color(tintColorName);
            return CreateTextureScaled(cm, texture, tintColor, transparency, ratioWidth, ratioHeight, marginL, marginT, marginR, marginB, vAlign, hAlign);
        }

        /// <summary>
        /// <para>
        /// Creates a new texture content scaled to fit the frame that contains it.
        /// Notice that in this case, content will self adapt to try to fill space.
        /// </para>
        /// <para>
        /// All textrues are registered with this engine via C# code.
        /// This include assetname, texturename,and the boundaries
        /// where this texture is inside the provided asset.
        /// </para>
        /// <para>
        /// A ratio based on width and height is important to render textures that scale.
        /// Use this ratio to keep aspect ratio of the texture even if resized.
        /// </para>
        /// </summary>
        /// <param name="cm">The name of a registered colorset to use.</param>
        /// <param name="texture">The name of the texture to display.</param>
        /// <param name="tintColor">Tint color</param>
        /// <param name="transparency">A number from 0 (not transparent) to 1(fully transparent)</param>
        /// <param name="ratioWidth">Ratio of the image width</param>
        /// <param name="ratioHeight">Ratio of the image height</param>
        /// <param name="marginL">Left margin px</param>
        /// <param name="marginT">Top margin px</param>
        /// <param name="marginR">Right margin px</param>
        /// <param name="marginB">Bottom margin px</param>
        /// <param name="vAlign">Vertical alignment of the content in the parent (frame).</param>
        /// <param name="hAlign">Horizontal alignment of the content in the parent (frame).</param>
        /// <returns>The content Id to be referenced when activating this content.</returns>
        public static string CreateTextureScaled(
            string cm,
            string texture,
            Color tintColor,
            float transparency,
            int ratioWidth,
            int ratioHeight,
            int marginL,
            int marginT,
            int marginR,
            int marginB,
            EVerticalAlignment vAlign,
            EHorizontalAlignment hAlign)
        {
            AllGameData gData = GameData.Singleton.Instance.GameData;
            // RatioWidth and RatioHeight describe a shape rather than a size. For example, 16 and
            // 9 ask for a 16:9 proportion while the content adapts to the frame.
            var texCont = new TextureContent(cm)
            {
                TextureId = texture,
                Margins = new Sides(marginL, marginT, marginR, marginB),
                Transparency = transparency,
                TintColor = tintColor,
                RatioWidth = ratioWidth,
                RatioHeight = ratioHeight,
                VAlign = vAlign,
                HAlign = hAlign
            };
            // Init and LoadContent run before registration, as with the other texture contents.
            texCont.Init();
            texCont.LoadContent();

            string id = Guid.NewGuid().ToString();
            gData.WorkbenchManager.ActiveBench.ContentBench.Set(id, texCont);
            return id;
        }
        #endregion
        #region Icon
        /// <summary>
        /// Uses an icon to create a texture content scaled to fit the frame that contains it.
        /// Notice that in this case, content will self adapt to try to fill space.
        /// </summary>
        /// <param name="iconName">icon name (part of the assigned colorset to place texture)</param>
        /// <param name="scale">scale to keep height of the icon</param>
        /// <param name="marginL">Left margin px</param>
        /// <param name="marginT">Top margin px</param>
        /// <param name="marginR">Right margin px</param>
        /// <param name="marginB">Bottom margin px</param>
        /// <param name="vAlignName">Vertical alignment of the content in the parent (frame), can be "Middle", "Bottom" or "Top". Any other value will be considered "Top"</param>
        /// <param name="hAlignName">Horizontal alignment of the content in the parent (frame), can be "Center", "Right" or "Left". Any other value will be considered "Left"</param>
        /// <returns>The content Id to be referenced when activating this content.</returns>
        public static string CreateIconScaled(
            string iconName,
            float scale,
            int marginL,
            int marginT,
            int marginR,
            int marginB,
            string vAlignName,
            string hAlignName)
        {
            // Icons take no tint or transparency, so only the two alignment strings are converted.
            EVerticalAlignment vAlign = Enums.Parse_EVerticalAlignment(vAlignName);
            EHorizontalAlignment hAlign=Enums.Parse_EHorizontalAlignment(hAlignName);
            return CreateIconScaled(iconName, scale, marginL, marginT, marginR, marginB, vAlign, hAlign);
        }

        /// <summary>
        /// Uses an icon to create a texture content scaled to fit the frame that contains it.
        /// Notice that in this case, content will self adapt to try to fill space.
        /// </summary>
        /// <param name="iconName">icon name (part of the assigned colorset to place texture)</param>
        /// <param name="scale">scale to keep height of the icon</param>
        /// <param name="marginL">Left margin px</param>
        /// <param name="marginT">Top margin px</param>
        /// <param name="marginR">Right margin px</param>
        /// <param name="marginB">Bottom margin px</param>
        /// <param name="vAlign">Vertical alignment of the content in the parent (frame).</param>
        /// <param name="hAlign">Horizontal alignment of the content in the parent (frame).</param>
        /// <returns>The content Id to be referenced when activating this content.</returns>
        public static string CreateIconScaled(
            string iconName,
            float scale = 1f,
            int marginL = 0,
            int marginT = 0,
            int marginR = 0,
            int marginB = 0,
            EVerticalAlignment vAlign = EVerticalAlignment.Middle,
            EHorizontalAlignment hAlign = EHorizontalAlignment.Center)
        {
            // The typed overload defaults to Middle and Center. The string overload has no
            // defaults, so a caller always supplies both alignments there.
            AllGameData gData = GameData.Singleton.Instance.GameData;
            // IconContent gets no Init or LoadContent call here, unlike the texture contents
            // above. Only the icon name, scale, alignment and margins are set.
            var iconCont = new IconContent()
            {
                Icon = iconName,
                Scale=scale,
                VAlign = vAlign,
                HAlign = hAlign,
                Margins = new Sides(marginL, marginT, marginR, marginB)
            };

            string id = Guid.NewGuid().ToString();
            gData.WorkbenchManager.ActiveBench.ContentBench.Set(id, iconCont);
            return id;
        }

        /// <summary>
        /// Uses an icon to create a multi icon content scaled to fit the frame that contains it.
        /// Notice that in this case, content will self adapt to try to fill space.
        /// </summary>
        /// <param name="iconName">icon name (part of the assigned colorset to place texture)</param>
        /// <param name="scale">scale to keep height of the icon</param>
        /// <param name="marginL">Left margin px</param>
        /// <param name="marginT">Top margin px</param>
        /// <param name="marginR">Right margin px</param>
        /// <param name="marginB">Bottom margin px</param>
        /// <param name="vAlignName">Vertical alignment of the content in the parent (frame), can be "Middle", "Bottom" or "Top". Any other value will be considered "Top"</param>
        /// <param name="hAlignName">Horizontal alignment of the content in the parent (frame), can be "Center", "Right" or "Left". Any other value will be considered "Left"</param>
        /// <returns>The content Id to be referenced when activating this content.</returns>
        public static string CreateMultiIcon(
            int countIcons,
            string iconName,
            float scale,
            int marginL,
            int marginT,
            int marginR,
            int marginB,
            string vAlignName,
            string hAlignName)
        {
            // countIcons is passed through unchanged. Zero or negative values are not checked
            // here.
            EVerticalAlignment vAlign = Enums.Parse_EVerticalAlignment(vAlignName);
            EHorizontalAlignment hAlign = Enums.Parse_EHorizontalAlignment(hAlignName);
            return CreateMultiIcon(countIcons, iconName, scale, marginL, marginT, marginR, marginB, vAlign, hAlign);
        }

        /// <summary>
        /// Uses an icon to create a multi iconcontent scaled to fit the frame that contains it.
        /// Notice that in this case, content will self adapt to try to fill space.
        /// </summary>
        /// <param name="iconName">icon name (part of the assigned colorset to place texture)</param>
        /// <param name="scale">scale to keep height of the icon</param>
        /// <param name="marginL">Left margin px</param>
        /// <param name="marginT">Top margin px</param>
        /// <param name="marginR">Right margin px</param>
        /// <param name="marginB">Bottom margin px</param>
        /// <param name="vAlign">Vertical alignment of the content in the parent (frame).</param>
        /// <param name="hAlign">Horizontal alignment of the content in the parent (frame).</param>
        /// <returns>The content Id to be referenced when activating this content.</returns>
        public static string CreateMultiIcon(
            int countIcons,
            string iconName,
            float scale,
            int marginL,
            int marginT,
            int marginR,
            int marginB,
            EVerticalAlignment vAlign,
            EHorizontalAlignment hAlign)
        {
            AllGameData gData = GameData.Singleton.Instance.GameData;
            // IconsCount is the only setting beyond the single icon variant. Scale, alignment and
            // margins mean the same as in CreateIconScaled.
            var iconCont = new MultiIconContent()
            {
                Icon = iconName,
                Scale = scale,
                VAlign = vAlign,
                HAlign = hAlign,
                IconsCount=countIcons,
                Margins = new Sides(marginL, marginT, marginR, marginB)
            };

            // As with the other factories, the new GUID is the only way to reach this content
            // later.
            string id = Guid.NewGuid().ToString();
            gData.WorkbenchManager.ActiveBench.ContentBench.Set(id, iconCont);
            return id;
        }
        #endregion
        #region Sprite
        /// <summary>
        /// Uses an sprite id to create a sprite content scaled to fit the frame that contains it.
        /// </summary>
        /// <param name="spriteId">The id of a registered sprite</param>
        /// <param name="offsetX">The number of pixels the content should be moved from its assigned container margins</param>
        /// <param name="offsetY">The number of pixels the content should be moved from its assigned container margin</param>
        /// <param name="scaleW">The scale of the content width, based on current resolution and calculated using base aspect ratio</param>
        /// <param name="scaleH">The scale of the content height, based on current resolution and calculated using base aspect ratio</param>
        /// <param name="transparency">A number from 0 (not transparent) to 1(fully transparent)</param>
        /// <param name="tintColorName">Tint color in string, can be in hex or a keyword like "RED"</param>
        /// <param name="constraintLevel">Use these constraints to keep the size of the sprite. Values available are "None, Parent, Sprite, Both"</param>
        /// <returns>The content Id to be referenced when activating this content.</returns>
        public static string CreateSpriteScaled(
            string spriteId,
            int offsetX,
            int offsetY,
            float scaleW = 1f,
            float scaleH = 1f,
            float transparency = 0f,
            string tintColorName = "#FFFFFF",
            string constraintLevel = "Parent"
            )
        {
            // The default tint string "#FFFFFF" goes through the same parser as any
            // caller-supplied colour.
            Color tintColor = Enums.Parse_Color(tintColorName);
            // The default constraint name is "Parent". The resulting level can be changed later
            // through Helpers.SetConstraint using the returned id.
            ESpriteConstraintLevel spriteContraintLevel=Enums.Parse_ESpriteConstraintLevel(constraintLevel);
            return CreateSpriteScaled(spriteId, offsetX, offsetY, scaleW, scaleH, transparency, tintColor, spriteContraintLevel);
        }

        /// <summary>
        /// Uses an sprite id to create a sprite content scaled to fit the frame that contains it.
        /// </summary>
        /// <param name="spriteId">The id of a registered sprite</param>
        /// <param name="offsetX">The number of pixels the content should be moved from its assigned container margins</param>
        /// <param name="offsetY">The number of pixels the content should be moved from its assigned container margin</param>
        /// <param name="scaleW">The scale of the content width, based on current resolution and calculated using base aspect ratio</param>
        /// <param name="scaleH">The scale of the content height, based on current resolution and calculated using base aspect ratio</param>
        /// <param name="transparency">A number from 0 (not transparent) to 1(fully transparent)</param>
        /// <param name="tintColor">Tint color</param>
        /// <param name="spriteContraintLevel">Use these constraints to keep the size of the sprite</param>
        /// <returns>The content Id to be referenced when activating this content.</returns>
        public static string CreateSpriteScaled(
            string spriteId,
            int offsetX,
            int offsetY,
            float scaleW,
            float scaleH,
            float transparency,
            Color tintColor,
            ESpriteConstraintLevel spriteContraintLevel)
        {
            AllGameData gData = GameData.Singleton.Instance.GameData;
            // Sprites are positioned by offsets and per-axis scales instead of margins and
            // alignment. ScaleW and ScaleH are independent, so unequal values change the sprite's
            // proportions.
            var sprCont = new SpriteContent()
            {
                SpriteId = spriteId,
                ScaleH = scaleH,
                ScaleW = scaleW,
                OffsetX = offsetX,
                OffsetY = offsetY,
                Transparency = transparency,
                TintColor = tintColor,
                ConstraintLevel = spriteContraintLevel
            };
            // The content is registered without an Init or LoadContent call, the same as icons and
            // text.
            string id = Guid.NewGuid().ToString();
            gData.WorkbenchManager.ActiveBench.ContentBench.Set(id, sprCont);
            return id;
        }
        #endregion
    }
}
