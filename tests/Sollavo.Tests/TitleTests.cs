/*
 * Drives the title scene through a simulated engine loop and an in-process game server, then
 * checks labels, opened URLs, PlayerPrefs and server-side user records after taps and back presses
 * on UI paths. Each test first calls StartTitle, except the movie test, which builds the scene
 * itself. StartTitle resets the engine, sets the sign-in environment variables, starts the server
 * and runs an optional setup callback before the title scene is built. It then steps frames until
 * the title screen is reached. Dispose stops that server and clears the variables, so nothing
 * carries into the next test.
 */
using System;
using System.Text.RegularExpressions;
using Example;
using GameServer;
using SollavoTitle;
using UnityEngine;
using Xunit;

namespace Sollavo.Tests
{
    /// <summary>The title and sign-in, and the tutorial, from Title2.Start in the title scene.</summary>
    public class TitleTests : IDisposable
    {
        /// <summary>
        /// Path prefix of the two-button dialog used by both the quit prompt and the sign-in retry
        /// prompt; tests append child paths such as "message" or "Button_Yes/Background".
        /// </summary>
        private const string Dialog2 = "Panel(Menu99Dialog2)/";
        /// <summary>
        /// Assigned by StartTitle or by the movie test; Dispose stops whichever server the test
        /// started.
        /// </summary>
        private Server server;
        private Title2 title;

        /// <summary>
        /// xUnit calls this after each test, because every test runs on a new instance of the
        /// class.
        /// </summary>
        public void Dispose()
        {
            server.Stop();
            Environment.SetEnvironmentVariable("SOLLAVO_SDK_FAIL", null);
            Environment.SetEnvironmentVariable("SOLLAVO_SDK_USER_ID", null);
        }

        /// <summary>A fresh engine and server (setup runs before the title starts), the title scene run up to the title.</summary>
        private void StartTitle(Action<Server> setup = null, bool sdkFail = false)
        {
            // The reset comes first, so the server and scene built below start from a fresh engine
            // state.
            EngineLoop.Reset();
            // With sdkFail the value "1" makes sign-in fail, as FailedSignInOffersRetry shows;
            // otherwise the variable is cleared.
            Environment.SetEnvironmentVariable("SOLLAVO_SDK_FAIL", sdkFail ? "1" : null);
            // "u1" is the same id that Known creates on the server, so the seeded user is the one
            // who signs in.
            Environment.SetEnvironmentVariable("SOLLAVO_SDK_USER_ID", "u1");
            server = MainScene.StartServer();
            // Registers the builder for "main" so the title can switch to the main scene once
            // login succeeds.
            Application.RegisterScene("main", delegate() { MainScene.Build(); });
            // Runs after the server is up but before the title scene is built, so seeded users and
            // PlayerPrefs are already in place when the title starts.
            if (setup != null) setup(server);
            title = Example.TitleScene.Build().transform.Find("MainObject").GetComponent<Title2>();
            // Steps frames until the title state is reached; Settle then lets the frames that
            // follow finish before the test taps anything.
            Host.RunUntil(() => title.CurrentTitleScene == SollavoTitle.TitleScene.Title);
            Host.Settle();
        }

        /// <summary>A user "u1" who has accepted the agreement and finished the tutorial.</summary>
        private static ServerUser Known(Server s)
        {
            // Storing this agreement version lets the test reach main without the agreement panel,
            // unlike the first-run test.
            PlayerPrefs.SetString("AgreementDispVersion", "1.0.0");
            ServerUser user = s.CreateUser("u1");
            // Level 1 is the unrestricted level: WarnedAccountIsLiftedAndLogsInAgain sets 2 to get
            // the Level1 panel, and lifting sets it back to 1.
            user.account_level = 1;
            user.tutorial_end = true;
            return user;
        }

        private static bool InMain()
        {
            // All three must hold, so a scene caught halfway through the switch from title to main
            // does not count as in main.
            return Host.Shown("MainRoot/UI Root (2D)/Panel(Top)") && !Host.Shown("TitleRoot") && main.mainObj != null;
        }

        [Fact]
        public void SecondRunLogsInAndLandsInMain()
        {
            StartTitle(delegate(Server s)
            {
                Known(s);
                // A pending maintenance command is sent once at login: the server records "p1" and
                // the stored URL is cleared afterwards.
                PlayerPrefs.SetString("maintenance_command_url", "maintenance/title_tap");
                PlayerPrefs.SetString("maintenance_command_param", "p1");
            });
            Assert.Contains("version:1.0.0", GUI.LabelsThisFrame);
            Host.Tap("ButtonUpdatesInfo");
            Assert.Contains("http://www.title-info.example/update.html", Application.OpenedUrls);
            Host.Tap("TouchScreen");
            Assert.True(InMain());
            Assert.Equal("p1", server.FindUser("u1").title_tap_param);
            Assert.Equal(string.Empty, PlayerPrefs.GetString("maintenance_command_url"));
        }

        [Fact]
        public void FirstRunCreatesTheUserAndPlaysTheTutorialIntoMain()
        {
            // No setup, so no user exists yet; the first tap shows the agreement pages, and
            // accepting them creates "u1".
            StartTitle();
            Host.Tap("TouchScreen");
            Assert.Equal("Terms of service, page 1: play fair.", Host.Label("UItable/obj01/text"));
            Host.Tap("Panel(Agreement)/Button_Yes");
            ServerUser user = server.FindUser("u1");
            // The name a newly created user gets by default.
            Assert.Equal("無名的挑戰者", user.user_name);
            // Step P00 is recorded as P01_00, and the tutorial starts there.
            Assert.Equal(1, user.tutorial_step);
            Assert.False(Host.Shown("TitleRoot/UI Root (2D)"));
            Assert.Equal("Welcome! Tap to go on.", Host.Label("TutorialMain(Clone)/Message"));
            Host.Tap("TutorialMain(Clone)");
            Assert.Equal(2, user.tutorial_step);
            Assert.Equal("Build your deck and battle. Tap to start.", Host.Label("TutorialMain(Clone)/Message"));
            Host.Tap("TutorialMain(Clone)");
            Assert.True(user.tutorial_end);
            Assert.True(InMain());
            Assert.False(Host.Shown("TutorialMain(Clone)"));
        }

        [Theory]
        [InlineData(2, "Build your deck and battle. Tap to start.")]
        [InlineData(99, null)]
        public void TutorialResumesAtTheServersStep(int step, string message)
        {
            StartTitle(delegate(Server s)
            {
                ServerUser user = Known(s);
                user.tutorial_end = false;
                user.tutorial_step = step;
                // Resets the local tutorial state, so where the tutorial resumes depends only on
                // the server's step.
                Sollavo.Lib.Etc.PlayerPrefsManager.TutorialInit();
            });
            Host.Tap("TouchScreen");
            if (message != null)
            {
                Assert.Equal(message, Host.Label("TutorialMain(Clone)/Message"));
                Host.Tap("TutorialMain(Clone)");
            }
            Assert.True(InMain());
            Assert.Equal(message != null, Sollavo.Lib.Etc.PlayerPrefsManager.IsTutorial());
        }

        [Theory]
        [InlineData(205, "Level2")]
        [InlineData(206, "BAN")]
        public void RefusedLoginShowsTheRestrictionPanel(int code, string level)
        {
            StartTitle(delegate(Server s) { Known(s).login_code = code; });
            Host.Tap("TouchScreen");
            Assert.True(Host.Shown("Panel(AccountRestrictions)/" + level));
            Assert.False(Host.Shown("Panel(AccountRestrictions)/Level1/Button_Lift"));
            Assert.Equal("ID: 1001", Host.Label("Panel(AccountRestrictions)/UserId"));
            Host.Tap("Panel(AccountRestrictions)/Button_Url");
            Assert.Contains("http://www.title-info.example/support.html", Application.OpenedUrls);
        }

        [Fact]
        public void OtherLoginCodeShowsTheErrorDialogThenTheTitle()
        {
            // Any other refusal code shows the generic error dialog, and the tap target stays
            // hidden until Back is tapped.
            StartTitle(delegate(Server s) { Known(s).login_code = 500; });
            Host.Tap("TouchScreen");
            Assert.Equal("The server refused the sign-in.", Host.Label("DialogPanel1(Clone)/message"));
            Assert.False(Host.Shown("TouchScreen"));
            Host.Tap("DialogPanel1(Clone)/Button_Back");
            Assert.False(Host.Shown("DialogPanel1(Clone)"));
            Assert.True(Host.Shown("TouchScreen"));
        }

        [Fact]
        public void WarnedAccountIsLiftedAndLogsInAgain()
        {
            StartTitle(delegate(Server s) { Known(s).account_level = 2; });
            Host.Tap("TouchScreen");
            Assert.True(Host.Shown("Panel(AccountRestrictions)/Level1"));
            Host.Tap("Panel(AccountRestrictions)/Level1/Button_Lift");
            Assert.Equal(1, server.FindUser("u1").account_level);
            Assert.True(InMain());
        }

        [Fact]
        public void RetiredServiceShowsTheServiceEndDialog()
        {
            StartTitle(delegate(Server s)
            {
                // A retired service hides the migration button and, on tap, shows the retire panel
                // with RetireUserId and the message; its more button opens the redirect URL.
                s.Retire = true;
                s.RetireUserId = 77;
                s.RetireMessage = "The service has ended.";
                s.RetireRedirectMessage = "Next game";
                s.RetireRedirectUrl = "http://next.example/";
            });
            Assert.False(Host.Shown("ButtonMigration"));
            Host.Tap("TouchScreen");
            Assert.Equal("77", Host.Label("offsetPanel_typeA/IDNum"));
            Assert.Equal("The service has ended.", Host.Label("offsetPanel_typeA/Window1textPanel/Label"));
            Host.Tap("offsetPanel_typeA/Button_more/Background");
            Assert.Contains("http://next.example/", Application.OpenedUrls);
            Host.Tap("offsetPanel_typeA/ButtonPanel/Button_Back/Background");
            Assert.Equal("Quit the game?", Host.Label(Dialog2 + "message"));
        }

        [Fact]
        public void FailedSignInOffersRetry()
        {
            // sdkFail makes the first sign-in fail during StartTitle, so the retry dialog is
            // already up.
            StartTitle(null, true);
            Assert.Equal("Could not sign in. Try again?", Host.Label(Dialog2 + "message"));
            Assert.Equal("Retry", Host.Label(Dialog2 + "Button_Yes/label"));
            Assert.False(Host.Shown("TouchScreen"));
            // Cleared before Retry is tapped, so the retry succeeds and stores "u1" as login_id.
            Environment.SetEnvironmentVariable("SOLLAVO_SDK_FAIL", null);
            Host.Tap(Dialog2 + "Button_Yes/Background");
            Assert.True(Host.Shown("TouchScreen"));
            Assert.Equal("u1", PlayerPrefs.GetString("login_id"));
        }

        [Fact]
        public void BackKeyOpensTheQuitDialog()
        {
            StartTitle();
            // Back toggles the quit dialog: the first press opens it, the second closes it, the
            // third opens it again for the Yes tap.
            Host.Back();
            Assert.Equal("Quit the game?", Host.Label(Dialog2 + "message"));
            Host.Back();
            Assert.False(Host.Shown("Panel(Menu99Dialog2)"));
            Host.Back();
            Host.Tap(Dialog2 + "Button_Yes/Background");
            Assert.True(Application.QuitRequested);
        }

        [Fact]
        public void LoginSendsTheSdkFieldsAndTheFirstRunsAppVersion()
        {
            StartTitle(delegate(Server s) { Known(s); });
            // Fed straight to the SDK login callback; the asserts show the second field is stored
            // as the token and the third as login_id.
            title.loginCallBack("1,tok9,u7,Seven");
            Host.Settle();
            Assert.Equal("u7", PlayerPrefs.GetString("login_id"));
            Host.Tap("TouchScreen");
            ServerUser user = server.FindUser("u7");
            Assert.Equal("tok9", user.token);
            // Ten digits, an underscore, then "1.0.0"; the same string is stored as appversion on
            // the first run and sent at login.
            Assert.Matches(new Regex(@"^\d{10}_1\.0\.0$"), user.client_version);
            Assert.Equal(PlayerPrefs.GetString("appversion"), user.client_version);
        }

        [Fact]
        public void TapSkipsTheMovieOnlyInItsSecondScene()
        {
            // Builds the scene without StartTitle, so no setup or "main" scene is registered and
            // the run can stop at the Movie state.
            EngineLoop.Reset();
            server = MainScene.StartServer();
            title = Example.TitleScene.Build().transform.Find("MainObject").GetComponent<Title2>();
            Host.RunUntil(() => title.CurrentTitleScene == SollavoTitle.TitleScene.Movie);
            // Held for five frames in movie scene 0, the press does not skip; held again once
            // scene 1 is reached, two frames take it to the title.
            Input.SetMouseButtonDown(true);
            Host.Frame(5);
            Assert.Equal(0, title.MovieScene.now_scene);
            Host.RunUntil(() => title.MovieScene.now_scene == 1);
            Host.Frame(2);
            Input.SetMouseButtonDown(false);
            Assert.Equal(SollavoTitle.TitleScene.Title, title.CurrentTitleScene);
        }
    }
}
