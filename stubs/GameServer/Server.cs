// Stand-in for the game's server: not the real service. One HttpListener on 127.0.0.1 at a port chosen by whoever
// starts it; state kept in memory; master data from master.json beside it; every answer is JSON with "code"
// (0 = success). Each area's calls live in their own file as [Api("path")] methods of this partial class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ApiAttribute : Attribute
    {
        public string Path;
        public ApiAttribute(string path) { Path = path; }
    }

    public partial class Server
    {
        public string Url;
        public JsonObject Master;
        public readonly object Lock = new object();

        private HttpListener listener;
        private readonly Dictionary<string, MethodInfo> apis = new Dictionary<string, MethodInfo>();
        private readonly Dictionary<string, ServerUser> users = new Dictionary<string, ServerUser>();
        private int nextUserId = 1001;

        public static Server Start(int port)
        {
            Server server = new Server();
            server.Master = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "master.json"))).AsObject();
            foreach (MethodInfo m in typeof(Server).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ApiAttribute api = m.GetCustomAttribute<ApiAttribute>();
                if (api != null) server.apis.Add(api.Path, m);
            }
            server.Url = "http://127.0.0.1:" + port + "/";
            server.listener = new HttpListener();
            server.listener.Prefixes.Add(server.Url);
            server.listener.Start();
            Task.Run(server.Loop);
            return server;
        }

        public void Stop()
        {
            listener.Close();
        }

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Handle(ctx));
            }
        }

        partial void AcceptSocket(HttpListenerContext ctx);

        private void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath.Trim('/');
            if (path == "socket" && ctx.Request.IsWebSocketRequest)
            {
                AcceptSocket(ctx);
                return;
            }
            byte[] bytes;
            if (path.StartsWith("image/"))
            {
                ctx.Response.ContentType = "image/png";
                bytes = BlankPng;
            }
            else
            {
                JsonObject req = new JsonObject();
                string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                if (body.Length > 0) req = JsonNode.Parse(body).AsObject();
                JsonObject res;
                MethodInfo api;
                if (!apis.TryGetValue(path, out api))
                {
                    res = Error(404);
                }
                else
                {
                    lock (Lock) res = (JsonObject)api.Invoke(this, new object[] { req });
                }
                ctx.Response.ContentType = "application/json";
                bytes = Encoding.UTF8.GetBytes(res.ToJsonString());
            }
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>A 1x1 blank PNG: the placeholder for every image the game asks for.</summary>
        private static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/x8AAwMCAO+ip1sAAAAASUVORK5CYII=");

        public ServerUser FindUser(string loginId)
        {
            ServerUser user;
            users.TryGetValue(loginId ?? string.Empty, out user);
            return user;
        }

        public ServerUser CreateUser(string loginId)
        {
            ServerUser user = new ServerUser { login_id = loginId, user_id = nextUserId++ };
            users[loginId] = user;
            return user;
        }

        /// <summary>The user that sent the request, by its login_id.</summary>
        protected ServerUser Who(JsonObject req)
        {
            return FindUser((string)req["login_id"]);
        }

        public static JsonObject Ok()
        {
            return new JsonObject { ["code"] = 0 };
        }

        public static JsonObject Error(int code)
        {
            return new JsonObject { ["code"] = code };
        }

        [Api("master")]
        private JsonObject GetMaster(JsonObject req)
        {
            JsonObject res = Master.DeepClone().AsObject();
            res["code"] = 0;
            return res;
        }

        [Api("user/data")]
        private JsonObject GetUserData(JsonObject req)
        {
            ServerUser user = Who(req);
            if (user == null) return Error(302);
            JsonObject res = Ok();
            res["info"] = new JsonObject
            {
                ["user_id"] = user.user_id,
                ["user_name"] = user.user_name,
                ["user_vip"] = user.user_vip,
                ["gem"] = user.gem,
                ["friend_point"] = user.friend_point,
                ["card_max_limit"] = user.card_max_limit,
                ["account_level"] = user.account_level,
                ["tutorial_end"] = user.tutorial_end,
            };
            res["battle_coin_list"] = Amounts(user.battleCoin);
            res["marathon_coin_list"] = Amounts(user.marathonCoin);
            JsonArray cards = new JsonArray();
            foreach (ServerCard card in user.cards)
            {
                cards.Add(new JsonObject { ["user_card_id"] = card.user_card_id, ["card_id"] = card.card_id, ["level"] = card.level, ["rank"] = card.rank });
            }
            res["card_list"] = cards;
            res["card_box_free_num"] = user.card_max_limit - user.cards.Count;
            return res;
        }

        private static JsonArray Amounts(Dictionary<int, int> amounts)
        {
            JsonArray list = new JsonArray();
            foreach (KeyValuePair<int, int> pair in amounts) list.Add(new JsonObject { ["currency_id"] = pair.Key, ["amount"] = pair.Value });
            return list;
        }
    }
}
