using System;
using System.Collections.Generic;
using LitJson;

namespace MeldeFen
{
    /// <summary>
    /// This is the response body for the daily list and for its refresh. A code of 0 means success.
    /// refresh_count is the number of refreshes left today.
    /// </summary>
    public class BlackMarketePresonItem : JsonData
    {
        public DateTime datetime;
        public string result;
        public int code;
        public string client_version;
        public string resource_version;
        public int refresh_count;
        public List<BlackMarketPresonItemInfo> presonMarketList;
    }

}
