namespace Sollavo.Lib.WebSocket.Api.Json.Client
{
    /// <summary>
    /// Message request: the server hands msg on to the other member of the room.
    /// </summary>
    public class Send
    {
        public int api = (int)ClientApi.Send;
        public string login_id;
        public int owner_user_id;
        public string msg;

        public Send(string loginId, int ownerUserId, string message)
        {
            this.login_id = loginId;
            this.owner_user_id = ownerUserId;
            this.msg = message;
        }
    }
}
