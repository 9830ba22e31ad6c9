/*
 * Maps setting names, given as text, onto configuration values so that each setting can be written
 * and read as a string. SetTranslatable parses the name case-insensitively into an EOldTextCodes
 * member. A switch then converts the text for that member and stores it in the matching property
 * of Gui, Specialized, Scripts or another configuration class: text is stored as is, whole numbers
 * go through Int32.Parse and colors through ColorHelper.ConvertFromHexOrName. GetTranslatable
 * follows the same parse-and-switch path in reverse and turns the stored value back into text. The
 * class keeps no state of its own, and several recognized names are accepted but change nothing.
 */
using GuiCommons.Exceptions;
using GuiCommons.Types;
using System;

using SysConfig;
using Gui = SysConfig.Gui;
using Specialized = SysConfig.Specialized;


namespace GameScriptHandler.Modules.Sys
{
    using Scripts = SysConfig.Scripts;

    /// <summary>
    /// Holds no fields, so every effect of its methods lands in the configuration properties it
    /// writes. Those are reached through type names, so a value set here is what any later reader
    /// of that property sees, and a later set simply overwrites an earlier one.
    /// </summary>
    public static class OldTranslatables
    {
        
        /// <summary>
        /// Stores translation in the setting named by translatableName. In each case the conversion
        /// runs before the assignment, so if Int32.Parse or the color conversion throws, the
        /// previous setting stays in place. Example: SetTranslatable("tooltip_margins", " 12 ")
        /// matches Tooltip_Margins despite the casing. Int32.Parse accepts the surrounding spaces
        /// and yields 12, which becomes Gui.Tooltip.Margins.
        /// </summary>
        public static void SetTranslatable(string translatableName, string translation)
        {
            // Receives the parsed member and is meaningful only when TryParse returns true.
            SysConfig.EOldTextCodes sysConstantEnum;

            // With ignoreCase set to true, names match regardless of case, so "MAIN_WINDOWTITLE"
            // and "Main_WindowTitle" select the same member. A null or unmatched name makes
            // TryParse return false, and the else branch throws UnknowEnumMemberException with the
            // name appended to its message. TryParse also accepts a numeric string such as "9999"
            // and produces that number as an enum value even if no member has it. Such a value
            // passes this test and ends in the default case below instead.
            if (Enum.TryParse(translatableName, true, out sysConstantEnum))
            {
                // GetTranslatable switches over the same members. Adding an EOldTextCodes member
                // therefore means adding a case to both switches, or that name throws
                // NotSupportedException in whichever method lacks it.
                switch (sysConstantEnum)
                {
                    // Text settings pass straight to their property with no trimming or checking
                    // here, so leading spaces or an empty string are kept exactly as given.
                    case EOldTextCodes.Tooltip_Font:
                        Gui.Tooltip.Font = translation;
                        break;

                    // Color settings go through ColorHelper.ConvertFromHexOrName, and
                    // GetTranslatable reads them back through ColorHelper.ConvertToHex. The text
                    // read back is the converter's output and need not match the text that was
                    // written.
                    case EOldTextCodes.Tooltip_TextColor:
                        Gui.Tooltip.TextColor = ColorHelper.ConvertFromHexOrName(translation);
                        break;

                    // Numeric settings use Int32.Parse with the current culture. A leading sign
                    // and surrounding white space are allowed, so "-4" gives -4. "4.0", "1,000"
                    // and an empty string throw FormatException, a value outside the Int32 range
                    // such as "3000000000" throws OverflowException, and null throws
                    // ArgumentNullException.
                    case EOldTextCodes.Tooltip_Margins:
                        Gui.Tooltip.Margins = Int32.Parse(translation);
                        break;

                    // ControlState is kept as plain text here; whatever reads
                    // Gui.Tooltip.ControlState decides what the value means.
                    case EOldTextCodes.Tooltip_ControlState:
                        Gui.Tooltip.ControlState = translation;
                        break;

                    case EOldTextCodes.Tooltip_ColorSet:
                        Gui.Tooltip.ColorSet = translation;
                        break;

                    // The frame drawing method and its parameter are separate settings written
                    // independently, so setting one leaves the other unchanged.
                    case EOldTextCodes.Tooltip_FrameDrawingMethod:
                        Gui.Tooltip.FrameDrawingMethod = translation;
                        break;

                    case EOldTextCodes.Tooltip_FrameDrawingMethodParameter:
                        Gui.Tooltip.FrameDrawingMethodParameter = translation;
                        break;

                    // The frame tint and the face tint further down are converted separately, so
                    // each needs its own call.
                    case EOldTextCodes.Tooltip_FrameTint:
                        Gui.Tooltip.FrameTint = ColorHelper.ConvertFromHexOrName(translation);
                        break;

                    case EOldTextCodes.Tooltip_FaceDrawingMethod:
                        Gui.Tooltip.FaceDrawingMethod = translation;
                        break;

                    case EOldTextCodes.Tooltip_FaceDrawingMethodParameter:
                        Gui.Tooltip.FaceDrawingMethodParameter = translation;
                        break;

                    case EOldTextCodes.Tooltip_FaceTint:
                        Gui.Tooltip.FaceTint = ColorHelper.ConvertFromHexOrName(translation);
                        break;

                    // Each border side is its own setting and each call changes only that side, so
                    // giving all four sides one width takes four calls.
                    case EOldTextCodes.Tooltip_BorderLeft:
                        Gui.Tooltip.BorderLeft = Int32.Parse(translation);
                        break;

                    case EOldTextCodes.Tooltip_BorderTop:
                        Gui.Tooltip.BorderTop = Int32.Parse(translation);
                        break;

                    case EOldTextCodes.Tooltip_BorderRight:
                        Gui.Tooltip.BorderRight = Int32.Parse(translation);
                        break;

                    case EOldTextCodes.Tooltip_BorderBottom:
                        Gui.Tooltip.BorderBottom = Int32.Parse(translation);
                        break;

                    // Padding follows the same per-side pattern as the borders above, each side
                    // parsed with Int32.Parse and stored without a range check.
                    case EOldTextCodes.Tooltip_PaddingLeft:
                        Gui.Tooltip.PaddingLeft = Int32.Parse(translation);
                        break;

                    case EOldTextCodes.Tooltip_PaddingTop:
                        Gui.Tooltip.PaddingTop = Int32.Parse(translation);
                        break;

                    case EOldTextCodes.Tooltip_PaddingRight:
                        Gui.Tooltip.PaddingRight = Int32.Parse(translation);
                        break;

                    case EOldTextCodes.Tooltip_PaddingBottom:
                        Gui.Tooltip.PaddingBottom = Int32.Parse(translation);
                        break;

                    // All Debugger settings, the Color4 entries included, are stored as raw
                    // strings with no ColorHelper conversion, unlike the Gui colors. Any check of
                    // their format is left to the code that reads them.
                    case EOldTextCodes.Debugger_LineTemplate:
                        Specialized.Debugger.LineTemplate = translation;
                        break;

                    case EOldTextCodes.Debugger_FpsIfRunningSlowly:
                        Specialized.Debugger.FpsIfRunningSlowly = translation;
                        break;

                    case EOldTextCodes.Debugger_FpsIfRunningNormally:
                        Specialized.Debugger.FpsIfRunningNormally = translation;
                        break;

                    // This member is recognized but ignored. The value is discarded with no
                    // exception, and GetTranslatable returns String.Empty for it whatever was
                    // passed here.
                    case EOldTextCodes.Debugger_FpsIfRunningVerySlowly:
                        break;

                    // Stored as text like the other Debugger entries, even though it is a color.
                    case EOldTextCodes.Debugger_LineNumberColor:
                        Specialized.Debugger.LineNumberColor = translation;
                        break;

                    // The Color4 group runs through the same list of kinds as the Name4 group
                    // below, one setting per kind, each written independently.
                    case EOldTextCodes.Debugger_Color4DebugWrite:
                        Specialized.Debugger.Color4DebugWrite = translation;
                        break;

                    case EOldTextCodes.Debugger_Color4Info:
                        Specialized.Debugger.Color4Info = translation;
                        break;

                    case EOldTextCodes.Debugger_Color4Trace:
                        Specialized.Debugger.Color4Trace = translation;
                        break;

                    case EOldTextCodes.Debugger_Color4DebugInfo:
                        Specialized.Debugger.Color4DebugInfo = translation;
                        break;

                    case EOldTextCodes.Debugger_Color4Warning:
                        Specialized.Debugger.Color4Warning = translation;
                        break;

                    case EOldTextCodes.Debugger_Color4Cheat:
                        Specialized.Debugger.Color4Cheat = translation;
                        break;

                    case EOldTextCodes.Debugger_Color4Log:
                        Specialized.Debugger.Color4Log = translation;
                        break;

                    case EOldTextCodes.Debugger_Color4HandledErrorInfo:
                        Specialized.Debugger.Color4HandledErrorInfo = translation;
                        break;

                    case EOldTextCodes.Debugger_Color4ErrorInfo:
                        Specialized.Debugger.Color4ErrorInfo = translation;
                        break;

                    // The Name4 entries are plain strings stored unchanged, each paired by kind
                    // with a Color4 entry above.
                    case EOldTextCodes.Debugger_Name4DebugWrite:
                        Specialized.Debugger.Name4DebugWrite = translation;
                        break;

                    case EOldTextCodes.Debugger_Name4Info:
                        Specialized.Debugger.Name4Info = translation;
                        break;

                    case EOldTextCodes.Debugger_Name4Trace:
                        Specialized.Debugger.Name4Trace = translation;
                        break;

                    case EOldTextCodes.Debugger_Name4DebugInfo:
                        Specialized.Debugger.Name4DebugInfo = translation;
                        break;

                    case EOldTextCodes.Debugger_Name4Warning:
                        Specialized.Debugger.Name4Warning = translation;
                        break;

                    case EOldTextCodes.Debugger_Name4Cheat:
                        Specialized.Debugger.Name4Cheat = translation;
                        break;

                    case EOldTextCodes.Debugger_Name4Log:
                        Specialized.Debugger.Name4Log = translation;
                        break;

                    case EOldTextCodes.Debugger_Name4HandledErrorInfo:
                        Specialized.Debugger.Name4HandledErrorInfo = translation;
                        break;

                    case EOldTextCodes.Debugger_Name4ErrorInfo:
                        Specialized.Debugger.Name4ErrorInfo = translation;
                        break;

                    // Of the SystemDialogs members, only the Ok, Yes and No texts are stored. The
                    // shortcut, Cancel text and size members are accepted and store nothing.
                    case EOldTextCodes.SystemDialogs_ButtonOkText:
                        Specialized.SystemDialogs.ButtonOkText = translation;
                        break;

                    // Accepted and ignored; the name is valid, so no exception is raised, and it
                    // reads back as String.Empty.
                    case EOldTextCodes.SystemDialogs_ButtonOkShortcut:
                        break;

                    case EOldTextCodes.SystemDialogs_ButtonYesText:
                        Specialized.SystemDialogs.ButtonYesText = translation;
                        break;

                    case EOldTextCodes.SystemDialogs_ButtonYesShortcut:
                        break;

                    case EOldTextCodes.SystemDialogs_ButtonNoText:
                        Specialized.SystemDialogs.ButtonNoText = translation;
                        break;

                    case EOldTextCodes.SystemDialogs_ButtonNoShortcut:
                        break;

                    // Unlike the Ok, Yes and No texts, the Cancel text is not stored, so setting
                    // it has no effect.
                    case EOldTextCodes.SystemDialogs_ButtonCancelText:
                        break;

                    case EOldTextCodes.SystemDialogs_ButtonCancelShortcut:
                        break;

                    // The button width, height and spacing members are accepted but store nothing,
                    // even though their values would be numbers; the text is not even parsed, so
                    // non-numeric input does not throw here.
                    case EOldTextCodes.SystemDialogs_ButtonWidth:
                        break;

                    case EOldTextCodes.SystemDialogs_ButtonHeight:
                        break;

                    case EOldTextCodes.SystemDialogs_ButtonSpacing:
                        break;

                    // Cursor size and point shifts are integers. Int32.Parse accepts negative
                    // values, so a shift of "-2" is stored as -2 with no range check here.
                    case EOldTextCodes.Cursor_CursorSize:
                        Gui.Cursor.CursorSize = Int32.Parse(translation);
                        break;

                    case EOldTextCodes.Cursor_CursorPoint_ShiftV:
                        Gui.Cursor.CursorPointShiftV = Int32.Parse(translation);
                        break;

                    case EOldTextCodes.Cursor_CursorPoint_ShiftH:
                        Gui.Cursor.CursorPointShiftH = Int32.Parse(translation);
                        break;

                    // Both cursor tints use the color converter, and the clicker tint is set
                    // independently of the main tint.
                    case EOldTextCodes.Cursor_CursorTint:
                        Gui.Cursor.CursorTint = ColorHelper.ConvertFromHexOrName(translation);
                        break;

                    case EOldTextCodes.Cursor_CursorClickerTint:
                        Gui.Cursor.CursorClickerTint = ColorHelper.ConvertFromHexOrName(translation);
                        break;

                    // The slider and the scrollbar each have their own Tint and ColorsetName, so
                    // setting one does not restyle the other through this method.
                    case EOldTextCodes.ScrollbarSlider_Tint:
                        Gui.ScrollbarSlider.Tint = ColorHelper.ConvertFromHexOrName(translation);
                        break;

                    case EOldTextCodes.ScrollbarSlider_ColorsetName:
                        Gui.ScrollbarSlider.ColorsetName = translation;
                        break;

                    case EOldTextCodes.Scrollbar_Tint:
                        Gui.Scrollbar.Tint = ColorHelper.ConvertFromHexOrName(translation);
                        break;

                    case EOldTextCodes.Scrollbar_ColorsetName:
                        Gui.Scrollbar.ColorsetName = translation;
                        break;

                    // Accepted and ignored; no style propagation setting is stored and the value
                    // is never inspected.
                    case EOldTextCodes.Scrollbar_PropagateStyleToChildren:
                        break;

                    // The width is parsed as an integer, and a zero or negative width passes
                    // through unchecked here.
                    case EOldTextCodes.Scrollbar_ScrollbarWidth:
                        Gui.Scrollbar.ScrollbarWidth = Int32.Parse(translation);
                        break;

                    // The dialog title, label and button each have their own Font and TextColor in
                    // separate Gui classes, so a font set for one does not apply to the others
                    // here.
                    case EOldTextCodes.Dialog_BasicControl_DialogTitle_Font:
                        Gui.DialogTitle.Font = translation;
                        break;

                    case EOldTextCodes.Dialog_BasicControl_DialogTitle_TextColor:
                        Gui.DialogTitle.TextColor = ColorHelper.ConvertFromHexOrName(translation);
                        break;

                    case EOldTextCodes.Label_BasicControl_Font:
                        Gui.Label.Font = translation;
                        break;

                    case EOldTextCodes.Label_BasicControl_TextColor:
                        Gui.Label.TextColor = ColorHelper.ConvertFromHexOrName(translation);
                        break;

                    case EOldTextCodes.Button_BasicControl_Font:
                        Gui.Button.Font = translation;
                        break;

                    case EOldTextCodes.Button_BasicControl_TextColor:
                        Gui.Button.TextColor = ColorHelper.ConvertFromHexOrName(translation);
                        break;

                    // Parsed like the other sizes and stored without bounds.
                    case EOldTextCodes.Button_BasicControl_StandardButtonHeight:
                        Gui.Button.StandardButtonHeight = Int32.Parse(translation);
                        break;

                    // The Common entries write Gui.Common, which is separate from per-control
                    // values such as Gui.Tooltip.Margins, so this method does not copy a common
                    // value into any control's own setting.
                    case EOldTextCodes.BasicControl_Common_ControlSpacing:
                        Gui.Common.ControlSpacing = Int32.Parse(translation);
                        break;

                    case EOldTextCodes.BasicControl_Common_Padding:
                        Gui.Common.Padding = Int32.Parse(translation);
                        break;

                    case EOldTextCodes.BasicControl_Common_Border:
                        Gui.Common.Border = Int32.Parse(translation);
                        break;

                    case EOldTextCodes.BasicControl_Common_Margins:
                        Gui.Common.Margins = Int32.Parse(translation);
                        break;

                    // ColorSet is a name kept as text, while the three tints that follow are
                    // colors converted by ColorHelper.
                    case EOldTextCodes.BasicControl_Common_ColorSet:
                        Gui.Common.ColorSet = translation;
                        break;

                    case EOldTextCodes.BasicControl_Common_FaceTint:
                        Gui.Common.FaceTint = ColorHelper.ConvertFromHexOrName(translation);
                        break;

                    case EOldTextCodes.BasicControl_Common_BorderTint:
                        Gui.Common.BorderTint = ColorHelper.ConvertFromHexOrName(translation);
                        break;

                    case EOldTextCodes.BasicControl_Common_TrueColor:
                        Gui.Common.TrueColor = ColorHelper.ConvertFromHexOrName(translation);
                        break;

                    // Flyer and Tip each have a FaceMargin parsed as an integer and a Font kept as
                    // text. Only Tip also has a Tint.
                    case EOldTextCodes.Flyer_FaceMargin:
                        Gui.Flyer.FaceMargin = Int32.Parse(translation);
                        break;

                    case EOldTextCodes.Flyer_Font:
                        Gui.Flyer.Font = translation;
                        break;

                    case EOldTextCodes.Tip_Font:
                        Gui.Tip.Font = translation;
                        break;

                    case EOldTextCodes.Tip_FaceMargin:
                        Gui.Tip.FaceMargin = Int32.Parse(translation);
                        break;

                    case EOldTextCodes.Tip_Tint:
                        Gui.Tip.Tint = ColorHelper.ConvertFromHexOrName(translation);
                        break;

                    // This and the other Maul entries below are accepted but store nothing; they
                    // read back as String.Empty.
                    case EOldTextCodes.Maul_KeybindingName_WrongArgumentsCount:
                        break;

                    // Script settings are stored unchanged in Scripts, the alias for
                    // SysConfig.Scripts declared inside the namespace.
                    case EOldTextCodes.Scripts_OnEscOnce:
                        Scripts.OnEscOnce = translation;
                        break;

                    case EOldTextCodes.Scripts_OnEscTwice:
                        Scripts.OnEscTwice = translation;
                        break;

                    case EOldTextCodes.Maul_KeybindingName_InvalidKeyName:
                        break;

                    case EOldTextCodes.Maul_KeybindingName_InvalidValue:
                        break;

                    case EOldTextCodes.Maul_KeybindingName_AltNotSupported:
                        break;

                    case EOldTextCodes.Maul_KeybindingName_KeyAlreadyBound:
                        break;

                    case EOldTextCodes.Maul_KeybindingName_NotProvided:
                        break;

                    case EOldTextCodes.Maul_KeybindingName_InvalidModifier:
                        break;

                    // The mouse wheel and key entries are handled like the Esc entries: the text
                    // is stored unchanged, one property per event.
                    case EOldTextCodes.Scripts_OnMouseWheelUp:
                        Scripts.OnMouseWheelUp = translation;
                        break;

                    case EOldTextCodes.Scripts_OnMouseWheelDown:
                        Scripts.OnMouseWheelDown = translation;
                        break;

                    case EOldTextCodes.Scripts_OnKeyPress:
                        Scripts.OnKeyPress = translation;
                        break;

                    case EOldTextCodes.Scripts_OnKeyCharPress:
                        Scripts.OnKeyCharPress = translation;
                        break;

                    case EOldTextCodes.Scripts_OnFKeyPress:
                        Scripts.OnFKeyPress = translation;
                        break;

                    case EOldTextCodes.Scripts_OnKeyNonCharSpecialPress:
                        Scripts.OnKeyNonCharSpecialPress = translation;
                        break;

                    // The screenshot and fullscreen entries are plain text like the other script
                    // settings.
                    case EOldTextCodes.Scripts_OnScreenshotSaved:
                        Scripts.OnScreenshotSaved = translation;
                        break;

                    case EOldTextCodes.Scripts_OnFullscreenToggled:
                        Scripts.OnFullscreenToggled = translation;
                        break;

                    // File and folder settings are stored exactly as given. No path is checked,
                    // normalized or created here.
                    case EOldTextCodes.FilesNFolders_ScreenshotFilenameTemplate:
                        FilesNFolders.ScreenshotFilenameTemplate = translation;
                        break;

                    case EOldTextCodes.FilesNFolders_RomingFolderForSaves:
                        FilesNFolders.RomingFolderForSaves = translation;
                        break;

                    case EOldTextCodes.FilesNFolders_RomingFolderForScreenshots:
                        FilesNFolders.RomingFolderForScreenshots = translation;
                        break;

                    // The deployment entries are separate values, so changing DeployLocationParent
                    // leaves DeployLocation unchanged here.
                    case EOldTextCodes.FilesNFolders_FolderToSkipDeployment:
                        FilesNFolders.FolderToSkipDeployment = translation;
                        break;

                    case EOldTextCodes.FilesNFolders_DeployLocation:
                        FilesNFolders.DeployLocation = translation;
                        break;

                    case EOldTextCodes.FilesNFolders_DeployLocationParent:
                        FilesNFolders.DeployLocationParent = translation;
                        break;

                    // Both dialog title template members are accepted and ignored.
                    case EOldTextCodes.Dialog_DialogTitleTemplate:
                        break;

                    case EOldTextCodes.Dialog_DialogTitleWithoutTemplateTemplate:
                        break;

                    // The Millestone border is numeric, but the template member just below is
                    // ignored, so only the number can be changed by name.
                    case EOldTextCodes.Gui_Millestone_Border:
                        Gui.Millestone.Border = Int32.Parse(translation);
                        break;

                    case EOldTextCodes.Gui_Millestone_BorderTemplate:
                        break;

                    // The culture code and time format are stored as text without validation here.
                    case EOldTextCodes.Localization_CultureCode:
                        Localization.CultureCode = translation;
                        break;

                    case EOldTextCodes.Localization_TimeOfDayFormat:
                        Localization.TimeOfDayFormat = translation;
                        break;

                    // The Main settings are stored unchanged, including the data folder path.
                    case EOldTextCodes.Main_Screen_StartLinkedAction:
                        Main.ScreenStartLinkedAction = translation;
                        break;

                    case EOldTextCodes.Main_WindowTitle:
                        Main.WindowTitle = translation;
                        break;

                    case EOldTextCodes.Main_DataFolder:
                        Main.DataFolder = translation;
                        break;

                    // Reached only by a parsed value that has no case above, such as a numeric
                    // string or a member added to EOldTextCodes without a case here. Nothing is
                    // stored before the exception is thrown.
                    default:
                        throw new NotSupportedException("Invalid value for enumeration member!");
                }
            }
            else
                throw new UnknowEnumMemberException("Unknown enumeration member " + translatableName);
        }
        
        /// <summary>
        /// Returns the current value of the named setting as text, using the same case-insensitive
        /// lookup and throwing the same exceptions as SetTranslatable. Integers come back through
        /// ToString, colors through ColorHelper.ConvertToHex, text as stored, and ignored members
        /// as String.Empty. Example: after SetTranslatable("Cursor_CursorSize", "+032"),
        /// Int32.Parse stores 32, so GetTranslatable("cursor_cursorsize") returns "32", not the
        /// original text.
        /// </summary>
        public static string GetTranslatable(string translatableName)
        {
            SysConfig.EOldTextCodes sysConstantEnum;

            // Same parse as in SetTranslatable. An unmatched or null name reaches the else branch
            // and throws, rather than returning null or String.Empty.
            if (Enum.TryParse(translatableName, true, out sysConstantEnum))
            {
                // Every case returns, so no case falls through. String.Empty marks the members
                // that SetTranslatable ignores, which makes them look the same as a text setting
                // that holds an empty string.
                switch (sysConstantEnum)
                {
                    case EOldTextCodes.Tooltip_Font:
                        return Gui.Tooltip.Font;

                    // Colors are returned as ConvertToHex output, whatever form was passed when
                    // they were set.
                    case EOldTextCodes.Tooltip_TextColor:
                        return ColorHelper.ConvertToHex(Gui.Tooltip.TextColor);

                    // Int32.ToString uses the current culture. Passed back to SetTranslatable
                    // under the same culture, the text parses to the same number, for example 12
                    // becomes "12" and then 12 again.
                    case EOldTextCodes.Tooltip_Margins:
                        return Gui.Tooltip.Margins.ToString();

                    case EOldTextCodes.Tooltip_ControlState:
                        return Gui.Tooltip.ControlState;

                    case EOldTextCodes.Tooltip_ColorSet:
                        return Gui.Tooltip.ColorSet;

                    case EOldTextCodes.Tooltip_FrameDrawingMethod:
                        return Gui.Tooltip.FrameDrawingMethod;

                    case EOldTextCodes.Tooltip_FrameDrawingMethodParameter:
                        return Gui.Tooltip.FrameDrawingMethodParameter;

                    // The frame and face tints are read through the same hex conversion as the
                    // text color.
                    case EOldTextCodes.Tooltip_FrameTint:
                        return ColorHelper.ConvertToHex(Gui.Tooltip.FrameTint);

                    case EOldTextCodes.Tooltip_FaceDrawingMethod:
                        return Gui.Tooltip.FaceDrawingMethod;

                    case EOldTextCodes.Tooltip_FaceDrawingMethodParameter:
                        return Gui.Tooltip.FaceDrawingMethodParameter;

                    case EOldTextCodes.Tooltip_FaceTint:
                        return ColorHelper.ConvertToHex(Gui.Tooltip.FaceTint);

                    // The border and padding sides are read one at a time, each formatted as a
                    // plain decimal integer.
                    case EOldTextCodes.Tooltip_BorderLeft:
                        return Gui.Tooltip.BorderLeft.ToString();

                    case EOldTextCodes.Tooltip_BorderTop:
                        return Gui.Tooltip.BorderTop.ToString();

                    case EOldTextCodes.Tooltip_BorderRight:
                        return Gui.Tooltip.BorderRight.ToString();

                    case EOldTextCodes.Tooltip_BorderBottom:
                        return Gui.Tooltip.BorderBottom.ToString();

                    case EOldTextCodes.Tooltip_PaddingLeft:
                        return Gui.Tooltip.PaddingLeft.ToString();

                    case EOldTextCodes.Tooltip_PaddingTop:
                        return Gui.Tooltip.PaddingTop.ToString();

                    case EOldTextCodes.Tooltip_PaddingRight:
                        return Gui.Tooltip.PaddingRight.ToString();

                    case EOldTextCodes.Tooltip_PaddingBottom:
                        return Gui.Tooltip.PaddingBottom.ToString();

                    // Debugger values are returned exactly as stored, because no conversion was
                    // applied when they were set.
                    case EOldTextCodes.Debugger_LineTemplate:
                        return Specialized.Debugger.LineTemplate;

                    case EOldTextCodes.Debugger_FpsIfRunningSlowly:
                        return Specialized.Debugger.FpsIfRunningSlowly;

                    case EOldTextCodes.Debugger_FpsIfRunningNormally:
                        return Specialized.Debugger.FpsIfRunningNormally;

                    // Always String.Empty, because SetTranslatable discards this member.
                    case EOldTextCodes.Debugger_FpsIfRunningVerySlowly:
                        return String.Empty;

                    case EOldTextCodes.Debugger_LineNumberColor:
                        return Specialized.Debugger.LineNumberColor;

                    case EOldTextCodes.Debugger_Color4DebugWrite:
                        return Specialized.Debugger.Color4DebugWrite;

                    case EOldTextCodes.Debugger_Color4Info:
                        return Specialized.Debugger.Color4Info;

                    case EOldTextCodes.Debugger_Color4Trace:
                        return Specialized.Debugger.Color4Trace;

                    case EOldTextCodes.Debugger_Color4DebugInfo:
                        return Specialized.Debugger.Color4DebugInfo;

                    case EOldTextCodes.Debugger_Color4Warning:
                        return Specialized.Debugger.Color4Warning;

                    case EOldTextCodes.Debugger_Color4Cheat:
                        return Specialized.Debugger.Color4Cheat;

                    case EOldTextCodes.Debugger_Color4Log:
                        return Specialized.Debugger.Color4Log;

                    case EOldTextCodes.Debugger_Color4HandledErrorInfo:
                        return Specialized.Debugger.Color4HandledErrorInfo;

                    case EOldTextCodes.Debugger_Color4ErrorInfo:
                        return Specialized.Debugger.Color4ErrorInfo;

                    // The Name4 entries are returned as stored, matching the Color4 entries above
                    // kind by kind.
                    case EOldTextCodes.Debugger_Name4DebugWrite:
                        return Specialized.Debugger.Name4DebugWrite;

                    case EOldTextCodes.Debugger_Name4Info:
                        return Specialized.Debugger.Name4Info;

                    case EOldTextCodes.Debugger_Name4Trace:
                        return Specialized.Debugger.Name4Trace;

                    case EOldTextCodes.Debugger_Name4DebugInfo:
                        return Specialized.Debugger.Name4DebugInfo;

                    case EOldTextCodes.Debugger_Name4Warning:
                        return Specialized.Debugger.Name4Warning;

                    case EOldTextCodes.Debugger_Name4Cheat:
                        return Specialized.Debugger.Name4Cheat;

                    case EOldTextCodes.Debugger_Name4Log:
                        return Specialized.Debugger.Name4Log;

                    case EOldTextCodes.Debugger_Name4HandledErrorInfo:
                        return Specialized.Debugger.Name4HandledErrorInfo;

                    case EOldTextCodes.Debugger_Name4ErrorInfo:
                        return Specialized.Debugger.Name4ErrorInfo;

                    // Only the Ok, Yes and No texts return stored values. The remaining
                    // SystemDialogs members return String.Empty.
                    case EOldTextCodes.SystemDialogs_ButtonOkText:
                        return Specialized.SystemDialogs.ButtonOkText;

                    // Empty because the shortcut is never stored.
                    case EOldTextCodes.SystemDialogs_ButtonOkShortcut:
                        return String.Empty;

                    case EOldTextCodes.SystemDialogs_ButtonYesText:
                        return Specialized.SystemDialogs.ButtonYesText;

                    case EOldTextCodes.SystemDialogs_ButtonYesShortcut:
                        return String.Empty;

                    case EOldTextCodes.SystemDialogs_ButtonNoText:
                        return Specialized.SystemDialogs.ButtonNoText;

                    case EOldTextCodes.SystemDialogs_ButtonNoShortcut:
                        return String.Empty;

                    // The Cancel text reads as String.Empty, even after SetTranslatable was called
                    // with a non-empty value.
                    case EOldTextCodes.SystemDialogs_ButtonCancelText:
                        return String.Empty;

                    case EOldTextCodes.SystemDialogs_ButtonCancelShortcut:
                        return String.Empty;

                    // The button size and spacing members return String.Empty rather than a
                    // number, so passing this result to Int32.Parse would throw FormatException.
                    case EOldTextCodes.SystemDialogs_ButtonWidth:
                        return String.Empty;

                    case EOldTextCodes.SystemDialogs_ButtonHeight:
                        return String.Empty;

                    case EOldTextCodes.SystemDialogs_ButtonSpacing:
                        return String.Empty;

                    // Cursor size and shifts are formatted with ToString, so negative shifts come
                    // back with a leading sign.
                    case EOldTextCodes.Cursor_CursorSize:
                        return Gui.Cursor.CursorSize.ToString();

                    case EOldTextCodes.Cursor_CursorPoint_ShiftV:
                        return Gui.Cursor.CursorPointShiftV.ToString();

                    case EOldTextCodes.Cursor_CursorPoint_ShiftH:
                        return Gui.Cursor.CursorPointShiftH.ToString();

                    // Both cursor tints are returned as hex text from ColorHelper.ConvertToHex.
                    case EOldTextCodes.Cursor_CursorTint:
                        return ColorHelper.ConvertToHex(Gui.Cursor.CursorTint);

                    case EOldTextCodes.Cursor_CursorClickerTint:
                        return ColorHelper.ConvertToHex(Gui.Cursor.CursorClickerTint);

                    // Slider and scrollbar colors are read separately, matching how they are
                    // written.
                    case EOldTextCodes.ScrollbarSlider_Tint:
                        return ColorHelper.ConvertToHex(Gui.ScrollbarSlider.Tint);

                    case EOldTextCodes.ScrollbarSlider_ColorsetName:
                        return Gui.ScrollbarSlider.ColorsetName;

                    case EOldTextCodes.Scrollbar_Tint:
                        return ColorHelper.ConvertToHex(Gui.Scrollbar.Tint);

                    case EOldTextCodes.Scrollbar_ColorsetName:
                        return Gui.Scrollbar.ColorsetName;

                    // Returns String.Empty because the propagation setting is not stored.
                    case EOldTextCodes.Scrollbar_PropagateStyleToChildren:
                        return String.Empty;

                    // The width comes back as decimal text of the stored integer.
                    case EOldTextCodes.Scrollbar_ScrollbarWidth:
                        return Gui.Scrollbar.ScrollbarWidth.ToString();

                    // Fonts are returned as stored text, and the paired text colors go through
                    // ConvertToHex.
                    case EOldTextCodes.Dialog_BasicControl_DialogTitle_Font:
                        return Gui.DialogTitle.Font;

                    case EOldTextCodes.Dialog_BasicControl_DialogTitle_TextColor:
                        return ColorHelper.ConvertToHex(Gui.DialogTitle.TextColor);

                    case EOldTextCodes.Label_BasicControl_Font:
                        return Gui.Label.Font;

                    case EOldTextCodes.Label_BasicControl_TextColor:
                        return ColorHelper.ConvertToHex(Gui.Label.TextColor);

                    case EOldTextCodes.Button_BasicControl_Font:
                        return Gui.Button.Font;

                    case EOldTextCodes.Button_BasicControl_TextColor:
                        return ColorHelper.ConvertToHex(Gui.Button.TextColor);

                    // The standard button height is formatted like every other integer setting
                    // here.
                    case EOldTextCodes.Button_BasicControl_StandardButtonHeight:
                        return Gui.Button.StandardButtonHeight.ToString();

                    // The Common spacing, padding, border and margins come back as decimal text.
                    case EOldTextCodes.BasicControl_Common_ControlSpacing:
                        return Gui.Common.ControlSpacing.ToString();

                    case EOldTextCodes.BasicControl_Common_Padding:
                        return Gui.Common.Padding.ToString();

                    case EOldTextCodes.BasicControl_Common_Border:
                        return Gui.Common.Border.ToString();

                    case EOldTextCodes.BasicControl_Common_Margins:
                        return Gui.Common.Margins.ToString();

                    // ColorSet is returned as stored text, while the tints below are converted to
                    // hex.
                    case EOldTextCodes.BasicControl_Common_ColorSet:
                        return Gui.Common.ColorSet;

                    case EOldTextCodes.BasicControl_Common_FaceTint:
                        return ColorHelper.ConvertToHex(Gui.Common.FaceTint);

                    case EOldTextCodes.BasicControl_Common_BorderTint:
                        return ColorHelper.ConvertToHex(Gui.Common.BorderTint);

                    // TrueColor goes through ConvertToHex like the other color settings.
                    case EOldTextCodes.BasicControl_Common_TrueColor:
                        return ColorHelper.ConvertToHex(Gui.Common.TrueColor);

                    // FaceMargin is numeric for both Flyer and Tip, while both Fonts are text.
                    case EOldTextCodes.Flyer_FaceMargin:
                        return Gui.Flyer.FaceMargin.ToString();

                    case EOldTextCodes.Flyer_Font:
                        return Gui.Flyer.Font;

                    case EOldTextCodes.Tip_Font:
                        return Gui.Tip.Font;

                    case EOldTextCodes.Tip_FaceMargin:
                        return Gui.Tip.FaceMargin.ToString();

                    case EOldTextCodes.Tip_Tint:
                        return ColorHelper.ConvertToHex(Gui.Tip.Tint);

                    // The Maul entries all return String.Empty because nothing is stored for them.
                    case EOldTextCodes.Maul_KeybindingName_WrongArgumentsCount:
                        return String.Empty;

                    // Script settings return the text held in Scripts unchanged.
                    case EOldTextCodes.Scripts_OnEscOnce:
                        return Scripts.OnEscOnce;

                    case EOldTextCodes.Scripts_OnEscTwice:
                        return Scripts.OnEscTwice;

                    case EOldTextCodes.Maul_KeybindingName_InvalidKeyName:
                        return String.Empty;

                    case EOldTextCodes.Maul_KeybindingName_InvalidValue:
                        return String.Empty;

                    case EOldTextCodes.Maul_KeybindingName_AltNotSupported:
                        return String.Empty;

                    case EOldTextCodes.Maul_KeybindingName_KeyAlreadyBound:
                        return String.Empty;

                    case EOldTextCodes.Maul_KeybindingName_NotProvided:
                        return String.Empty;

                    case EOldTextCodes.Maul_KeybindingName_InvalidModifier:
                        return String.Empty;

                    // Mouse wheel and key entries read back exactly as written.
                    case EOldTextCodes.Scripts_OnMouseWheelUp:
                        return Scripts.OnMouseWheelUp;

                    case EOldTextCodes.Scripts_OnMouseWheelDown:
                        return Scripts.OnMouseWheelDown;

                    case EOldTextCodes.Scripts_OnKeyPress:
                        return Scripts.OnKeyPress;

                    case EOldTextCodes.Scripts_OnKeyCharPress:
                        return Scripts.OnKeyCharPress;

                    case EOldTextCodes.Scripts_OnFKeyPress:
                        return Scripts.OnFKeyPress;

                    case EOldTextCodes.Scripts_OnKeyNonCharSpecialPress:
                        return Scripts.OnKeyNonCharSpecialPress;

                    case EOldTextCodes.Scripts_OnScreenshotSaved:
                        return Scripts.OnScreenshotSaved;

                    case EOldTextCodes.Scripts_OnFullscreenToggled:
                        return Scripts.OnFullscreenToggled;

                    // File and folder settings read back verbatim, with no path resolution.
                    case EOldTextCodes.FilesNFolders_ScreenshotFilenameTemplate:
                        return FilesNFolders.ScreenshotFilenameTemplate;

                    case EOldTextCodes.FilesNFolders_RomingFolderForSaves:
                        return FilesNFolders.RomingFolderForSaves;

                    case EOldTextCodes.FilesNFolders_RomingFolderForScreenshots:
                        return FilesNFolders.RomingFolderForScreenshots;

                    case EOldTextCodes.FilesNFolders_FolderToSkipDeployment:
                        return FilesNFolders.FolderToSkipDeployment;

                    case EOldTextCodes.FilesNFolders_DeployLocation:
                        return FilesNFolders.DeployLocation;

                    case EOldTextCodes.FilesNFolders_DeployLocationParent:
                        return FilesNFolders.DeployLocationParent;

                    // Both dialog template members read as String.Empty.
                    case EOldTextCodes.Dialog_DialogTitleTemplate:
                        return String.Empty;

                    case EOldTextCodes.Dialog_DialogTitleWithoutTemplateTemplate:
                        return String.Empty;

                    // Only the numeric Millestone border is readable; its template member below is
                    // always empty.
                    case EOldTextCodes.Gui_Millestone_Border:
                        return Gui.Millestone.Border.ToString();

                    case EOldTextCodes.Gui_Millestone_BorderTemplate:
                        return String.Empty;

                    // Localization values come back as the stored text.
                    case EOldTextCodes.Localization_CultureCode:
                        return Localization.CultureCode;

                    case EOldTextCodes.Localization_TimeOfDayFormat:
                        return Localization.TimeOfDayFormat;

                    case EOldTextCodes.Main_Screen_StartLinkedAction:
                        return Main.ScreenStartLinkedAction;

                    case EOldTextCodes.Main_WindowTitle:
                        return Main.WindowTitle;

                    // The data folder and the other Main values are returned exactly as stored.
                    case EOldTextCodes.Main_DataFolder:
                        return Main.DataFolder;

                    // Mirrors the default in SetTranslatable and is reached by the same kinds of
                    // parsed but unhandled values.
                    default:
                        throw new NotSupportedException("Invalid value for enumeration member!");
                }
            }
            else
                throw new UnknowEnumMemberException("Unknown enumeration member " + translatableName);
        }

    }
}
