/*
 * Converts script text into enum values. Parse and ForceParse both match names case-insensitively
 * through Enum.TryParse; Parse falls back to a caller-given default on failure, while ForceParse
 * throws NotSupportedException. The typed wrappers fix the default for each GUI enum. Parse_Color
 * converts text to a Color instead, and ForceParse_ELayerCapability throws rather than defaulting.
 */
using System;
using GameControls.Controls.CommonGui;
using static GameData.Tracer;
using GuiCommons.Types;
using GuiCommons.Types.GUI;
using GuiCommons.Types.GUI.Enums;

namespace GameScriptHandler.BrileDexHandlers.Helpers
{
    public static class Enums
    {
        /// <summary>
        /// If value can be converted to enum value, then return converted value. Otherwise, return default value.
        /// </summary>
        public static T Parse<T>(string value, T defaultValue) where T : struct, IComparable
        {
            // Enum.TryParse also accepts numeric text and comma-separated names, so "3" succeeds
            // even when 3 is not a named member. Null, empty or unknown text gives defaultValue. T
            // must be an enum at run time, because Enum.TryParse throws ArgumentException for the
            // other structs the constraint admits.
            if (Enum.TryParse(value, true, out T result) == false)
            {
                return defaultValue;
            }

            return result;
        }

        /// <summary>
        /// If cannot convert value to enum value, then throw exception;
        /// </summary>
        public static T ForceParse<T>(string value) where T : struct, IComparable
        {
            if (Enum.TryParse(value, true, out T result) == false)
            {
                // There is no default here, so an unknown name aborts the caller instead of
                // quietly choosing a member.
                throw new NotSupportedException("Invalid value for enumeration member!");
            }

            return result;
        }


        #region Conversions by types

        /// <summary>
        /// Example: Parse_EAnchorType("") or an unknown name yields TopLeft, and "topleft" also
        /// yields TopLeft because case is ignored.
        /// </summary>
        public static EAnchorType Parse_EAnchorType(string value)
        {
            return Parse(value, EAnchorType.TopLeft);
        }
        public static EFaceDrawingMethod Parse_EFaceDrawingMethod(string value)
        {
            return Parse(value, EFaceDrawingMethod.None);
        }
        public static EFrameDrawingMethod Parse_EFrameDrawingMethod(string value)
        {
            return Parse(value, EFrameDrawingMethod.None);
        }
        public static Color Parse_Color(string value)
        {
            return value.ConvertFromHexOrName();
        }
        public static CountdownClock.EClockStyle Parse_EClockStyle(string value)
        {
            return Parse(value, CountdownClock.EClockStyle.Sand);
        }
        public static EHorizontalAlignment Parse_EHorizontalAlignment(string value)
        {
            return Parse(value, EHorizontalAlignment.Center);
        }
        public static EVerticalAlignment Parse_EVerticalAlignment(string value)
        {
            return Parse(value, EVerticalAlignment.Middle);
        }

        public static ESpriteConstraintLevel Parse_ESpriteConstraintLevel(string value)
        {
            return Parse(value, ESpriteConstraintLevel.All);
        }
        public static EPaddingSide Parse_EPaddingSide(string value)
        {
            return Parse(value, EPaddingSide.Top);
        }

        public static EMessageType Parse_EMessageType(string value)
        {
            return Parse(value, EMessageType.Noise);
        }
        
        public static ELayerCapability ForceParse_ELayerCapability(string value)
        {
            return ForceParse<ELayerCapability>(value);
        }


        #endregion
    }
}
