// Replaces NGUI's (2.x) NGUITools; not NGUI. Only OpenURL, which the scripts call.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Starts a download of the URL.</summary>
    public static WWW OpenURL(string url)
    {
        return new WWW(url);
    }
}
