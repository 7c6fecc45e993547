/*
 * Parses the user-data answer. Only when its code is 0 does it move the coin lists into the parsed
 * info's dictionaries and replace the stored user's info, card list and free box count. Any other
 * code leaves the stored data untouched, and the code is returned either way.
 */
using System.Collections.Generic;
using LitJson;

namespace Sollavo.Lib.Web.Api.User
{
    public static class Response
    {
        public class CurrencyAmount
        {
            public int currency_id;
            public int amount;
        }

        public class UserDataResult : JsonData
        {
            public int code;
            public UserData.UserInfo info;
            public List<UserData.UserCard> card_list;
            public int card_box_free_num;
            public List<CurrencyAmount> battle_coin_list;
            public List<CurrencyAmount> marathon_coin_list;
        }

        /// <summary>
        /// Stores the user's data from the answer; returns its code.
        /// </summary>
        public static int GetUserData(string json)
        {
            UserDataResult res = JsonUtil.ToObject<UserDataResult>(json);
            if (res.code == 0)
            {
                // Entries are written by currency id, so a repeated id keeps its last amount.
                foreach (CurrencyAmount coin in res.battle_coin_list)
                {
                    res.info.battleCoin[coin.currency_id] = coin.amount;
                }
                foreach (CurrencyAmount coin in res.marathon_coin_list)
                {
                    res.info.marathonCoin[coin.currency_id] = coin.amount;
                }
                // The info object is replaced whole, so the coin dictionaries filled just above
                // become the stored ones.
                UserData.userData.info = res.info;
                UserData.userData.card_list = res.card_list;
                UserData.userData.card_box_free_num = res.card_box_free_num;
            }
            return res.code;
        }
    }
}
