using UnityEngine;

/// <summary>
/// The server's maintenance, as the screens see it: isMaintenance tells waiting requests to stop, and a command
/// that could not be sent during maintenance is kept in the local preferences to be sent again (the title sends it
/// after the next login).
/// </summary>
public class MaintenanceManager : MonoBehaviour
{
    public enum Place
    {
        Title,
    }

    private static readonly string COMMAND_URL = "maintenance_command_url";
    private static readonly string COMMAND_PARAM = "maintenance_command_param";
    private static readonly string NO_SEND_MSG = "no_send_msg";

    /// <summary>
    /// True while the server is in maintenance. Nothing in this client reports a maintenance, so it stays false
    /// once a screen starts its manager.
    /// </summary>
    public static bool isMaintenance;

    /// <summary>
    /// Starts watching for the screen at place; message is the name sent to this object when a maintenance begins.
    /// </summary>
    public void startManager(Place place, string message)
    {
        isMaintenance = false;
    }

    public static void loadCommand(ref string url, ref string param)
    {
        url = PlayerPrefs.GetString(COMMAND_URL, string.Empty);
        param = PlayerPrefs.GetString(COMMAND_PARAM, string.Empty);
    }

    public static void saveCommand(string url, string param, bool save)
    {
        PlayerPrefs.SetString(COMMAND_URL, url);
        PlayerPrefs.SetString(COMMAND_PARAM, param);
        if (save)
        {
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Writes the no_send_msg flag.
    /// </summary>
    public static void writeCommand(bool noSendMsg)
    {
        PlayerPrefs.SetInt(NO_SEND_MSG, noSendMsg ? 1 : 0);
        PlayerPrefs.Save();
    }
}
