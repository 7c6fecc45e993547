/*
 * Names user data kinds, numbered 0 to 7 in declaration order.
 */
namespace Sollavo.Lib.Web.Api.User.Data
{
    public enum Type
    {
        Self,
        CardList,
        DeckList,
        CurrencyList,
        FriendList,
		PresentCount,
		ChallengeList,
		BattleRoadBonusList,
    }
}
