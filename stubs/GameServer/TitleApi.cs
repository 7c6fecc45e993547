// Stand-in for the game's server: the title's calls (game status, banners, login, user create, tutorial step, user
// step, warning check, the maintenance command). Not the real service.
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>Game status: the service has ended (set by whoever starts the server), and what the title shows.</summary>
        public bool Retire;
        public int RetireUserId;
        public string RetireMessage = string.Empty;
        public string RetireRedirectMessage = string.Empty;
        public string RetireRedirectUrl = string.Empty;
        public bool ShowUpdateScheduleButton = true;

        [Api("info/game_status")]
        private JsonObject GameStatus(JsonObject req)
        {
            JsonObject res = Ok();
            res["gameRetire"] = Retire;
            res["gameRetireUserId"] = RetireUserId;
            res["gameRetireMessage"] = RetireMessage;
            res["gameRetireRedirectMessage"] = RetireRedirectMessage;
            res["gameRetireRedirectUrl"] = RetireRedirectUrl;
            res["showTitleUpdateScheduleButton"] = ShowUpdateScheduleButton;
            return res;
        }

        [Api("info/banner")]
        private JsonObject Banner(JsonObject req)
        {
            JsonObject res = Ok();
            res["banner_list"] = new JsonArray
            {
                new JsonObject { ["image"] = "/Banner/title_banner1.png", ["url"] = "http://www.title-info.example/event1.html" },
            };
            return res;
        }

        /// <summary>302 for an unknown login id; else the user's login_code (0, or 205/206 for a restricted user).</summary>
        [Api("user/login")]
        private JsonObject Login(JsonObject req)
        {
            ServerUser user = Who(req);
            if (user == null) return Error(302);
            user.token = (string)req["token"];
            user.client_version = (string)req["client_version"];
            JsonObject res = Error(user.login_code);
            res["user_id"] = user.user_id;
            return res;
        }

        /// <summary>301 when the login id is empty or taken.</summary>
        [Api("user/create")]
        private JsonObject UserCreate(JsonObject req)
        {
            string loginId = (string)req["login_id"];
            if (string.IsNullOrEmpty(loginId) || FindUser(loginId) != null) return Error(301);
            ServerUser user = CreateUser(loginId);
            user.user_name = (string)req["user_name"];
            user.client_version = (string)req["client_version"];
            JsonObject res = Ok();
            res["login_id"] = loginId;
            return res;
        }

        [Api("user/tutorial_step")]
        private JsonObject TutorialStep(JsonObject req)
        {
            ServerUser user = Who(req);
            if (user == null) return Error(302);
            JsonObject res = Ok();
            res["gameStep"] = user.tutorial_step;
            return res;
        }

        /// <summary>Records the user's tutorial step; step 99 (the end) ends the tutorial.</summary>
        [Api("user/step")]
        private JsonObject UserStep(JsonObject req)
        {
            ServerUser user = Who(req);
            if (user == null) return Error(302);
            user.tutorial_step = (int)req["step"];
            user.tutorial_end = user.tutorial_step >= 99;
            return Ok();
        }

        /// <summary>The user has read the account warning: the account level goes back to 1.</summary>
        [Api("user/warning_check")]
        private JsonObject WarningCheck(JsonObject req)
        {
            ServerUser user = Who(req);
            if (user == null || user.user_id != (int)req["user_id"]) return Error(302);
            user.account_level = 1;
            return Ok();
        }

        /// <summary>A title tap command kept by the client through a maintenance, sent again.</summary>
        [Api("maintenance/title_tap")]
        private JsonObject MaintenanceTitleTap(JsonObject req)
        {
            ServerUser user = Who(req);
            if (user == null) return Error(302);
            user.title_tap_param = (string)req["param"];
            return Ok();
        }
    }

    public partial class ServerUser
    {
        /// <summary>The code login answers: 0, or 205 (restricted) / 206 (banned); any other refuses too.</summary>
        public int login_code;
        public string token;
        public string client_version;
        public int tutorial_step;
        public string title_tap_param;
    }
}
