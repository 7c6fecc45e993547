/// <summary>
/// Texts of the master data by situation and code.
/// </summary>
public static class MasterMessage
{
    public enum Situation
    {
        ChineseVer,
        Agreement,
        Gacha,
    }

    /// <summary>
    /// The text, or an empty string when the master data has none for that code.
    /// </summary>
    public static string GetMessage(Situation situation, string code)
    {
        string text;
        MasterDB.table_message.TryGetValue(situation + "/" + code, out text);
        return text ?? string.Empty;
    }
}
