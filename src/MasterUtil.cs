/// <summary>
/// Resolves the user's cards through the master data.
/// </summary>
public static class MasterUtil
{
    /// <summary>
    /// Nothing is cached between loads, so there is nothing to reset.
    /// </summary>
    public static void Initialize()
    {
    }

    /// <summary>
    /// The user's card through its master card; null when the user has no such card.
    /// </summary>
    public static CardInfo makeCardInfoFromUserCardID(int userCardId)
    {
        if (UserData.userData.card_list == null)
        {
            return null;
        }
        foreach (UserData.UserCard card in UserData.userData.card_list)
        {
            if (card.user_card_id == userCardId)
            {
                CardInfo info = MasterDBUtil.MakeCardInfo(card.card_id, card.level, card.rank, true, false);
                if (info != null)
                {
                    info.user_card_id = userCardId;
                }
                return info;
            }
        }
        return null;
    }
}
