/// <summary>
/// The game server's calls. Each starts a request; the caller waits with WebUtil.WaitCheck and reads the answer with
/// WebUtil.ResponseData.
/// </summary>
public static class WebFunc
{
    /// <summary>
    /// The error text of a code, from the master data.
    /// </summary>
    public static string GetError(int code)
    {
        // A code with no master row falls back to a plain text, so code 503 becomes "error 503".
        MasterDB.ErrorMessage error = MasterDB.GetErrorMessageById(code);
        return error != null ? error.dialog_message : "error " + code;
    }

    /// <summary>
    /// The address of an image on the server; path starts with "/".
    /// </summary>
    public static string GetImageUrl(string path)
    {
        // The address is plain concatenation: the path "/card/1.png" gives ServerUrl +
        // "image/card/1.png".
        return GameSetting.ServerUrl + "image" + path;
    }

    /// <summary>
    /// Each call passes its endpoint and then alternating parameter names and values.
    /// </summary>
    public static void DailyTaskList() { WebUtil.Request("daily/task_list"); }
    public static void DailyActivePoint(int user_daily_task_id, int task_id) { WebUtil.Request("daily/active_point", "user_daily_task_id", user_daily_task_id, "task_id", task_id); }
    public static void DailyTreasure(int treasure_id) { WebUtil.Request("daily/treasure", "treasure_id", treasure_id); }
    public static void MarketPersonList() { WebUtil.Request("market/person_list"); }
    public static void MarketPersionRefresh() { WebUtil.Request("market/person_refresh"); }
    public static void MarketWorldList() { WebUtil.Request("market/world_list"); }
    public static void LoginA(string login_id, string token, string os, string channel, string client_version) { WebUtil.Request("user/login", "login_id", login_id, "token", token, "os", os, "channel", channel, "client_version", client_version); }
    public static void UserCreateA(string login_id, string user_name, int zip_id, int platform, string os, string channel, string client_version) { WebUtil.Request("user/create", "login_id", login_id, "user_name", user_name, "zip_id", zip_id, "platform", platform, "os", os, "channel", channel, "client_version", client_version); }
    public static void UserWarningCheckA(int user_id) { WebUtil.Request("user/warning_check", "user_id", user_id); }
    /// <summary>
    /// Here the endpoint comes from the caller instead of being fixed.
    /// </summary>
    public static void MaintenanceAgainA(string url, string param) { WebUtil.Request(url, "param", param); }
    public static void UserStep(int step) { WebUtil.Request("user/step", "step", step); }
    public static void GachaList(bool tutorial) { WebUtil.Request("gacha/list", "tutorial", tutorial); }
    /// <summary>
    /// The values follow the order of their names, with paymentAmount sent before
    /// gachaChallengeStatus.
    /// </summary>
    public static void GachaDraw(int gacha_stand_id, int gacha_id, int gacha_round, int paymentType, long paymentValue, int paymentAmount, int gachaChallengeStatus) { WebUtil.Request("gacha/draw", "gacha_stand_id", gacha_stand_id, "gacha_id", gacha_id, "gacha_round", gacha_round, "paymentType", paymentType, "paymentValue", paymentValue, "paymentAmount", paymentAmount, "gachaChallengeStatus", gachaChallengeStatus); }
}
