/*
 * Links two WebSocketHandler components through a room relay on a local server, and through a
 * scripted WebSocket peer that sends fixed frames. Each test gets a fresh engine loop, a server on
 * a free port and two users. The room is always named by the owner's user id. The client's own id
 * comes from UserData, which Enter sets before each connect. Progress is checked by running the
 * loop until a handler reaches a ConnectionState or enough messages have been read.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using BradeVio;
using Example;
using GameServer;
using UnityEngine;
using Xunit;
using State = BradeVio.WebSocketHandler.ConnectionState;

namespace Sollavo.Tests
{
    /// <summary>Two players linked through the stand-in server's room relay.</summary>
    public class RivalLinkTests : IDisposable
    {
        private readonly Server server;
        private readonly string url;
        private readonly ServerUser owner;
        private readonly ServerUser rival;
        private HttpListener scripted;

        public RivalLinkTests()
        {
            // Clears the engine loop before any handler of this test is created.
            EngineLoop.Reset();
            int port = MainScene.FreePort();
            server = Server.Start(port);
            url = "ws://127.0.0.1:" + port + "/socket";
            owner = server.CreateUser("owner");
            rival = server.CreateUser("rival");
        }

        public void Dispose()
        {
            server.Stop();
            if (scripted != null) scripted.Close();
        }

        [Fact]
        public void OwnerAndRivalTalkInOrderUntilOneLeaves()
        {
            // The owner is alone in the room, waiting and already past connecting.
            WebSocketHandler ownerSide = Enter(owner);
            WaitFor(ownerSide, State.JoinedRoom);
            Assert.False(ownerSide.Connecting);

            // When the rival enters, both sides reach ConnectedPartner and the owner learns the
            // rival's user id.
            WebSocketHandler rivalSide = Enter(rival);
            WaitFor(rivalSide, State.ConnectedPartner);
            WaitFor(ownerSide, State.ConnectedPartner);
            Assert.Equal(rival.user_id, ownerSide.ConnectedUserId);

            IConnectionHandler a = ownerSide, b = rivalSide;
            // Writes from both sides are interleaved; each side receives the other's messages in
            // the order they were written.
            a.Write("a1"); b.Write("b1"); a.Write("a2"); b.Write("b2"); a.Write("a3");
            Assert.Equal(new[] { "a1", "a2", "a3" }, ReadAll(b, 3));
            Assert.Equal(new[] { "b1", "b2" }, ReadAll(a, 2));

            b.Destroy();                                    // the rival leaves: the owner waits again
            // Read gives null once the link is destroyed.
            Assert.Null(b.Read());
            WaitFor(ownerSide, State.JoinedRoom);

            Enter(rival, rivalSide);                        // and comes back
            WaitFor(ownerSide, State.ConnectedPartner);
            ownerSide.gameObject.SendMessage("OnApplicationPause", true);
            Assert.False(a.Useable());
            WaitFor(rivalSide, State.Disconnected);         // the owner's pause drops the rival
            a.Destroy();
        }

        [Fact]
        public void RefusedEntryDisconnects()
        {
            UserData.userData.info.user_id = rival.user_id;
            WebSocketHandler nowhere = new GameObject("nowhere").AddComponent<WebSocketHandler>();
            // Connect returns false when nothing listens on the port, and the handler stays
            // unusable.
            Assert.False(nowhere.Connect("ws://127.0.0.1:" + MainScene.FreePort() + "/socket", owner.user_id, "rival", "key"));
            Assert.False(nowhere.Useable());

            WaitFor(Enter(rival), State.Disconnected);      // NotFoundRoom: no room yet
        }

        [Fact]
        public void BadMessagesAreSkippedAndErrorStatusesFollowTheirApi()
        {
            // The peer sends a raw non-JSON frame, then a frame mixing a bad body, an unknown api
            // and a good ResEntry, then a ResSend error, a Send error and a good Send. Only "kept"
            // arrives and the partner link holds, so bad or failed messages are skipped without
            // dropping it.
            string peer = ScriptedRelay(
                "not json",
                Frame("not json", Body("Unknown", 200, "unknown"), Body("ResEntry", 200)),
                Frame(Body("ResSend", 503), Body("Send", 502, "refused"), Body("Send", 200, "kept")));
            UserData.userData.info.user_id = rival.user_id;
            WebSocketHandler handler = new GameObject("rival").AddComponent<WebSocketHandler>();
            Assert.True(handler.Connect(peer, owner.user_id, "rival", "key"));

            Assert.Equal(new[] { "kept" }, ReadAll(handler, 1));
            // One more frame lets the handler process anything still pending before its state is
            // checked.
            Host.Frame();
            Assert.Equal(State.ConnectedPartner, handler.ConnectionStateForEditor);
            Assert.False(handler.IsReadExist());
            handler.Destroy();

            scripted.Close();                               // an error status on ResReady drops the link
            handler = new GameObject("ready").AddComponent<WebSocketHandler>();
            Assert.True(handler.Connect(ScriptedRelay(Frame(Body("ResEntry", 200)), Frame(Body("ResReady", 505))), owner.user_id, "rival", "key"));
            WaitFor(handler, State.Disconnected);
        }

        /// <summary>Connects as the given player (the game's user id is the player's on this side).</summary>
        private WebSocketHandler Enter(ServerUser user, WebSocketHandler handler = null)
        {
            // The handler takes its player's id from UserData, so that id is set first;
            // owner.user_id names the room for both players.
            UserData.userData.info.user_id = user.user_id;
            // Passing an existing handler reconnects that same component.
            if (handler == null) handler = new GameObject(user.login_id).AddComponent<WebSocketHandler>();
            Assert.True(handler.Connect(url, owner.user_id, user.login_id, "key"));
            return handler;
        }

        private static void WaitFor(WebSocketHandler handler, State state)
        {
            // Runs the engine loop until the state matches, with 1000 as the limit given to
            // RunUntil.
            Host.RunUntil(() => handler.ConnectionStateForEditor == state, 1000);
        }

        private static List<string> ReadAll(IConnectionHandler link, int count)
        {
            List<string> read = new List<string>();
            // Drains everything readable on each pass, so the list can end up longer than count.
            Host.RunUntil(() =>
            {
                while (link.IsReadExist()) read.Add(link.Read());
                return read.Count >= count;
            }, 1000);
            return read;
        }

        private static string Body(string api, int status, string msg = null)
        {
            // Gives {"api":…,"status":…,"msg":…}; an omitted msg is written as null.
            return JsonSerializer.Serialize(new { api, status, msg });
        }

        private static string Frame(params string[] args)
        {
            // The bodies go in as strings in args, so each body is JSON text nested inside the
            // frame's JSON.
            return JsonSerializer.Serialize(new { name = "message", args });
        }

        /// <summary>A peer in the relay's place that answers the entry with the given frames.</summary>
        private string ScriptedRelay(params string[] frames)
        {
            int port = MainScene.FreePort();
            // Stored in scripted so Dispose, or the test itself, can close it; a second call
            // replaces the field.
            scripted = new HttpListener();
            scripted.Prefixes.Add("http://127.0.0.1:" + port + "/");
            scripted.Start();
            Task.Run(async () =>
            {
                // Accepts one WebSocket client and waits for its first message before sending
                // anything.
                WebSocket socket = (await (await scripted.GetContextAsync()).AcceptWebSocketAsync(null)).WebSocket;
                await socket.ReceiveAsync(new byte[4096], CancellationToken.None);
                // Frames go out in order as whole text messages; the task then ends and leaves the
                // socket open.
                foreach (string frame in frames)
                {
                    await socket.SendAsync(Encoding.UTF8.GetBytes(frame), WebSocketMessageType.Text, true, CancellationToken.None);
                }
            });
            return "ws://127.0.0.1:" + port + "/";
        }
    }
}
