/*
 * Drives the black market screen by taps and checks its rows, labels and dialogs against the
 * server's user record. Open reloads the client's user data before opening the market, so gems,
 * VIP level and coins set on user beforehand reach the screen. Rows are the grid's children, named
 * "item:" followed by fields joined with colons. The refresh button's gemNum label shows the next
 * refresh's price. The refresh limit uses the cloned DialogPanel1, while shortages and server
 * errors use Panel(Menu99Dialog1).
 */
using System;
using System.Linq;
using Example;
using GameServer;
using UnityEngine;
using Xunit;

namespace Sollavo.Tests
{
    /// <summary>The black market, opened by main.OnButtonMarket on the stand-in server's data.</summary>
    public class MarketTests : IDisposable
    {
        private const string A = "MainRoot/UI Root (2D)/Anchor(Menu)/Anchor/";
        private const string M = A + "Panel(Market)/";
        private const string Grid = M + "ScrollList/UIGrid";
        private const string Refresh = M + "ButtonRefresh";
        private const string Dialog1 = "MainRoot/UI Root (2D)/DialogCamera/DialogPanel1(Clone)/";
        private const string General = "MainRoot/UI Root (2D)/DialogCamera/Panel(Menu99Dialog1)/";
        private readonly Server server;
        private readonly main m;
        private readonly ServerUser user;

        public MarketTests()
        {
            m = MainScene.Start(out server);
            user = server.FindUser("tester");
        }

        public void Dispose()
        {
            server.Stop();
        }

        private void Open()
        {
            MainScene.Run(WebUtil.UpdateUserDataWait(false));
            m.OnButtonMarket();
            Host.Settle();
        }

        /// <summary>
        /// Returns the grid's current children in order, so tests can compare names and object
        /// identity before and after a tap.
        /// </summary>
        private static GameObject[] Rows()
        {
            Transform grid = GameObject.Find(Grid).transform;
            return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).gameObject).ToArray();
        }

        [Fact]
        public void MarketShowsListsRefreshesAndCloses()
        {
            Open();
            // Opening the market hides the top panel, and MarketRoot is not shown.
            Assert.False(Host.Shown("MarketRoot"));
            Assert.False(Host.Shown("MainRoot/UI Root (2D)/Panel(Top)"));
            Assert.Equal("Black Market", Host.Label(A + "Panel(Title)/aLabel_menuTitle"));
            Assert.Equal("Daily", Host.Label(M + "TabItems/Button_Best/Label"));
            Assert.Equal(new[] { "Fire stone", "Water stone", "Wind stone", "Earth stone", "Light stone" }, Rows().Select(r => Host.Label(Grid + "/" + r.name + "/name")));
            string row = Grid + "/item:0:1:Fire stone:10";
            Assert.Equal("X1", Host.Label(row + "/num"));
            Assert.Equal("10", Host.Label(Refresh + "/gemNum"));
            Assert.Equal("X0", Host.Label(M + "coin1/txt"));

            // A row opens the buy dialog with its name and gem label; Button_B closes it without
            // buying.
            Host.Tap(row);
            Assert.Equal("Fire stone", Host.Label(A + "BuyItemDialog/Message/name"));
            Assert.Equal("10", Host.Label(A + "BuyItemDialog/Message/gemNum"));
            Host.Tap(A + "BuyItemDialog/Button_B/Background");
            Assert.False(Host.Shown(A + "BuyItemDialog"));

            // Three paid refreshes (10, 20, 30 gems) renew the list and reload the user's coins; the fourth is over the limit.
            user.battleCoin[5003] = 7;
            // The coin set on the server now shows as X7, and the new list starts with a row the
            // first list lacked.
            Host.Tap(Refresh);
            Assert.Equal(90, user.gem);
            Assert.Equal("item:0:6:Dark stone:60", Rows()[0].name);
            Assert.Equal("20", Host.Label(Refresh + "/gemNum"));
            Assert.Equal("X7", Host.Label(M + "coin1/txt"));
            Host.Tap(Refresh);
            Host.Tap(Refresh);
            // Gems go 100, 90, 70, 40 as the three refreshes cost 10, 20 and 30.
            Assert.Equal(40, user.gem);
            Host.Tap(Refresh);
            // The refusal shows its message in the cloned dialog and leaves the server's used
            // count at 3.
            Assert.Equal("No refreshes left today.", Host.Label(Dialog1 + "message"));
            Host.Tap(Dialog1 + "Button_Back");
            Assert.False(Host.Shown(Dialog1 + "message"));
            Assert.Equal(3, user.marketRefreshUsed);

            // The Limit tab lists two card packs, and the Unions tab leaves the grid empty.
            Host.Tap(M + "TabItems/Button_Limit");
            Assert.Equal(new[] { "item:0:101:Gold card pack:300", "item:1:102:Silver card pack:120" }, Rows().Select(r => r.name));
            Host.Tap(M + "TabItems/Button_Unions");
            Assert.Empty(Rows());

            // Another menu button closes the market panel and its scene object, and that button's
            // target is m.gameObject again.
            Host.Tap("MainRoot/UI Root (2D)/Panel(Menu00Menu)/Button3_Team");
            Assert.True(Host.Shown("MainRoot/UI Root (2D)/Panel(Deck)"));
            Assert.False(Host.Shown("MainRoot/MainObject/BlackMarket"));
            Assert.False(Host.Shown(A + "Panel(Market)"));
            Assert.Same(m.gameObject, GameObject.Find("MainRoot/UI Root (2D)/Panel(Menu00Menu)/Button3_Team").GetComponent<UIButtonMessage>().target);

            // Back on a reopened market returns to the top panel.
            m.OnButtonMarket();
            Host.Settle();
            Host.Back();
            Assert.True(Host.Shown("MainRoot/UI Root (2D)/Panel(Top)"));
            Assert.False(Host.Shown(A + "Panel(Market)"));
        }

        [Fact]
        public void RefreshPriceKeyFollowsTheVipRows()
        {
            // VIP 1: the refresh is priced by row "1_1_4"; after it no price row "1_2_4" exists and the label keeps its text.
            user.user_vip = 1;
            Open();
            Assert.Equal("5", Host.Label(Refresh + "/gemNum"));
            // The refresh takes 5 of 100 gems, leaving 95.
            Host.Tap(Refresh);
            Assert.Equal(95, user.gem);
            Assert.Equal("5", Host.Label(Refresh + "/gemNum"));
        }

        [Fact]
        public void RefreshWithTooFewGemsShowsTheShortageDialog()
        {
            // With 5 gems, below the price of 10, the refresh stops before anything changes: gems
            // and the first row stay as they were.
            user.gem = 5;
            Open();
            string first = Rows()[0].name;
            Host.Tap(Refresh);
            Assert.Equal("Not enough gems.", Host.Label(General + "message"));
            Assert.Equal(5, user.gem);
            Assert.Equal(first, Rows()[0].name);
        }

        [Fact]
        public void ErrorCodesShowTheErrorDialog()
        {
            Open();
            // The server refuses a refresh that the user's (stale) gems allowed.
            user.gem = 5;
            // The screen still holds 100 gems from Open, so the request is sent and the server's
            // own message is shown.
            Host.Tap(Refresh);
            Assert.Equal("Not enough gems to refresh the market.", Host.Label(General + "message"));
            Host.Tap(General + "Button_Back");

            // With the server stopped, a tab switch fails. The error dialog shows and the grid
            // stays empty, and closing the dialog clears ErrorDialogState.
            server.Stop();
            Host.Tap(M + "TabItems/Button_Limit");
            Assert.True(main.ErrorDialogState);
            Assert.Equal("Communication failed.", Host.Label(General + "message"));
            Assert.Empty(Rows());
            Host.Tap(General + "Button_Back");
            Assert.False(main.ErrorDialogState);
        }

        [Fact]
        public void RefreshBeforeAnyListIsLeftToTheServer()
        {
            // The first list is refused, so no refresh price is known yet: the refresh still goes to the server.
            MainScene.Run(WebUtil.UpdateUserDataWait(false));
            // After the reload, an unknown login id replaces the real one, so the market list
            // request is refused.
            PlayerPrefs.SetString("login_id", "nobody");
            m.OnButtonMarket();
            Host.Settle();
            Host.Tap(General + "Button_Back");
            Assert.False(main.ErrorDialogState);
            Host.Tap(Refresh);
            Assert.True(main.ErrorDialogState);
            Assert.Equal("This user is not registered.", Host.Label(General + "message"));
        }

        [Fact]
        public void TappingTheTabAlreadyOpenIsIgnored()
        {
            // Tapping the open tab keeps the very same row objects; after switching to Limit,
            // tapping Limit again does the same.
            Open();
            GameObject[] rows = Rows();
            Host.Tap(M + "TabItems/Button_Best");
            Assert.Equal(rows, Rows());
            Host.Tap(M + "TabItems/Button_Limit");
            rows = Rows();
            Host.Tap(M + "TabItems/Button_Limit");
            Assert.Equal(rows, Rows());
            // Assert.True(r) uses UnityEngine.Object's bool conversion, checking that none of the
            // kept rows was destroyed.
            Assert.All(rows, r => Assert.True(r));
        }
    }
}
