/*
 * Drives the daily missions panel with taps on scene object paths, then checks labels, sprites and
 * the server-side user records that the taps change. Each test gets a fresh scene and server from
 * MainScene.Start, and the constructor opens the panel first, so every test starts from the tester
 * user's list on the server. Rows are grid children named by task id, except finished unclaimed
 * rows, which are all named "0". The chests are Diamond1 to Diamond3 under BG. Server-side user
 * data is read under server.Lock.
 */
using System;
using System.Linq;
using Example;
using GameServer;
using UnityEngine;
using Xunit;

namespace Sollavo.Tests
{
    /// <summary>The daily missions panel, its rows and its chests, on the stand-in server's data.</summary>
    public class DailyTests : IDisposable
    {
        /// <summary>
        /// The trailing slash lets child names be appended directly; TrimEnd('/') strips it where
        /// the panel object itself is wanted.
        /// </summary>
        private const string Panel = "MainRoot/UI Root (2D)/Panel(DailyMission)/";
        private const string Rows = Panel + "ScrollList/ScrollList/UIGrid/";
        private readonly main m;
        private readonly Server server;

        /// <summary>
        /// xUnit builds a new instance for every test, so this start and the stop in Dispose run
        /// once per test.
        /// </summary>
        public DailyTests()
        {
            m = MainScene.Start(out server);
            Host.Tap("MainRoot/UI Root (2D)/Panel(Top)/Button_DailyMission");
        }

        public void Dispose()
        {
            server.Stop();
        }

        /// <summary>
        /// Looked up on every use instead of cached, so each read sees the server's current record.
        /// </summary>
        private ServerUser User
        {
            get { return server.FindUser("tester"); }
        }

        private static T Get<T>(string path) where T : Component
        {
            return GameObject.Find(path).GetComponent<T>();
        }

        /// <summary>
        /// Unclaimed rows show their prefixed labels and a "Go" button, and row 1007 is not listed.
        /// Points are digit sprites with the ones in num1, so "0" and "4" read as 40, and num3 is
        /// hidden. Diamond1 at 20 points shows its claimed background, Diamond2 is lit and Diamond3
        /// is not.
        /// </summary>
        [Fact]
        public void PanelShowsUnclaimedRowsChestsAndPoints()
        {
            Assert.Equal("Daily Missions", Host.Label(Panel + "Label_AreaName"));
            Assert.Equal("Arcade 3-3", Host.Label(Rows + "1001/task_name"));
            Assert.Equal("EXP:50", Host.Label(Rows + "1001/exp"));
            Assert.Equal("Points:20", Host.Label(Rows + "1001/task_description2"));
            Assert.Equal("Progress:7/20", Host.Label(Rows + "1012/task_name2"));
            Assert.Equal("Go", Host.Label(Rows + "1001/Diamond/messageTitle"));
            Assert.False(Host.Shown(Rows + "1007"));
            Assert.Equal("0", Get<UISprite>(Panel + "num1").spriteName);
            Assert.Equal("4", Get<UISprite>(Panel + "num2").spriteName);
            Assert.False(Host.Shown(Panel + "num3"));
            Assert.Equal(310f, Get<UIPanel>(Panel + "experience-1").clipRange.z);
            Assert.Equal("20 points", Host.Label(Panel + "BG/Diamond1/messageTitle"));
            Assert.True(Host.Shown(Panel + "BG/Diamond1/Background2"));
            Assert.True(Host.Shown(Panel + "BG/Diamond2/Light-effect"));
            Assert.False(Host.Shown(Panel + "BG/Diamond3/Light-effect"));
        }

        /// <summary>
        /// Two finished tasks give two rows named "0", the same as TaskNum. A finished row shows
        /// its progress at the target, 3/3, and its button reads "Claim".
        /// </summary>
        [Fact]
        public void FinishedRowsAreNamedZeroCountedAndCappedAtTarget()
        {
            Transform grid = GameObject.Find(Rows.TrimEnd('/')).transform;
            int zeros = Enumerable.Range(0, grid.childCount).Count(i => grid.GetChild(i).name == "0");
            Assert.Equal(2, zeros);
            Assert.Equal(2, DailyTaskManage.TaskNum);
            Assert.Equal("Tournament", Host.Label(Rows + "0/task_name"));
            Assert.Equal("Progress:3/3", Host.Label(Rows + "0/task_name2"));
            Assert.Equal("Claim", Host.Label(Rows + "0/Diamond/messageTitle"));
        }

        /// <summary>
        /// ActivePointImage puts the ones digit in num1, the tens in num2 and the hundreds in num3,
        /// and hides unused places. So 7 shows only num1 "7", and 125 gives "5", "2", "1".
        /// </summary>
        [Fact]
        public void PointsShowAsUpToThreeDigitSprites()
        {
            DailyTaskManage manage = GameObject.Find(Panel.TrimEnd('/')).GetComponent<DailyTaskManage>();
            manage.ActivePointImage(7);
            Assert.Equal("7", Get<UISprite>(Panel + "num1").spriteName);
            Assert.False(Host.Shown(Panel + "num2"));
            Assert.False(Host.Shown(Panel + "num3"));
            manage.ActivePointImage(125);
            Assert.Equal(new[] { "5", "2", "1" }, new[] { "num1", "num2", "num3" }.Select(n => Get<UISprite>(Panel + n).spriteName));
        }

        [Fact]
        public void ListErrorOpensErrorDialogAndKeepsLastList()
        {
            // An id the server does not know replaces the login id, so the list request is
            // refused.
            PlayerPrefs.SetString("login_id", "nobody");
            m.ShowDailyTask();
            Host.Settle();
            Assert.True(main.ErrorDialogState);
            Assert.Equal("This user is not registered.", Host.Label("Panel(Menu99Dialog1)/message"));
            // The rows from the first load stay on screen after the refusal.
            Assert.True(Host.Shown(Rows + "1001"));
            Host.Tap("Panel(Menu99Dialog1)/Button_Back");
            Assert.False(main.ErrorDialogState);
        }

        /// <summary>
        /// Go on the arcade row hides the panel and opens the quest screen at street select, not
        /// special. The server records exactly one state, 33.
        /// </summary>
        [Fact]
        public void GoReportsState33AndOpensArcadeSelect()
        {
            Host.Tap(Rows + "1001/Diamond");
            Assert.True(Host.Shown("MainRoot/UI Root (2D)/Panel(Quest)"));
            Assert.False(Host.Shown(Panel));
            SollavoQuest.Quest2 quest = m.GetComponent<SollavoQuest.Quest2>();
            Assert.Equal(SollavoQuest.QuestState.SELECT_STREET, quest.questState);
            Assert.False(quest.isSpecial);
            lock (server.Lock) Assert.Equal(new[] { 33 }, User.states);
        }

        [Fact]
        public void GoOpensTheScreenOfTheTask()
        {
            // Task 1003 opens quests in special mode; ShowDailyTask reopens the panel because Go
            // hid it.
            Host.Tap(Rows + "1003/Diamond");
            Assert.True(m.GetComponent<SollavoQuest.Quest2>().isSpecial);
            m.ShowDailyTask();
            Host.Settle();
            // Task 1010 leads to the friend screen instead of the quests.
            Host.Tap(Rows + "1010/Diamond");
            Assert.True(Host.Shown("MainRoot/UI Root (2D)/Panel(Friend)"));
            Assert.False(Host.Shown("MainRoot/UI Root (2D)/Panel(Quest)"));
        }

        [Fact]
        public void ClaimAddsPointsAndRebuildsPanel()
        {
            // Claiming the first finished row marks task 1005 received on the server and raises
            // the points from 40 to 70 (num2 becomes "7"). The rebuilt panel keeps one "0" row,
            // now Gacha.
            Host.Tap(Rows + "0/Diamond");
            lock (server.Lock) Assert.True(User.DailyTasks.Find(t => t.task_id == 1005).received);
            Assert.Equal(70, DailyTaskManage.activePoint);
            Assert.Equal(1, DailyTaskManage.TaskNum);
            Assert.Equal("Gacha", Host.Label(Rows + "0/task_name"));
            Assert.Equal("7", Get<UISprite>(Panel + "num2").spriteName);
        }

        [Fact]
        public void ClaimRefusedByServerShowsErrorAndFollowsServer()
        {
            // The reward is marked received on the server before the tap, so the server refuses
            // the claim.
            lock (server.Lock) User.DailyTasks.Find(t => t.task_id == 1005).received = true;
            Host.Tap(Rows + "0/Diamond");
            Assert.Equal("This reward cannot be claimed now.", Host.Label("Panel(Menu99Dialog1)/message"));
            Assert.True(main.ErrorDialogState);
            // After the refusal the panel still ends like a successful claim: one finished row and
            // 70 points.
            Assert.Equal(1, DailyTaskManage.TaskNum);
            Assert.Equal(70, DailyTaskManage.activePoint);
        }

        [Fact]
        public void ReachedChestClaimsRewardsAndTurnsClaimed()
        {
            // Diamond2 is reached but unclaimed. One tap claims it, shows the popup with a single
            // card_1 and switches the chest to its claimed background.
            Host.Tap(Panel + "BG/Diamond2");
            Assert.True(Host.Shown(Panel + "message"));
            Assert.Equal("card_1", Get<UISprite>(Panel + "message/goods1/CardFace").spriteName);
            Assert.Equal("x1", Host.Label(Panel + "message/goods1/Label3"));
            Assert.False(Host.Shown(Panel + "message/goods2"));
            Assert.True(Host.Shown(Panel + "BG/Diamond2/Background2"));
            Assert.False(Host.Shown(Panel + "BG/Diamond2/Background"));
            lock (server.Lock) Assert.Equal(1, User.cards.Count(c => c.card_id == 1));
            // Tapping the popup's background closes it.
            Host.Tap(Panel + "message/Background");
            Assert.False(Host.Shown(Panel + "message"));
        }

        [Fact]
        public void UnreachedChestPreviewsRewardsAndReports32AndClaimedChestDoesNothing()
        {
            // Diamond1 is already claimed, so the tap shows nothing.
            Host.Tap(Panel + "BG/Diamond1");
            Assert.False(Host.Shown(Panel + "message"));
            // Diamond3 needs 100 points but only 40 are held. The popup only previews its rewards,
            // the client reports state 32 and the chest stays unclaimed on the server.
            Host.Tap(Panel + "BG/Diamond3");
            Assert.Equal("Reach 100 points.", Host.Label(Panel + "message/Label"));
            Assert.Equal("Rewards", Host.Label(Panel + "message/Label2"));
            Assert.True(Host.Shown(Panel + "message/goods3"));
            Assert.False(Host.Shown(Panel + "message/goods4"));
            lock (server.Lock)
            {
                Assert.Equal(new[] { 32 }, User.states);
                Assert.False(User.Treasures[2].received);
            }
        }

        [Fact]
        public void InitAwardShowsEachRewardKind()
        {
            // initAward is called directly on three goods slots, one for each reward_type, and the
            // popup is then shown by hand.
            Treasure chest = Get<Treasure>(Panel + "BG/Diamond1");
            string goods = Panel + "message/goods";
            GameObject message = GameObject.Find(Panel.TrimEnd('/')).transform.Find("message").gameObject;
            chest.initAward(message.transform.Find("goods1").gameObject, new DailyTaskManage.reward { reward_type = 1, reward_id = 2, reward_amount = 1 });
            chest.initAward(message.transform.Find("goods2").gameObject, new DailyTaskManage.reward { reward_type = 2, reward_id = 3, reward_amount = 100 });
            chest.initAward(message.transform.Find("goods3").gameObject, new DailyTaskManage.reward { reward_type = 3, reward_id = 9, reward_amount = 1 });
            message.SetActive(true);
            // Type 1 fills the card face and its label and hides the currency icon.
            Assert.Equal("card_3", Get<UISprite>(goods + "1/CardFace").spriteName);
            Assert.Equal("Lv5 Arrow", Host.Label(goods + "1/CardFace/Label"));
            Assert.False(Host.Shown(goods + "1/iconZn"));
            // Type 2 shows the currency icon and "x" plus the amount, with no card face.
            Assert.Equal("iconZn02", Get<UISprite>(goods + "2/iconZn").spriteName);
            Assert.Equal("x100", Host.Label(goods + "2/Label3"));
            Assert.False(Host.Shown(goods + "2/CardFace"));
            // Type 3 shows a card face with the fragment image over it.
            Assert.True(Host.Shown(goods + "3/CardFace"));
            Assert.False(Host.Shown(goods + "3/iconZn"));
            Assert.True(Host.Shown(goods + "3/FragmentImage"));
            Assert.Equal("x1", Host.Label(goods + "3/Label3"));
        }
    }
}
