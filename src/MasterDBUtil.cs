/// <summary>
/// Builds game objects out of master data rows.
/// </summary>
public static class MasterDBUtil
{
    /// <summary>
    /// A card of the master card's values; null when the card is not in the master data.
    /// </summary>
    public static CardInfo MakeCardInfo(int cardId, int level, int rank, bool isUserCard, bool isEnemy)
    {
        MasterDB.Card master = MasterDB.GetCardById(cardId);
        if (master == null)
        {
            return null;
        }
        CardInfo info = new CardInfo();
        info.card_id = cardId;
        info.name = master.name;
        info.level = level;
        info.rank = rank;
        info.atk = master.atk;
        info.def = master.def;
        info.hp = master.hp;
        return info;
    }
}
