// Stand-in for the game's server: one player's state, kept in memory. Areas add their own state in their files.
using System.Collections.Generic;

namespace GameServer
{
    public partial class ServerUser
    {
        public string login_id;
        public int user_id;
        public string user_name = string.Empty;
        public int user_vip;
        public int gem = 100;
        public int friend_point = 200;
        public int card_max_limit = 50;
        public int account_level;
        public bool tutorial_end;
        public Dictionary<int, int> battleCoin = new Dictionary<int, int>();
        public Dictionary<int, int> marathonCoin = new Dictionary<int, int>();
        public List<ServerCard> cards = new List<ServerCard>();
        private int nextUserCardId = 1;

        public ServerCard AddCard(int cardId)
        {
            ServerCard card = new ServerCard { user_card_id = nextUserCardId++, card_id = cardId, level = 1, rank = 1 };
            cards.Add(card);
            return card;
        }
    }

    public class ServerCard
    {
        public int user_card_id;
        public int card_id;
        public int level;
        public int rank;
    }
}
