// Stand-in for the game's rival-room relay (the socket server that BradeVio.WebSocketHandler talks to): not the real
// service. WebSocket at /socket. Requests: {"api": ClientApi code, "login_id", "owner_user_id", "room_key" | "msg"}.
// Answers and pushes: {"api": ServerApi name, "status": ApiStatus code, ...}, each wrapped as
// {"name":"message","args":["<json>"]}. A room belongs to its owner (owner_user_id) and seats one rival.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>The ApiStatus codes the relay answers with.</summary>
        private enum RoomStatus
        {
            Ok = 200,
            RoomMemberJoin = 201,
            RoomMemberExit = 202,
            FailedLogin = 501,
            NotFoundRoom = 502,
            OverLimitedSeat = 503,
            RoomOwnerExit = 504,
            RoomNotReady = 505,
        }

        private class RoomMember
        {
            public WebSocket Socket;
            public int UserId;
            public Room Room;
        }

        private class Room
        {
            public RoomMember Owner;
            public RoomMember Rival;
        }

        private readonly Dictionary<int, Room> rooms = new Dictionary<int, Room>();

        partial void AcceptSocket(HttpListenerContext ctx)
        {
            RoomMember member = new RoomMember { Socket = ctx.AcceptWebSocketAsync(null).GetAwaiter().GetResult().WebSocket };
            try
            {
                string text;
                while ((text = ReceiveText(member.Socket)) != null)
                {
                    JsonObject req = JsonNode.Parse(text).AsObject();
                    lock (Lock) OnRoomRequest(member, req);
                }
            }
            catch (Exception)
            {
                // the member dropped the link or sent what is not a request: it leaves
            }
            lock (Lock) LeaveRoom(member);
            try
            {
                member.Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None).GetAwaiter().GetResult();
            }
            catch (Exception)
            {
            }
        }

        private void OnRoomRequest(RoomMember member, JsonObject req)
        {
            switch ((int)req["api"])
            {
                case 1: // ClientApi.Entry
                    EnterRoom(member, req);
                    break;
                case 2: // ClientApi.Send
                    RelayMessage(member, (string)req["msg"]);
                    break;
            }
        }

        private void EnterRoom(RoomMember member, JsonObject req)
        {
            ServerUser user = FindUser((string)req["login_id"]);
            if (user == null)
            {
                Push(member, "ResEntry", RoomStatus.FailedLogin, new JsonObject());
                return;
            }
            int ownerUserId = (int)req["owner_user_id"];
            Room room;
            rooms.TryGetValue(ownerUserId, out room);
            if (user.user_id == ownerUserId)
            {
                room = new Room { Owner = member };
                rooms[ownerUserId] = room;
            }
            else if (room == null || room.Rival != null)
            {
                Push(member, "ResEntry", room == null ? RoomStatus.NotFoundRoom : RoomStatus.OverLimitedSeat, new JsonObject());
                return;
            }
            else
            {
                room.Rival = member;
            }
            member.UserId = user.user_id;
            member.Room = room;
            Push(member, "ResEntry", RoomStatus.Ok, new JsonObject());
            if (room.Rival == member)
            {
                Push(room.Owner, "Entry", RoomStatus.RoomMemberJoin, new JsonObject { ["user_id"] = member.UserId });
            }
        }

        private void RelayMessage(RoomMember member, string msg)
        {
            Room room = member.Room;
            RoomMember other = room == null ? null : room.Owner == member ? room.Rival : room.Owner;
            if (other == null)
            {
                Push(member, "ResSend", room == null ? RoomStatus.NotFoundRoom : RoomStatus.RoomNotReady, new JsonObject());
                return;
            }
            Push(other, "Send", RoomStatus.Ok, new JsonObject { ["msg"] = msg, ["send_user_id"] = member.UserId });
            Push(member, "ResSend", RoomStatus.Ok, new JsonObject());
        }

        private void LeaveRoom(RoomMember member)
        {
            Room room = member.Room;
            if (room == null) return;
            member.Room = null;
            if (room.Owner == member)
            {
                Room current;
                if (rooms.TryGetValue(member.UserId, out current) && current == room) rooms.Remove(member.UserId);
                if (room.Rival == null) return;
                room.Rival.Room = null;
                Push(room.Rival, "Exit", RoomStatus.RoomOwnerExit, new JsonObject { ["user_id"] = member.UserId });
            }
            else
            {
                room.Rival = null;
                Push(room.Owner, "Exit", RoomStatus.RoomMemberExit, new JsonObject { ["user_id"] = member.UserId });
            }
        }

        /// <summary>Sends one answer or push; a member whose link is gone is left to its own receive loop.</summary>
        private static void Push(RoomMember to, string api, RoomStatus status, JsonObject body)
        {
            body["api"] = api;
            body["status"] = (int)status;
            JsonObject frame = new JsonObject { ["name"] = "message", ["args"] = new JsonArray(body.ToJsonString()) };
            byte[] bytes = Encoding.UTF8.GetBytes(frame.ToJsonString());
            try
            {
                to.Socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>One whole text frame, or null when the member closes.</summary>
        private static string ReceiveText(WebSocket socket)
        {
            byte[] buffer = new byte[4096];
            using (MemoryStream stream = new MemoryStream())
            {
                WebSocketReceiveResult result;
                do
                {
                    result = socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).GetAwaiter().GetResult();
                    if (result.MessageType == WebSocketMessageType.Close) return null;
                    stream.Write(buffer, 0, result.Count);
                }
                while (!result.EndOfMessage);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }
}
