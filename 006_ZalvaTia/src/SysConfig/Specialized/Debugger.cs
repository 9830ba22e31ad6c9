namespace SysConfig.Specialized
{
    /// <summary>
    /// The debug board's lines: rich-text templates, and the colour and name of each kind of message.
    /// </summary>
    public static class Debugger
    {
        public static string LineTemplate = "<Text><DisplayText>{2:D3}</DisplayText><ForeColor>{3}</ForeColor></Text> <Text><DisplayText>{0,12}  => {4}</DisplayText><ForeColor>{1}</ForeColor></Text><BreakLine/>";
        public static string FpsIfRunningSlowly = "<Text><DisplayText>FPS: {0:0.00} RUNNING SLOWLY</DisplayText></Text><BreakLine/>";
        public static string FpsIfRunningNormally = "<Text><DisplayText>FPS: {0:0.00}</DisplayText></Text><BreakLine/>";
        public static string LineNumberColor = "#DCDCDC";

        public static string Color4DebugWrite = "#FFBF00";
        public static string Color4Info = "#7CB9E8";
        public static string Color4Trace = "#83A03C";
        public static string Color4DebugInfo = "#7CB9E8";
        public static string Color4Warning = "#FFA3A3";
        public static string Color4Cheat = "#4F5A6D";
        public static string Color4Log = "#00967D";
        public static string Color4HandledErrorInfo = "#D89FA8";
        public static string Color4ErrorInfo = "#960019";

        public static string Name4DebugWrite = "Debug";
        public static string Name4Info = "Info";
        public static string Name4Trace = "Trace";
        public static string Name4DebugInfo = "Debug Info";
        public static string Name4Warning = "Warning";
        public static string Name4Cheat = "Cheat";
        public static string Name4Log = "Log";
        public static string Name4HandledErrorInfo = "Handled Error";
        public static string Name4ErrorInfo = "Error";
    }
}
