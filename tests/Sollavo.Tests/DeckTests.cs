using System.Collections.Generic;
using Example;
using GameServer;
using Xunit;

namespace Sollavo.Tests
{
    public class DeckTests
    {
        /// <summary>The user's cards (ids 1..9 on master cards 1,2,3,4,1,2,3,4,1), loaded as the game loads them.</summary>
        private static List<int> LoadUserCards(out Server server)
        {
            MainScene.Start(out server);
            ServerUser user = server.FindUser("tester");
            List<int> ids = new List<int>();
            for (int i = 0; i < 9; i++)
            {
                ids.Add(user.AddCard(i % 4 + 1).user_card_id);
            }
            MainScene.Run(WebUtil.UpdateUserDataWait(false));
            return ids;
        }

        [Fact]
        public void DeckFromUserCardsGivesSlotsAndStats()
        {
            Server server;
            List<int> ids = LoadUserCards(out server);
            try
            {
                Deck deck = new Deck(1);
                deck.Init(2, ids);
                Assert.Equal(2, deck.deck_id);

                Assert.Equal(ids[0], deck.GetMainCardId());
                Assert.Equal(1, deck.GetLeaderCardInfo().card_id);
                Assert.Equal(9, deck.GetAllCardIdList().Count);
                Assert.Equal(9, deck.GetAllDeckPos().Count);
                UserData.Slot slot = deck.GetDeckPos(ids[4]);
                Assert.Equal(new[] { 1, 2, 2 }, new[] { slot.set_id, slot.row_pos, slot.col_pos });
                Assert.Equal(new[] { ids[0], ids[3], ids[6] }, deck.GetBattleCardIdList().Values);
                // The list fills row by row: row 1 holds Blade, then Guard and Arrow as supports at 30%.
                Assert.Equal(1000 + 180 + 270, deck.GetRowAtk(1, 1));
                Assert.Equal(800 + 330 + 150, deck.GetRowDef(1, 1));
                Assert.Equal(1200 + 450 + 270, deck.GetRowHp(1, 1));
                Assert.Equal(deck.GetRowAtk(1, 1) + deck.GetRowAtk(1, 2) + deck.GetRowAtk(1, 3), deck.GetTotalAtk());

                // A row's character (column 0) adds its own values and sets how many supports fit.
                Deck slots = new Deck(2);
                slots.SetCardId(1, 1, 1, 0);
                slots.SetCardId(ids[0], 1, 1, 1);
                Assert.Equal(200 + 1000, slots.GetRowAtk(1, 1));
                Assert.Equal(3, slots.GetSupportSetMax(1, 1));
                Assert.True(slots.isDeck(ids[0]));

                // A copy takes the id and every slot, the rows' characters too, also from a deck that was cleared.
                Deck copy = new Deck();
                Deck.copy(copy, deck);
                Assert.Equal(2, copy.deck_id);
                Assert.Equal(1000 + 180 + 270, copy.GetRowAtk(1, 1));
                Deck.copy(copy, slots);
                Assert.Equal(200 + 1000, copy.GetRowAtk(1, 1));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void SlotRules()
        {
            Server server;
            List<int> ids = LoadUserCards(out server);
            try
            {
                Deck deck = new Deck();
                // Column 0 clears the cards of its row.
                deck.SetCardId(ids[0], 1, 2, 1);
                deck.SetCardId(ids[1], 1, 2, 2);
                deck.SetCardId(2, 1, 2, 0);
                Assert.Equal(0, deck.GetCardId(1, 2, 1));
                Assert.Equal(0, deck.GetCardId(1, 2, 2));
                Assert.Equal(250, deck.GetRowAtk(1, 2));

                // Positions out of range are rejected.
                deck.SetCardId(ids[2], 2, 1, 1);
                deck.SetCardId(ids[2], 1, 4, 1);
                deck.SetCardId(ids[2], 1, 1, 4);
                deck.SetCardInfo(new CardInfo(), 1, 1, 0);
                Assert.Empty(deck.GetAllCardIdList());

                // Supports count at 30%, truncated; columns 0 and 1 never count as supports.
                deck.SetCardId(ids[2], 1, 1, 2);
                Assert.Equal(270, deck.GetSupportAtk(1, 1, 2));
                Assert.Equal(0, deck.GetSupportAtk(1, 1, 1));

                // Cleaning moves the rows with a character up, keeping their order.
                Deck rows = new Deck();
                rows.SetCardId(2, 1, 2, 0);
                rows.SetCardId(ids[0], 1, 2, 1);
                rows.SetCardId(1, 1, 3, 0);
                rows.Cleaning();
                Assert.Equal(new[] { 2, 1, 0 }, rows.GetCharacterTypeList().Values);
                Assert.Equal(ids[0], rows.GetCardId(1, 1, 1));
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
