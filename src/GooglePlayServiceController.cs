/// <summary>
/// The Google Play Games sign-in. This Android build signs in through its own SDK, so Google Play stays signed out.
/// </summary>
public class GooglePlayServiceController
{
    public static readonly GooglePlayServiceController instance = new GooglePlayServiceController();

    public bool isLogin;
}
