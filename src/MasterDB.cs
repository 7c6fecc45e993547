/*
 * Holds the master data in static tables keyed by id. Initialize starts one request, and
 * coWaitLoadEnd waits for it, parses the text into MasterData, and Load rebuilds every table.
 * Initialize must come first, because with no request in flight coWaitLoadEnd ends at once and
 * loads nothing. The getters return null for a missing row, while the two message getters return
 * an empty string instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's master data, loaded from the server as one document and kept in tables by id.
/// </summary>
public class MasterDB
{
    public class Card
    {
        public int card_id;
        public string name;
        public int atk;
        public int def;
        public int hp;
    }

    public class Character
    {
        public int character_id;
        public string name;
        public int atk;
        public int def;
        public int hp;
        public int arts_add;
    }

    public class Currency
    {
        public int currency_id;
        public string name;
        public int currency_type;
    }

    public class CurrencyImage
    {
        public int currency_id;
        public string image;
    }

    public class RewardCard
    {
        public long reward_card_id;
        public int card_id;
        public int card_level;
        public int rank;
    }

    public class VIPInfo
    {
        public int vip_level;
        public int refresh_market_count;
    }

    /// <summary>
    /// A price row keyed "vip_count_kind".
    /// </summary>
    public class VIPSPBPInfo
    {
        public string id;
        public int buy_used_gem;
    }

    public class ErrorMessage
    {
        public int code;
        public string dialog_message;
        public string button1;
    }

    public class Message
    {
        public string situation;
        public string code;
        public string text;
    }

    public class MessageCode
    {
        public string code;
        public string text;
    }

    /// <summary>
    /// The shape of the parsed document: each field name matches a key in the JSON, and each list
    /// fills one table.
    /// </summary>
    public class MasterData
    {
        public int code;
        public List<Card> card;
        public List<Character> character;
        public List<Currency> currency;
        public List<CurrencyImage> currency_image;
        public List<RewardCard> reward_card;
        public List<VIPInfo> vip;
        public List<VIPSPBPInfo> vip_spbp;
        public List<ErrorMessage> error_message;
        public List<Message> message;
        public List<MessageCode> message_gacha;
        public List<MessageCode> message_button;
    }

    /// <summary>
    /// These tables are static and shared by all callers, and Load empties and refills them.
    /// </summary>
    public static Dictionary<int, Card> table_card = new Dictionary<int, Card>();
    public static Dictionary<int, Character> table_character = new Dictionary<int, Character>();
    public static Dictionary<int, Currency> table_currency = new Dictionary<int, Currency>();
    public static Dictionary<int, CurrencyImage> table_currency_image = new Dictionary<int, CurrencyImage>();
    public static Dictionary<long, RewardCard> table_reward_card = new Dictionary<long, RewardCard>();
    public static Dictionary<int, VIPInfo> table_vip = new Dictionary<int, VIPInfo>();
    public static Dictionary<string, VIPSPBPInfo> table_vip_spbp = new Dictionary<string, VIPSPBPInfo>();
    public static Dictionary<int, ErrorMessage> table_error_message = new Dictionary<int, ErrorMessage>();
    /// <summary>
    /// Message rows are keyed as situation + "/" + code. For example, situation "title" with code
    /// "01" is stored under "title/01".
    /// </summary>
    public static Dictionary<string, string> table_message = new Dictionary<string, string>();
    public static Dictionary<string, string> table_message_gacha = new Dictionary<string, string>();
    public static Dictionary<string, string> table_message_button = new Dictionary<string, string>();

    /// <summary>
    /// _Loading is the request in flight and is null when there is none. _Loaded becomes true only
    /// at the end of Load.
    /// </summary>
    private static WWW _Loading;
    private static bool _Loaded;

    /// <summary>
    /// Starts loading unless the data is loaded or already on its way.
    /// </summary>
    public static void Initialize()
    {
        // Repeated calls do nothing while a request is pending or after the data has loaded.
        if (_Loaded || _Loading != null)
        {
            return;
        }
        _Loading = WebUtil.Send("master");
    }

    /// <summary>
    /// Waits for the load that Initialize started, then fills the tables.
    /// </summary>
    public static IEnumerator coWaitLoadEnd()
    {
        // The request is read into a local first, because _Loading is cleared below.
        WWW loading = _Loading;
        if (loading == null)
        {
            yield break;
        }
        yield return loading;
        // Clearing the request lets Initialize start a new one after a failure, since _Loaded
        // stays false.
        _Loading = null;
        // On an error, the tables keep whatever they held before, and _Loaded is not set.
        if (loading.error != null)
        {
            DebugTool.LogError("master data not loaded: " + loading.error);
            yield break;
        }
        Load(JsonUtil.ToObject<MasterData>(loading.text));
    }

    /// <summary>
    /// Empties every table and marks the data as not loaded, so a later Initialize sends a new
    /// request unless one is already pending.
    /// </summary>
    public static void DeleteLoadData()
    {
        _Loaded = false;
        table_card.Clear();
        table_character.Clear();
        table_currency.Clear();
        table_currency_image.Clear();
        table_reward_card.Clear();
        table_vip.Clear();
        table_vip_spbp.Clear();
        table_error_message.Clear();
        table_message.Clear();
        table_message_gacha.Clear();
        table_message_button.Clear();
    }

    private static void Load(MasterData data)
    {
        // Clearing first keeps rows from an earlier load from lingering. _Loaded stays false until
        // every table is filled.
        DeleteLoadData();
        // The indexer overwrites on a duplicate id, so the last row with that id wins and no
        // exception is thrown.
        foreach (Card row in data.card) table_card[row.card_id] = row;
        foreach (Character row in data.character) table_character[row.character_id] = row;
        foreach (Currency row in data.currency) table_currency[row.currency_id] = row;
        foreach (CurrencyImage row in data.currency_image) table_currency_image[row.currency_id] = row;
        foreach (RewardCard row in data.reward_card) table_reward_card[row.reward_card_id] = row;
        foreach (VIPInfo row in data.vip) table_vip[row.vip_level] = row;
        foreach (VIPSPBPInfo row in data.vip_spbp) table_vip_spbp[row.id] = row;
        foreach (ErrorMessage row in data.error_message) table_error_message[row.code] = row;
        foreach (Message row in data.message) table_message[row.situation + "/" + row.code] = row.text;
        foreach (MessageCode row in data.message_gacha) table_message_gacha[row.code] = row.text;
        foreach (MessageCode row in data.message_button) table_message_button[row.code] = row.text;
        _Loaded = true;
    }

    /// <summary>
    /// When the key is missing, TryGetValue leaves row at its default, which is null because of the
    /// class constraint.
    /// </summary>
    private static T Get<K, T>(Dictionary<K, T> table, K id) where T : class
    {
        T row;
        table.TryGetValue(id, out row);
        return row;
    }

    public static Card GetCardById(int id) { return Get(table_card, id); }
    public static Character GetCharacterById(int id) { return Get(table_character, id); }
    public static Currency GetCurrencyById(int id) { return Get(table_currency, id); }
    public static CurrencyImage GetCurrencyImageById(int id) { return Get(table_currency_image, id); }
    public static RewardCard GetRewardCardById(long id) { return Get(table_reward_card, id); }
    public static VIPInfo GetVIPInfoById(int id) { return Get(table_vip, id); }
    public static VIPSPBPInfo GetVIPSPBPInfoById(string id) { return Get(table_vip_spbp, id); }
    public static ErrorMessage GetErrorMessageById(int id) { return Get(table_error_message, id); }

    public static string GetMessageGachaByCode(string code)
    {
        // A missing code gives an empty string, not null.
        return Get(table_message_gacha, code) ?? string.Empty;
    }

    public static string GetMessageButtonByCode(string code)
    {
        return Get(table_message_button, code) ?? string.Empty;
    }
}
