/// <summary>
/// The screen fade. Drawing is the engine's work: here the fade keeps no state and draws nothing.
/// </summary>
public static class fade
{
    public static void Init()
    {
    }

    public static void drawFade()
    {
    }
}
