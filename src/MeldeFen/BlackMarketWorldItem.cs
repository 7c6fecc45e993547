/*
 * JSON response shape for the world market list: status code, versions and the entries that become
 * grid items.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace MeldeFen
{
    public class BlackMarketWorldItem : JsonData
    {
        public DateTime datetime;
        public string result;
        public int code;
        public string client_version;
        public string resource_version;
        public List<BlackMarketeWorldItemInfo> worldMarketList;
    }

}
