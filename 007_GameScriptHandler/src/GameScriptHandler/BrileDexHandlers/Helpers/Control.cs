/*
 * Extension methods that configure GUI controls from script-supplied settings. SetWidthAndHeight
 * turns negative sizes into unlocked dimensions and non-negative ones into fixed sizes.
 * ApplyDrawingMethods settles a face and frame drawing method pair, stores the parameter text in
 * the property the chosen face uses, and forces the frame method to match. The remaining methods
 * replace a control's border or padding with the configured default or with zero.
 */
using System;
using GameControls.Controls.CommonGui;
using GuiCommons.Exceptions;
using GuiCommons.Types;
using GuiCommons.Types.GUI;
using GuiControls.Controls;

namespace GameScriptHandler.BrileDexHandlers.Helpers
{
    public static class Control
    {
        /// <summary>
        /// Height is always unlocked first, with a lower bound of MIN_HEIGHT when
        /// constraintMinHeight is set and 0 otherwise, so a negative height leaves it free.
        /// Example: (200, -1) locks width at 200 and leaves height between 0 and int.MaxValue; (-1,
        /// 50) unlocks width from MIN_WIDTH upward and locks height at 50.
        /// </summary>
        public static void SetWidthAndHeight(this IHostControl control, int width, int height, bool constraintMinHeight = false)
        {
            control.UnlockHeight(constraintMinHeight? SysConfig.Gui.Common.MIN_HEIGHT : 0, int.MaxValue);
            
            if (width >= 0)
            {
                control.LockWidth(width);
            }
            else
            {
                control.UnlockWidth(SysConfig.Gui.Common.MIN_WIDTH, int.MaxValue);
            }

            if (height >= 0)
            {
                control.LockHeight(height);
            }
        }


        /// <summary>
        /// The frame method passed in is only consulted for an Image face; for every other face the
        /// switch overwrites it.
        /// </summary>
        public static void ApplyDrawingMethods(this SimpleControl control, EFaceDrawingMethod faceDrawingMethod, string faceDrawingMethodParameter, EFrameDrawingMethod frameDrawingMethod = EFrameDrawingMethod.None)
        {
            // A null, empty or "ABSENT" parameter (any letter case) forces the face to None, which
            // the switch then turns into no face and no frame.
            if (string.IsNullOrEmpty(faceDrawingMethodParameter) ||
                string.Equals(faceDrawingMethodParameter, "ABSENT", StringComparison.InvariantCultureIgnoreCase))
            {
                faceDrawingMethod = EFaceDrawingMethod.None;
            }

            // The face set here stays in effect for every branch except None and Image with no
            // frame; the frame set here is replaced in every branch that does not throw.
            control.FaceDrawingMethod = faceDrawingMethod;
            control.FrameDrawingMethod = frameDrawingMethod;

            switch (faceDrawingMethod)
            {
                case EFaceDrawingMethod.None:
                    control.FaceDrawingMethod = EFaceDrawingMethod.None;
                    control.FrameDrawingMethod = EFrameDrawingMethod.None;
                    break;
                case EFaceDrawingMethod.Image:
                    // For an Image face the frame method decides where the parameter goes: no
                    // frame clears both methods, Color keeps the Image face with a Color frame and
                    // sets ColorSetName, and BuiltInColor or TrueColor fill the matching face
                    // colour but leave the frame None.
                    switch (frameDrawingMethod)
                    {
                        case EFrameDrawingMethod.None:
                            control.FaceDrawingMethod = EFaceDrawingMethod.None;
                            control.FrameDrawingMethod = EFrameDrawingMethod.None;
                            break;
                        case EFrameDrawingMethod.Color:
                            control.ColorSetName = faceDrawingMethodParameter;
                            control.FrameDrawingMethod = EFrameDrawingMethod.Color;
                            break;
                        case EFrameDrawingMethod.BuiltInColor:
                            control.FaceBuiltInColor = faceDrawingMethodParameter;
                            control.FrameDrawingMethod = EFrameDrawingMethod.None;
                            break;
                        case EFrameDrawingMethod.TrueColor:
                            // The parameter text is turned into a Color by ConvertFromHexOrName;
                            // the TrueColor face below uses the same conversion.
                            control.FaceTrueColor = faceDrawingMethodParameter.ConvertFromHexOrName();
                            control.FrameDrawingMethod = EFrameDrawingMethod.None;
                            break;
                        default: throw UnknowEnumMemberException.Create(frameDrawingMethod);
                    }
                    break;
                // A Color face always gets a Color frame as well, whatever frame method was
                // passed.
                case EFaceDrawingMethod.Color:
                    control.ColorSetName = faceDrawingMethodParameter;
                    control.FrameDrawingMethod = EFrameDrawingMethod.Color;
                    break;
                case EFaceDrawingMethod.BuiltInGuiTexture:
                    control.FaceBuiltInGuiTexture = faceDrawingMethodParameter;
                    control.FrameDrawingMethod = EFrameDrawingMethod.None;
                    break;
                case EFaceDrawingMethod.BuiltInColor:
                    control.FaceBuiltInColor = faceDrawingMethodParameter;
                    control.FrameDrawingMethod = EFrameDrawingMethod.None;
                    break;
                case EFaceDrawingMethod.TrueColor:
                    control.FaceTrueColor = faceDrawingMethodParameter.ConvertFromHexOrName();
                    control.FrameDrawingMethod = EFrameDrawingMethod.None;
                    break;
                default: throw UnknowEnumMemberException.Create(faceDrawingMethod);
            }
        }


        /// <summary>
        /// Each border and padding helper replaces the whole Sides value with a new one built from
        /// the configured default or from zero.
        /// </summary>
        public static void SetDefaultBorders(this SimpleControl control)
        {
            control.Border = new Sides(SysConfig.Gui.Common.Border);
        }
        public static void SetDefaultPaddings(this SimpleControl control)
        {
            control.Padding = new Sides(SysConfig.Gui.Common.Padding);
        }

        public static void SetZeroBorders(this SimpleControl control)
        {
            control.Border = new Sides(0);
        }
        public static void SetZeroPaddings(this SimpleControl control)
        {
            control.Padding = new Sides(0);
        }
    }
}
