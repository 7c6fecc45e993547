using LitJson;

namespace Sollavo.Lib.Web.Api.Info
{
    /// <summary>
    /// The service's status as the server last sent it: whether the service has ended (retired) and what the
    /// title shows then, and whether the title shows the update schedule button.
    /// </summary>
    public class GameStatus : JsonData
    {
        public static GameStatus gameStatus = new GameStatus();

        public int code;
        public bool gameRetire;
        public int gameRetireUserId;
        public string gameRetireMessage;
        public string gameRetireRedirectMessage;
        public string gameRetireRedirectUrl;
        public bool showTitleUpdateScheduleButton;

        public static void Request()
        {
            WebUtil.Request("info/game_status");
        }

        /// <summary>
        /// Stores the status from the answer; returns its code.
        /// </summary>
        public static int GetGameStatus(string json)
        {
            GameStatus res = JsonUtil.ToObject<GameStatus>(json);
            if (res.code == 0)
            {
                gameStatus = res;
            }
            return res.code;
        }

        public static bool IsRetire()
        {
            return gameStatus.gameRetire;
        }

        public static bool IsShowTitleUpdateScheduleButton()
        {
            return gameStatus.showTitleUpdateScheduleButton;
        }
    }
}
