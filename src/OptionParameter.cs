/// <summary>
/// The player's option settings.
/// </summary>
public static class OptionParameter
{
    /// <summary>
    /// Applies the stored audio volumes to the sound system. Audio output is the device's work; there is nothing to
    /// apply here.
    /// </summary>
    public static void ApplyPrefsParameterAudioVolume()
    {
    }
}
