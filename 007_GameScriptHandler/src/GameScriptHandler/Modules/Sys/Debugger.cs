using GameData;
using static GameData.Tracer;
using GameScriptHandler.BrileDexHandlers.Helpers;
using GuiCommons.Types;
using System;

namespace GameScriptHandler.Modules.Sys
{
    /// <summary>
    /// Script access to the engine tracer: writes log lines and styles the log overlay.
    /// </summary>
    public static class Debugger
    {
        /// <summary>
        /// Adds a message to the debuger.
        /// </summary>
        /// <param name="message">Text of the messaeg</param>
        /// <param name="messageTypeName">Name of the message type, can be "Debug", "Info", "Warn" or "Error"</param>
        public static void LogLine(string message, string messageTypeName)
        {
            // Turns the text name into the enum ("Debug", "Info", "Warn" or "Error") and then uses
            // the typed overload.
            EMessageType messageType = Enums.Parse_EMessageType(messageTypeName);
            LogLine(message, messageType);
        }


        /// <summary>
        /// Adds a message to the debuger.
        /// </summary>
        /// <param name="message">Text of the messaeg</param>
        /// <param name="messageType">Type of message</param>
        public static void LogLine(string message, EMessageType messageType)
        {
            // Every log line, typed or named, ends up in this one Tracer call.
            GameData.Singleton.Instance.GameData.Tracer.Trace(message, messageType);
        }

        /// <summary>
        /// Clears the log.
        /// </summary>
        public static void ClearnLog()
        {
            // Empties the tracer log. Font, colors and transparency are left as they are.
            GameData.Singleton.Instance.GameData.Tracer.ClearTrace();
        }

        /// <summary>
        /// Sets the log font.
        /// </summary>
        /// <param name="fontName">The name of an already registered font.</param>
        public static void SetLogFont(string fontName)
        {
            // The font must already be registered. Only the name is stored here.
            GameData.Singleton.Instance.GameData.Tracer.TracerFont = fontName;
        }

        /// <summary>
        /// Sets the log transparency.
        /// </summary>
        /// <param name="transparency">A float from 0 to 1 where 0 is not transparent and 1 is total transparent (the log becomes invisible)</param>
        public static void SetLogTransparency(float transparency)
        {
            // 0 leaves the log opaque and 1 makes it invisible. For example, 0.25 shows it at
            // three quarters opacity.
            GameData.Singleton.Instance.GameData.Tracer.TracerTransparency = transparency;
        }

        /// <summary>
        /// Sets the log background.
        /// </summary>
        /// <param name="background">Name of a registered texture</param>
        public static void SetLogBackground(string background)
        {
            // The name of an already registered texture. Only the name is stored.
            GameData.Singleton.Instance.GameData.Tracer.TracerBackground = background;
        }

        /// <summary>
        /// Sets the log text color.
        /// </summary>
        /// <param name="textColorName">color in string, can be in hex or a keyword like "RED"</param>
        public static void SetLogTextColor(string textColorName)
        {
            // Accepts hex or a keyword like "RED", parsed by Enums.Parse_Color before the Color
            // overload.
            SetLogTextColor(Enums.Parse_Color(textColorName));
        }


        /// <summary>
        /// Sets the log text color.
        /// </summary>
        /// <param name="color">The color</param>
        public static void SetLogTextColor(Color color)
        {
            GameData.Singleton.Instance.GameData.Tracer.TracerTextColor = color;
        }

        /// <summary>
        /// Sets the log tint color.
        /// </summary>
        /// <param name="textColorName">color in string, can be in hex or a keyword like "RED"</param>
        public static void SetLogBackgroundTint(string textColorName)
        {
            // Same parsing as SetLogTextColor, but applied to the background tint.
            SetLogBackgroundTint(Enums.Parse_Color(textColorName));
        }

        /// <summary>
        /// Sets the log tint color.
        /// </summary>
        /// <param name="color">The color</param>
        public static void SetLogBackgroundTint(Color color)
        {
            GameData.Singleton.Instance.GameData.Tracer.TracerBackgroundTint = color;
        }

    }

}
