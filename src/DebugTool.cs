using System.Diagnostics;
using UnityEngine;

/// <summary>
/// The game's log: every line goes through the engine's Debug log.
/// </summary>
public static class DebugTool
{
    /// <summary>
    /// Logs the name of the calling method.
    /// </summary>
    public static void Log()
    {
        Log(new StackFrame(1).GetMethod().Name);
    }

    public static void Log(string message)
    {
        UnityEngine.Debug.Log(message);
    }

    public static void LogWarning(string message)
    {
        UnityEngine.Debug.LogWarning(message);
    }

    public static void LogError(string message)
    {
        UnityEngine.Debug.LogError(message);
    }
}
