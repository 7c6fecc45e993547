/*
 * Server API codes; values 1 to 3 match ClientApi's Entry, Send and Ready.
 */
namespace Sollavo.Lib.WebSocket.Api
{
    public enum ServerApi : int
    {
        None = 0,

        ResEntry = 1,
        ResSend = 2,
        ResReady = 3,

        Send = 4,
        Entry = 5,
        Exit = 6,
    }
}
