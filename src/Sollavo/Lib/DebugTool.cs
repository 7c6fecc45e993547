namespace Sollavo.Lib
{
    /// <summary>
    /// Library-side name of the game's log; hands on to the global DebugTool.
    /// </summary>
    public static class DebugTool
    {
        public static void Log(string message)
        {
            global::DebugTool.Log(message);
        }

        public static void LogError(string message)
        {
            global::DebugTool.LogError(message);
        }
    }
}
