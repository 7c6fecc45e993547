namespace Sollavo.Lib.WebSocket.Api.Json.Client
{
    /// <summary>
    /// Room entry request: the owner of owner_user_id opens its room, anyone else takes the rival's seat in it.
    /// </summary>
    public class Entry
    {
        public int api = (int)ClientApi.Entry;
        public string login_id;
        public int owner_user_id;
        public string room_key;

        public Entry(string loginId, int ownerUserId, string roomKey)
        {
            this.login_id = loginId;
            this.owner_user_id = ownerUserId;
            this.room_key = roomKey;
        }
    }
}
