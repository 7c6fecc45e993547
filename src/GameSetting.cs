using System;

/// <summary>
/// The client's version and the game server's address. The address comes from the setting SOLLAVO_SERVER_URL.
/// </summary>
public static class GameSetting
{
    public static readonly string ClientVersion = "1.0.0";

    public static string ServerUrl
    {
        get
        {
            string url = Environment.GetEnvironmentVariable("SOLLAVO_SERVER_URL");
            return string.IsNullOrEmpty(url) ? "http://localhost:8080/" : url;
        }
    }
}
