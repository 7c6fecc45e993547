using System;

/// <summary>
/// The loaded drawing resources. Unloading them is the engine's work; no resources are held here.
/// </summary>
public static class AssetResource
{
    /// <summary>
    /// Releases the loaded resources, then calls back (when given).
    /// </summary>
    public static void Initialize(Action callback)
    {
        if (callback != null)
        {
            callback();
        }
    }
}
