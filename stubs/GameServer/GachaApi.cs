// Stand-in for the game's server: the gacha stands and draws (not the real service; the stands below are made up).
// A draw charges the payment that the client sent (one of that gacha's) from the user's gems, friend points or marathon
// coins and adds the drawn cards (master cards 1-4 in turn). The challenge step is the status that the client sent:
// 0 starts it and holds its cards (status 1), 1 buys the held cards (status 2).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class ServerUser
    {
        /// <summary>Draws made, by gacha id (for the stock).</summary>
        public Dictionary<int, int> gachaDrawn = new Dictionary<int, int>();
        /// <summary>The challenge: 0 not started, 1 its cards held, 2 bought.</summary>
        public int challengeStatus;
        public List<int> challengeCards = new List<int>();
    }

    public class ServerGacha
    {
        public int standId, gachaId, roundMin, roundMax, round, paymentType, paymentValue, paymentAmount, stock;
        public string message;

        public ServerGacha(int standId, int gachaId, int roundMin, int roundMax, int round, int paymentType, int paymentValue, int paymentAmount, int stock, string message)
        {
            this.standId = standId;
            this.gachaId = gachaId;
            this.roundMin = roundMin;
            this.roundMax = roundMax;
            this.round = round;
            this.paymentType = paymentType;
            this.paymentValue = paymentValue;
            this.paymentAmount = paymentAmount;
            this.stock = stock;
            this.message = message;
        }
    }

    public partial class Server
    {
        public const int ErrorGachaShortage = 5001;
        public const int ErrorGachaSoldOut = 5002;
        public const int ErrorGachaChallenge = 5003;
        public const int ErrorGachaPayment = 5004;
        private const int PayCurrency = 2, PayChallenge = 4;
        private const int Gem = 1, FriendPoint = 3, MarathonCoin = 7001;

        /// <summary>The stands: id, name, description, recommendation, posters.</summary>
        private static readonly string[][] GachaStands =
        {
            new[] { "1", "Premium", "Rare cards at a higher rate.", "Flame comes more often this week.", "premium1,premium2" },
            new[] { "2", "Pickup", "Guard and Arrow are picked up.", "Guard holds the line for any deck.", "pickup1" },
            new[] { "3", "Friend", "Draw with friend points.", "Friends bring cards too.", "friend1" },
            new[] { "4", "Marathon", "Draw with marathon coins.", "Coins from the marathon.", "marathon1" },
            new[] { "5", "Challenge", "Try ten draws, then keep them or not.", "Keep the cards before 10:59.", "challenge1" },
        };

        private static readonly ServerGacha[] Gachas =
        {
            new ServerGacha(1, 101, 1, 1, 1, PayCurrency, Gem, 5, 999, "Single draw"),
            new ServerGacha(1, 102, 10, 10, 10, PayCurrency, Gem, 45, 999, "Ten draws"),
            new ServerGacha(2, 201, 1, 10, 5, PayCurrency, Gem, 5, 999, "5 gems a draw"),
            new ServerGacha(2, 202, 1, 1, 1, PayCurrency, Gem, 1, 1, "Once only"),
            new ServerGacha(3, 301, 1, 1, 1, PayCurrency, FriendPoint, 10, 999, "Single draw"),
            new ServerGacha(3, 302, 10, 10, 10, PayCurrency, FriendPoint, 100, 999, "Ten draws"),
            new ServerGacha(4, 401, 1, 1, 1, PayCurrency, MarathonCoin, 3, 999, "Single draw"),
            new ServerGacha(5, 501, 10, 10, 10, PayChallenge, Gem, 30, 999, "Try ten draws"),
        };

        [Api("gacha/list")]
        private JsonObject GachaList(JsonObject req)
        {
            ServerUser user = Who(req);
            if (user == null) return Error(302);
            JsonArray stands = new JsonArray();
            foreach (string[] s in GachaStands)
            {
                JsonArray gachas = new JsonArray();
                foreach (ServerGacha g in Gachas)
                {
                    if (g.standId != int.Parse(s[0])) continue;
                    JsonArray held = new JsonArray();
                    if (g.paymentType == PayChallenge)
                    {
                        foreach (int cardId in user.challengeCards) held.Add(new JsonObject { ["cardId"] = cardId, ["level"] = 1 });
                    }
                    gachas.Add(new JsonObject
                    {
                        ["gachaId"] = g.gachaId, ["gachaStandId"] = g.standId, ["gachaRoundMin"] = g.roundMin,
                        ["gachaRoundMax"] = g.roundMax, ["gachaRound"] = g.round, ["paymentType"] = g.paymentType,
                        ["paymentValue"] = g.paymentValue, ["paymentAmount"] = g.paymentAmount, ["stock"] = StockLeft(user, g),
                        ["buyButtonMessage"] = g.message,
                        ["gachaChallengeStatus"] = g.paymentType == PayChallenge ? user.challengeStatus : 0, ["challenge"] = held,
                    });
                }
                stands.Add(new JsonObject
                {
                    ["gachaStandId"] = int.Parse(s[0]), ["gachaStandName"] = s[1], ["gachaStandDescription"] = s[2],
                    ["recommend"] = s[3], ["bannerImage"] = s[4], ["gachas"] = gachas,
                });
            }
            JsonObject res = Ok();
            res["gachaStands"] = stands;
            return res;
        }

        [Api("gacha/draw")]
        private JsonObject GachaDraw(JsonObject req)
        {
            ServerUser user = Who(req);
            if (user == null) return Error(302);
            ServerGacha g = System.Array.Find(Gachas, x => x.gachaId == (int)req["gacha_id"]);
            if (g == null) return Error(404);
            if (StockLeft(user, g) <= 0) return Error(ErrorGachaSoldOut);
            int paymentType = (int)req["paymentType"], paymentValue = (int)req["paymentValue"], paymentAmount = (int)req["paymentAmount"];
            if (paymentType != g.paymentType || paymentValue != g.paymentValue || paymentAmount != g.paymentAmount) return Error(ErrorGachaPayment);
            int status = (int)req["gachaChallengeStatus"];
            List<int> got = new List<int>();
            if (paymentType == PayChallenge && status == 0)
            {
                if (user.challengeStatus != 0) return Error(ErrorGachaChallenge);
                // A started challenge holds its cards; they are the user's once bought.
                for (int i = 0; i < g.round; i++) user.challengeCards.Add(1 + (user.cards.Count + i) % 4);
                got.AddRange(user.challengeCards);
                user.challengeStatus = 1;
            }
            else if (paymentType == PayChallenge)
            {
                if (status != 1 || user.challengeStatus != 1) return Error(ErrorGachaChallenge);
                if (!Pay(user, paymentValue, paymentAmount)) return Error(ErrorGachaShortage);
                foreach (int cardId in user.challengeCards) got.Add(user.AddCard(cardId).card_id);
                user.challengeCards.Clear();
                user.challengeStatus = 2;
            }
            else
            {
                int round = (int)req["gacha_round"];
                if (!Pay(user, paymentValue, g.roundMin == g.roundMax ? paymentAmount : paymentAmount * round)) return Error(ErrorGachaShortage);
                for (int i = 0; i < round; i++) got.Add(user.AddCard(1 + user.cards.Count % 4).card_id);
            }
            JsonArray cards = new JsonArray();
            foreach (int cardId in got) cards.Add(new JsonObject { ["cardId"] = cardId, ["level"] = 1 });
            int drawn;
            user.gachaDrawn.TryGetValue(g.gachaId, out drawn);
            user.gachaDrawn[g.gachaId] = drawn + 1;
            JsonObject res = Ok();
            res["cards"] = cards;
            return res;
        }

        private static int StockLeft(ServerUser user, ServerGacha g)
        {
            int drawn;
            user.gachaDrawn.TryGetValue(g.gachaId, out drawn);
            return g.stock - drawn;
        }

        /// <summary>Takes the price from the balance of the currency; false when it is short.</summary>
        private static bool Pay(ServerUser user, int currencyId, int price)
        {
            int have;
            if (currencyId == Gem) have = user.gem;
            else if (currencyId == FriendPoint) have = user.friend_point;
            else user.marathonCoin.TryGetValue(currencyId, out have);
            if (have < price) return false;
            if (currencyId == Gem) user.gem -= price;
            else if (currencyId == FriendPoint) user.friend_point -= price;
            else user.marathonCoin[currencyId] = have - price;
            return true;
        }
    }
}
