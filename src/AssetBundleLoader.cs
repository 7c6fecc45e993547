using System.Collections;

/// <summary>
/// Downloads and caches the asset bundles. Caching is the engine's work; the resources here come with the program,
/// so there is nothing to download.
/// </summary>
public static class AssetBundleLoader
{
    public static IEnumerator Caching()
    {
        yield break;
    }
}
