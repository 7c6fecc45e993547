/*
 * Exercises the gacha screen with taps and frame steps, against a server whose user record the
 * tests edit before the screen opens. Open reloads the client's user data first, so server-side
 * edits to gems, friend points, challenge state or box limit reach the screen; a test that edits
 * mid-way calls Open again. Tabs are entries under Items, and draw buttons are numbered children
 * of PanelGachaMenu. A purchase goes through the GachaDialogue confirm box and ends in the shared
 * Menu99Dialog1 box, which shows both results and shortage messages.
 */
using System;
using System.Globalization;
using Example;
using GameServer;
using UnityEngine;
using Xunit;

namespace Sollavo.Tests
{
    /// <summary>The gacha screen (main.OnButtonGacha → GachaMain) and its draws, on the stand-in server.</summary>
    public class GachaTests : IDisposable
    {
        private const string Menu = "PanelGachaMenu/";
        private const string Dialog = "Panel(Menu99Dialog1)/";
        private const string Confirm = "Panel(GachaDialogue)/Message_PremiumGacha/";
        private readonly Server server;
        private readonly main m;
        private readonly ServerUser user;

        /// <summary>
        /// user is the server-side record, written directly by tests; the client only sees it after
        /// a reload.
        /// </summary>
        public GachaTests()
        {
            m = MainScene.Start(out server);
            user = server.FindUser("tester");
        }

        public void Dispose()
        {
            server.Stop();
        }

        /// <summary>Reloads the user's data (after the server's state was set) and opens the screen anew.</summary>
        private void Open(string tab = null)
        {
            // Waits for the reload to finish; without it the screen would be built from the values
            // the client held before the test's edits.
            MainScene.Run(WebUtil.UpdateUserDataWait(false));
            m.OnButtonTop();
            m.OnButtonGacha();
            Host.Settle();
            // With no tab given, the screen stays on its first tab, Premium (0001).
            if (tab != null)
            {
                Host.Tap("Items/" + tab);
            }
        }

        /// <summary>
        /// Searches under Panel(Gacha) with Util.Find and returns the sprite name, used to check
        /// button templates and card images.
        /// </summary>
        private static string Sprite(string path)
        {
            return Util.Find(GameObject.Find("Panel(Gacha)"), path).GetComponent<UISprite>().spriteName;
        }

        [Fact]
        public void MenuShowsStandsTabsPostersAndRecommendation()
        {
            // With 100 gems, 200 friend points and an empty box of 50, Premium's second button
            // offers 10 draws for 45.
            Open();
            Assert.Equal("Premium", Host.Label("Items/0001/Label"));
            Assert.Equal("Challenge", Host.Label("Items/0005/Label"));
            Assert.Equal("10 draws", Host.Label(Menu + "0002/LabelRound"));
            Assert.Equal("45", Host.Label(Menu + "0002/LabelNum"));
            Assert.Equal("Rare cards at a higher rate.", Host.Label("PaneText/contents/Label"));
            Assert.Equal("0/50", Host.Label("LabelTextCardNum"));
            Assert.Equal("200", Host.Label("LabelFriendPointNum"));
            Assert.Equal("100", Host.Label("LabelGemPointNum"));

            // Only the right arrow shows at first; one tap reaches the end, where only the left
            // arrow shows.
            Assert.True(Host.Shown("PanelTab/arrowR") && !Host.Shown("PanelTab/arrowL"));
            Host.Tap("PanelTab/arrowR");
            Assert.True(Host.Shown("PanelTab/arrowL") && !Host.Shown("PanelTab/arrowR"));

            // Two posters sit side by side. After 95 frames the strip has slid one poster, 200
            // units, to -200.
            Transform offset = GameObject.Find("PanelBanner/offset").transform;
            Assert.True(Host.Shown("offset/banner:0001") && Host.Shown("offset/banner:0002"));
            Host.Frame(95);
            Assert.Equal(-200f, offset.localPosition.x);
            // Pressing the second poster holds the strip, so 95 more frames leave it at -200.
            GameObject.Find("offset/banner:0002").SendMessage("OnPress", true);
            Host.Frame(95);
            Assert.Equal(-200f, offset.localPosition.x);

            // The contents button opens the tab's longer text in the shared dialog.
            Host.Tap("PaneText/ButtonContents");
            Assert.Equal("Flame comes more often this week.", Host.Label(Dialog + "message"));

            // The pickup tab changes the text and leaves one poster.
            Host.Tap("Items/0002");
            Assert.Equal("Guard and Arrow are picked up.", Host.Label("PaneText/contents/Label"));
            Assert.False(Host.Shown("offset/banner:0002"));
        }

        [Fact]
        public void PosterThatFailsToDownloadLeavesItsBannerBlank()
        {
            Open();
            // The server is stopped before the tab switch, so the poster download fails; the
            // banner still shows, but its texture stays null.
            server.Stop();
            Host.Tap("Items/0002");
            Assert.True(Host.Shown("offset/banner:0001"));
            Assert.Null(GameObject.Find("offset/banner:0001/SpriteCampaignBanner").GetComponent<UITexture>().mainTexture);
        }

        [Fact]
        public void GemDrawConfirmsDrawsAndLeadsBackToMenu()
        {
            Open();
            // The confirm box shows the price, the number of draws and the current gems; Back
            // closes it without spending.
            Host.Tap(Menu + "0002");
            Assert.Equal("Spend 45 gems on 10 draws?", Host.Label(Confirm + "message"));
            Assert.Equal("100", Host.Label("Panel(GemPoint)/LabelGemPointNum"));
            Host.Back();
            Assert.False(Host.Shown("Panel(GachaDialogue)"));

            Host.Tap(Menu + "0002");
            // Confirming spends 45 of 100 gems, leaving 55. The dialog gets one line per card, and
            // 10 cards join the client's list.
            Host.Tap(Confirm + "Button_Yes");
            Assert.Equal("You got", Host.Label(Dialog + "atitle"));
            Assert.Equal(10, Host.Label(Dialog + "message").Split('\n').Length);
            Assert.Equal(55, user.gem);
            Assert.Equal(10, UserData.userData.card_list.Count);

            // Closing the result updates the menu counters: 55 gems and 10 of 50 cards.
            Host.Tap(Dialog + "Button_Back");
            Assert.Equal("55", Host.Label("LabelGemPointNum"));
            Assert.Equal("10/50", Host.Label("LabelTextCardNum"));
        }

        [Fact]
        public void ChallengeStartsHoldsCardsCountsDownAndIsBought()
        {
            // The challenge draw is free, so its price reads 0, and the next-challenge marker
            // stays hidden until a challenge is bought.
            Open("0005");
            Assert.Equal("0", Host.Label(Menu + "0001/LabelNum"));
            Assert.False(Host.Shown(Menu + "0001/ChallengeNext"));
            Host.Tap(Menu + "0001");
            Assert.Equal("Try 10 draws for free? You may keep the cards until 10:59.", Host.Label(Confirm + "message"));
            // After the free draw the server has status 1 and keeps no cards in the box. The
            // button shows a countdown behind a fixed prefix.
            Host.Tap(Confirm + "Button_Yes");
            Host.Tap(Dialog + "Button_Back");
            Assert.Equal(1, user.challengeStatus);
            Assert.Empty(user.cards);
            Assert.StartsWith("保持期限 ", Host.Label(Menu + "0001/LabelTime"));

            // While cards are held, the button opens the result panel: a buy price of 30 and ten
            // slots, the first showing the first held card.
            Host.Tap(Menu + "0001");
            Assert.Equal("30", Host.Label("ResultChallenge/LabelNum"));
            Assert.True(Host.Shown("ResultChallenge/Cards/Card10"));
            Assert.Equal("card_" + user.challengeCards[0], Sprite("ResultChallenge/Cards/Card1"));

            // Buying moves the ten cards into the box and takes 30 of 100 gems, leaving 70; the
            // next-challenge marker then shows.
            Host.Tap("ResultChallenge/Button_Buy");
            Host.Tap(Dialog + "Button_Back");
            Assert.Equal(10, user.cards.Count);
            Assert.Equal(70, user.gem);
            Assert.True(Host.Shown(Menu + "0001/ChallengeNext"));
            // After the purchase, a tap on the button hides a result panel that was forced open,
            // instead of showing it again.
            Util.Find(GameObject.Find("Panel(Gacha)"), "ResultChallenge").SetActive(true);
            Host.Tap(Menu + "0001");
            Assert.False(Host.Shown("ResultChallenge"));
        }

        [Fact]
        public void CountdownFallsBackToNextElevenOClock()
        {
            // A held challenge is set straight on the server, and the countdown is checked against
            // the next 10:59:59.
            user.challengeStatus = 1;
            Open("0005");
            DateTime now = DateTime.Now;
            // Worked case: at 14:00 the limit is 10:59:59 the next day, so about 20:59:59 should
            // show; before 11:00 the limit is today's.
            DateTime limit = new DateTime(now.Year, now.Month, now.Day, 10, 59, 59).AddDays(now.Hour >= 11 ? 1 : 0);
            // Substring(5) drops the five-character prefix checked in the previous test before the
            // time is parsed as hh:mm:ss.
            TimeSpan shown = TimeSpan.ParseExact(Host.Label(Menu + "0001/LabelTime").Substring(5), @"hh\:mm\:ss", CultureInfo.InvariantCulture);
            // Two seconds either way covers the time between setting the label and reading
            // DateTime.Now.
            Assert.InRange((limit - now - shown).TotalSeconds, -2, 2);
        }

        [Fact]
        public void PickupPricesPerDrawAndHidesSoldOutDraw()
        {
            // On the pickup tab the first button prices 5 draws at 25 gems.
            Open("0002");
            Assert.Equal("25", Host.Label(Menu + "0001/LabelNum"));
            Host.Tap(Menu + "0001");
            Assert.Equal("Spend 25 gems on 5 draws?", Host.Label(Confirm + "message"));
            Host.Back();

            // The second pickup draw sells once: after it, its button hides while the tab keeps
            // its text and first button.
            Host.Tap(Menu + "0002");
            Host.Tap(Confirm + "Button_Yes");
            Host.Tap(Dialog + "Button_Back");
            Assert.Equal("Guard and Arrow are picked up.", Host.Label("PaneText/contents/Label"));
            Assert.True(Host.Shown(Menu + "0001"));
            Assert.False(Host.Shown(Menu + "0002"));
        }

        [Fact]
        public void BuyButtonsUseTheTemplateOfTheirPaymentType()
        {
            user.challengeStatus = 1;
            Open();
            // Each tab's first button uses its payment kind's look: premium for gems, normal for
            // friend points, and a coin icon for the marathon tab.
            Assert.Equal("gacha_btn_premium", Sprite(Menu + "0001/Background"));
            Host.Tap("Items/0003");
            Assert.Equal("gacha_btn_normal", Sprite(Menu + "0001/Background"));
            Host.Tap("Items/0004");
            Assert.Equal("icon_marathon_coin", Sprite(Menu + "0001/coin_icon"));
            Host.Tap("Items/0005");
            // The challenge button has no round label, and Util.Find with false returns null here.
            Assert.Null(Util.Find(GameObject.Find("PanelGachaMenu"), "0001/LabelRound", false));
        }

        [Fact]
        public void ShortagesAndFullBoxOpenTheirDialogsAndServerRefusesShortDraw()
        {
            // Both currencies are set below the first prices before the screen opens.
            user.gem = 3;
            user.friend_point = 5;
            Open();
            Host.Tap(Menu + "0001");
            Assert.Equal("Not enough gems.", Host.Label(Dialog + "message"));
            Host.Tap(Dialog + "Button_Back");

            Host.Tap("Items/0003");
            Host.Tap(Menu + "0001");
            Assert.Equal("Not enough friend points.", Host.Label(Dialog + "message"));
            Host.Tap(Dialog + "Button_Back");
            user.friend_point = 200;
            // A box limit of 0 makes the friend-point draw report a full box even with 200 points.
            user.card_max_limit = 0;
            Open("0003");
            Host.Tap(Menu + "0001");
            Assert.Equal("Your card box is full.", Host.Label(Dialog + "message"));
            Host.Tap(Dialog + "Button_Back");

            Host.Tap("Items/0004");
            Host.Tap(Menu + "0001");
            // A marathon shortage opens both the marathon panel and the message; one Back closes
            // both.
            Assert.True(Host.Shown("Panel(GachaMarathon)"));
            Assert.Equal("Not enough marathon coins. Earn more in the marathon.", Host.Label(Dialog + "message"));
            Host.Back();
            Assert.False(Host.Shown("Panel(GachaMarathon)") || Host.Shown("Panel(Menu99Dialog1)"));

            // One held card lets the buy button show. With 3 gems the purchase ends in the
            // server's message, the error state is set and the box stays empty.
            user.challengeStatus = 1;
            user.challengeCards.Add(1);
            Open("0005");
            Host.Tap(Menu + "0001");
            Host.Tap("ResultChallenge/Button_Buy");
            Assert.Equal("Not enough currency for this draw.", Host.Label(Dialog + "message"));
            Assert.True(main.ErrorDialogState);
            Assert.Empty(user.cards);
        }
    }
}
