using System.Collections;

/// <summary>
/// Requests to the sound system. Audio output is the device's work: here each request is only logged.
/// </summary>
public static class AudioToolkitRequest
{
    public static void PlaySE(string name)
    {
        DebugTool.Log("PlaySE " + name);
    }

    public static void PlayBGM(string name, bool crossFade)
    {
        DebugTool.Log("PlayBGM " + name);
    }

    public static void StopSE(float fadeSeconds)
    {
        DebugTool.Log("StopSE");
    }

    public static void StopAll(float fadeSeconds)
    {
        DebugTool.Log("StopAll");
    }

    /// <summary>
    /// Loads the sound asset bundles; the sounds come with the program, so there is nothing to load.
    /// </summary>
    public static IEnumerator SollavoLoadBundleController()
    {
        yield break;
    }
}
