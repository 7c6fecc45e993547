/*
 * Gives each named user action or screen event a fixed integer. Every member has an explicit
 * value, so moving lines or inserting new members does not change any existing number. The values
 * are not contiguous, so code that loops from the lowest value to the highest will also hit
 * numbers that have no name.
 */
namespace Sollavo.Lib.Web.Api
{
    public enum StateConstant
    {
        /// <summary>
        /// Values start at 1, so default(StateConstant), which is 0, matches no named member.
        /// </summary>
        CLICK_BUY_SP_BUTTON = 1,
        BUY_SP_SUCCESS = 2,
        CLICK_BUY_BP_BUTTON = 3,
        BUY_BP_SUCCESS = 4,
        BUY_COIN_SUCCESS = 5,
        CLICK_BUY_COIN_BUTTON = 6,
        CLICK_BUY_GEM_BUTTON = 7,

        /// <summary>
        /// No member has the value 8; casting 8 to this enum still compiles and gives a value with
        /// no name.
        /// </summary>
        CLICK_SHOW_MAIN_CARD_INFO = 9,
        CLICK_SHOW_PROFILE = 10,
        CLICK_SHOW_PRESENT = 11,
        CLICK_SHOW_ANNOUNCE = 12,
        CLICK_SHOW_RANKING = 13,
        CLICK_SHOW_CHALLENGE = 14,
        CLICK_TO_CONTEST_ASSEMBLY = 15,
        CLICK_SHOW_DAILY_TASK = 16,
        OPEN_COIN_TREASURE = 17,

        OPEN_JENNY_TREASURE = 18,
        OPEN_CARD_PIECE_TREASURE = 19,

        OPEN_GEM_TREASURE = 20,
        CLICK_BATTLE_START_BUTTON = 21,
        CLICK_FIGHTING_BUTTON = 22,
        CLICK_FIGHTER_BUTTON = 23,
        CLICK_CARD_GROUP_BUTTON = 24,
        CLICK_RECRUIT_BUTTON = 25,
        CLICK_STORE_BUTTON = 26,
        CLICK_FRIEND_BUTTON = 27,
        CLICK_CHAT_BUTTON = 28,
        CLICK_SETTING_BUTTON = 29,

        /// <summary>
        /// Value 30 is skipped in the same way as 8.
        /// </summary>
        CLICK_ACHIEVEMENT_CHALLENGE = 31,
        CLICK_SHOW_TREASURE_REWARD = 32,
        CLICK_GOTO_BUTTON = 33,
        COMMON_DUPLICATE_FIGHTING = 34,
        ELITE_DUPLICATE_FIGHTING = 35,
        CLICK_QUEST_AREA_REWARD = 36,
        COMMON_DUPLICATE_ONE_FIGHTING = 37,
        COMMON_DUPLICATE_TEN_FIGHTING = 38,
        ELITE_DUPLICATE_ONE_FIGHTING = 39,
        ELITE_DUPLICATE_TEN_FIGHTING = 40,
        ACTIVITY_DUPLICATE_FIGHTING = 41,
        CLICK_CONTEST_ASSEMBLY_START = 42,
        CLICK_SHOW_CONTEST_REWARD = 43,
        CLICK_SHOW_CONTEST_RULE = 44,
        CLICK_SHOW_FIGHTER_INFO = 45,

        FIGHTER_INTENSIFY = 46,

        CLICK_UNLOCK_FIGHTER = 47,

        UNLOCK_FIGHTER_BY_GEM = 48,
        UNLOCK_FIGHTER_BY_COIN = 49,

        CHANGE_FIGHTER = 50,
        CHANGE_CARD = 51,
        CARD_COMPOSITE = 52,
        CARD_EVOLUTION = 53,

        GOTO_DROP_PIECE_QUEST = 54,
        COMPOUND_PIECE = 55,
        SELL_CARD = 56,
        RECRUIT_COIN_ONE = 57,
        RECRUIT_COIN_TEN = 58,
        RECRUIT_GEM_ONE = 59,
        RECRUIT_GEM_TEN = 60,
        ADD_FRIEND_HELP = 61,

        CLICK_RECHARGE = 62,
        /// <summary>
        /// The numbers in these names are part of the identifier only; the members' own values run
        /// from 63 to 69.
        /// </summary>
        RECHARGE_60 = 63,
        RECHARGE_315 = 64,
        RECHARGE_1060 = 65,
        RECHARGE_2220 = 66,
        RECHARGE_3880 = 67,
        RECHARGE_8100 = 68,
        RECHARGE_25000 = 69,
        RECHARGE_MOTHLY_CARD = 70,
        VIP = 71,

        HAS_DONE_CHALLENGE = 72,
        TAKE_DONE_CHALLENGE = 73,

        PERSONAL_MARKET_BUY = 74,
        WORLD_MARKET_BUY = 75,
        REFRESH_MARKET = 76,

        FRIEND_LIST = 77,
        FRIEND_APPLY_LIST = 78,
        CONFIRM_FRIEND_APPLY = 79,
        FRIEND_SEARCH = 80,
        APPLY_FRIEND_LIST = 81,
        SEARCH_FRIEND_BY_ID = 82,

        PERSONAL_MALL_BUY = 83,

        CLICK_MAIN_PAGE = 84,
        CLICK_GUIDE_BUTTON = 85,

        /// <summary>
        /// Values 86 to 99 are unused; the numbering jumps to 100 here and continues upward from
        /// it.
        /// </summary>
        NEW_USER_GUID_STEP = 100,

        CLICK_TOPIC = 101,
        CLICK_VS_LOG = 102,

        CLICK_SHOW_MARATHON_DETAIL = 103,
        CLICK_SHOW_MARATHON_EpisodeList = 104,
        CLICK_SHOW_MARATHON_SHOP = 105,
        CLICK_SHOW_MARATHON_EpisodeList_item = 106,
        CLICK_SHOW_MARATHON_AD = 107,
        CLICK_SHOW_MARATHON_FIGHT = 108,

        CLICK_SHOW_TOWER_DETAIL = 109,
        CLICK_SHOW_TOWER_REWARD = 110,
        CLICK_SHOW_TOWER_AD = 111,
        /// <summary>
        /// The highest value is 112. A new member needs a value that is not already used, because
        /// C# lets two members share a value without raising an error.
        /// </summary>
        CLICK_SHOW_TOWER_FIGHT = 112,

    }
}
