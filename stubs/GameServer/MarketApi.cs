// Stand-in for the game's server: the black market's calls (not the real service). The daily list holds five goods
// (positions 0-4) taken from a made-up stock in turn; each paid refresh renews it, up to the VIP row's limit.
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class ServerUser
    {
        /// <summary>Refreshes of the daily list used so far.</summary>
        public int marketRefreshUsed;
    }

    public partial class Server
    {
        public const int ErrorMarketRefreshLimit = 6001;
        public const int ErrorMarketGem = 6002;

        private static readonly string[] MarketStock =
        {
            "Fire stone", "Water stone", "Wind stone", "Earth stone", "Light stone", "Dark stone", "Iron sword", "Oak shield",
        };

        [Api("market/person_list")]
        private JsonObject MarketPersonList(JsonObject req)
        {
            ServerUser user = Who(req);
            if (user == null) return Error(302);
            return PersonList(user);
        }

        [Api("market/person_refresh")]
        private JsonObject MarketPersonRefresh(JsonObject req)
        {
            ServerUser user = Who(req);
            if (user == null) return Error(302);
            int next = user.marketRefreshUsed + 1;
            JsonNode price = FindRow("vip_spbp", "id", user.user_vip + "_" + next + "_4");
            if (next > RefreshLimit(user) || price == null) return Error(ErrorMarketRefreshLimit);
            int gem = (int)price["buy_used_gem"];
            if (user.gem < gem) return Error(ErrorMarketGem);
            user.gem -= gem;
            user.marketRefreshUsed = next;
            return PersonList(user);
        }

        [Api("market/world_list")]
        private JsonObject MarketWorldList(JsonObject req)
        {
            ServerUser user = Who(req);
            if (user == null) return Error(302);
            JsonArray list = new JsonArray();
            list.Add(MarketGoods(0, 101, "Gold card pack", 1, 300));
            list.Add(MarketGoods(1, 102, "Silver card pack", 3, 120));
            JsonObject res = Ok();
            res["worldMarketList"] = list;
            return res;
        }

        /// <summary>The daily list; refresh_count is the number of refreshes left.</summary>
        private JsonObject PersonList(ServerUser user)
        {
            JsonArray list = new JsonArray();
            for (int i = 0; i < 5; i++)
            {
                int n = (user.marketRefreshUsed * 5 + i) % MarketStock.Length;
                list.Add(MarketGoods(i, n + 1, MarketStock[n], i + 1, 10 * (n + 1)));
            }
            JsonObject res = Ok();
            res["refresh_count"] = RefreshLimit(user) - user.marketRefreshUsed;
            res["presonMarketList"] = list;
            return res;
        }

        private int RefreshLimit(ServerUser user)
        {
            JsonNode vip = FindRow("vip", "vip_level", user.user_vip);
            return vip == null ? 0 : (int)vip["refresh_market_count"];
        }

        private JsonNode FindRow(string table, string key, JsonNode value)
        {
            foreach (JsonNode row in Master[table].AsArray())
            {
                if (row[key] != null && row[key].ToJsonString() == value.ToJsonString()) return row;
            }
            return null;
        }

        private static JsonObject MarketGoods(int position, int goodsId, string name, int num, int price)
        {
            return new JsonObject
            {
                ["position"] = position,
                ["goods_id"] = goodsId,
                ["goods_name"] = name,
                ["item_type"] = 1,
                ["item_id"] = goodsId,
                ["goods_num"] = num,
                ["goods_price_type"] = 1,
                ["godds_price_id"] = 1,
                ["goods_price"] = price,
                ["vip_level"] = 0,
                ["buy_code"] = 0,
            };
        }
    }
}
