/*
 * Client API calls; None is 0, which is also the enum's default.
 */
namespace Sollavo.Lib.WebSocket.Api
{
    public enum ClientApi : int
    {
        None = 0,
        Entry = 1,
        Send = 2,
        Ready = 3,
    }
}
