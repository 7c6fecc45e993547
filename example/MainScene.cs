// The host's part: builds the main scene's objects by the names the scripts look them up with (the engine would load
// them from the scene file). Each screen's objects are built by its own part of this class.
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using GameServer;
using UnityEngine;

namespace Example
{
    public static partial class MainScene
    {
        static partial void BuildDaily(GameObject uiRoot2D, GameObject mainObject);
        static partial void BuildGacha(GameObject uiRoot2D, GameObject mainObject);
        static partial void BuildMarket(GameObject uiRoot2D, GameObject mainObject);

        public static readonly string[] ScreenPanels =
        {
            "Panel(Top)", "Panel(Quest)", "Panel(Taikai)", "Panel(BattleRoad)", "Panel(Gacha)", "Panel(Friend)",
            "Panel(Deck)", "Panel(Shop)", "Panel(Challenge)", "Panel(Marathon)", "Panel(DailyMission)",
        };

        /// <summary>Builds "MainRoot" and returns it.</summary>
        public static GameObject Build()
        {
            GameObject root = SceneBuilder.Node(null, "MainRoot");
            GameObject mainObject = SceneBuilder.Node(root, "MainObject");
            mainObject.AddComponent<main>();
            GameObject ui = SceneBuilder.Node(root, "UI Root (2D)");
            SceneBuilder.Node(ui, "LoadingCamera/Anchor_Nowloading");
            SceneBuilder.Node(ui, "LoadingCamera/Anchor_NowCommu").SetActive(false);
            foreach (string panel in ScreenPanels)
            {
                SceneBuilder.Node(ui, panel);
            }
            foreach (string button in new[] { "Button0_top", "Button1_street", "Button2_Fighter", "Button3_Team", "Button4_Shop", "Button5_other" })
            {
                SceneBuilder.Add<UIButtonMessage>(ui, "Panel(Menu00Menu)/" + button);
            }
            GameObject dialog = SceneBuilder.Node(ui, "DialogCamera/Panel(Menu99Dialog1)");
            SceneBuilder.Add<UILabel>(dialog, "atitle");
            SceneBuilder.Add<UILabel>(dialog, "message");
            SceneBuilder.Add<UILabel>(dialog, "Button_Back/label");
            dialog.SetActive(false);
            BuildDaily(ui, mainObject);
            BuildGacha(ui, mainObject);
            BuildMarket(ui, mainObject);
            return root;
        }

        /// <summary>A port that nothing on this machine listens on now.</summary>
        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Starts the stand-in server and points the game at it.</summary>
        public static Server StartServer()
        {
            Server server = Server.Start(FreePort());
            Environment.SetEnvironmentVariable("SOLLAVO_SERVER_URL", server.Url);
            return server;
        }

        /// <summary>
        /// For tests: a fresh engine and server, a signed-up user "tester", master and user data loaded through the
        /// game's own calls, and the main scene built and initialised.
        /// </summary>
        public static main Start(out Server server)
        {
            EngineLoop.Reset();
            server = StartServer();
            server.CreateUser("tester");
            PlayerPrefs.SetString("login_id", "tester");
            MasterDB.DeleteLoadData();
            MasterDB.Initialize();
            Run(MasterDB.coWaitLoadEnd());
            Run(WebUtil.UpdateUserDataWait(false));
            main script = Build().transform.Find("MainObject").GetComponent<main>();
            script.Init();
            Host.Settle();
            return script;
        }

        /// <summary>Runs a coroutine to its end through the frame loop.</summary>
        public static void Run(IEnumerator routine)
        {
            bool done = false;
            WebUtil.StartCorutine(Wrap(routine, delegate() { done = true; }));
            Host.RunUntil(delegate() { return done; });
        }

        private static IEnumerator Wrap(IEnumerator routine, Action end)
        {
            yield return WebUtil.StartCorutine(routine);
            end();
        }
    }
}
