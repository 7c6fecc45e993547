/*
 * One static instance holds the signed-in user's info, cards and free card-box count.
 * Response.GetUserData replaces those fields after a successful answer.
 */
using System.Collections.Generic;

/// <summary>
/// The signed-in user's data, as the server last sent it.
/// </summary>
public class UserData
{
    public static UserData userData = new UserData();

    /// <summary>
    /// These values line up with UserInfo.account_level's integer, and their names match the
    /// children of the restriction panel.
    /// </summary>
    public enum AccountLevel
    {
        Level1 = 1,
        Level2 = 2,
        BAN = 3,
    }

    public class UserInfo
    {
        public int user_id;
        public string user_name;
        public int user_vip;
        public int gem;
        public int friend_point;
        public int card_max_limit;
        public int account_level;
        public bool tutorial_end;
        /// <summary>Battle coins by currency id.</summary>
        public Dictionary<int, int> battleCoin = new Dictionary<int, int>();
        /// <summary>Marathon coins by currency id.</summary>
        public Dictionary<int, int> marathonCoin = new Dictionary<int, int>();
    }

    public class UserCard
    {
        public int user_card_id;
        public int card_id;
        public int level;
        public int rank;
    }

    public class Slot
    {
        public int user_card_id;
        public int set_id;
        public int row_pos;
        public int col_pos;
    }

    /// <summary>
    /// info starts as an empty object, so code that reads it before the first load sees zeros and
    /// empty coin dictionaries. card_list stays null until a load.
    /// </summary>
    public UserInfo info = new UserInfo();
    public List<UserCard> card_list;
    public int card_box_free_num;
}
