using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// The web client: one request at a time goes through Request, WaitCheck and ResponseData; Send makes a request of
/// its own for callers that must not take that place.
/// </summary>
public class WebUtil : MonoBehaviour
{
    /// <summary>
    /// Code handed to the parsers' callers when the server could not be reached.
    /// </summary>
    public const int ERROR_COMMUNICATION = 999;

    public class ComResult : JsonData
    {
        public int code;
    }

    private static WWW _Request;
    private static WebUtil _Instance;

    /// <summary>
    /// Posts the login id and the given key/value pairs as JSON to the server's api and returns the WWW that
    /// carries the answer.
    /// </summary>
    public static WWW Send(string api, params object[] keyValues)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        body["login_id"] = getLoginId();
        for (int i = 0; i + 1 < keyValues.Length; i += 2)
        {
            body[(string)keyValues[i]] = keyValues[i + 1];
        }
        return new WWW(GameSetting.ServerUrl + api, Encoding.UTF8.GetBytes(JsonMapper.ToJson(body)));
    }

    /// <summary>
    /// Starts the request that WaitCheck and ResponseData follow.
    /// </summary>
    public static void Request(string api, params object[] keyValues)
    {
        _Request = Send(api, keyValues);
    }

    /// <summary>
    /// True while the request is on its way, with the wait panel shown when asked.
    /// </summary>
    public static bool WaitCheck(bool showWaitPanel)
    {
        if (_Request != null && !_Request.isDone)
        {
            if (showWaitPanel)
            {
                SetWaitPanel(true);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Hands the answer to the parser and returns the code it gives.
    /// </summary>
    public static int ResponseData(Func<string, int> parser)
    {
        WWW www = _Request;
        _Request = null;
        if (www.error != null)
        {
            DebugTool.LogError(www.error);
            return ERROR_COMMUNICATION;
        }
        return parser(www.text);
    }

    /// <summary>
    /// Shows or hides the communication panel of the scene in front: main once it is loaded, else the title.
    /// </summary>
    public static void SetWaitPanel(bool value)
    {
        GameObject root = GameObject.Find("MainRoot");
        if (root == null)
        {
            root = GameObject.Find("TitleRoot");
        }
        if (root == null)
        {
            return;
        }
        GameObject panel = Util.Find(root, "Anchor_NowCommu", false);
        if (panel != null)
        {
            panel.SetActive(value);
        }
    }

    /// <summary>
    /// Runs the coroutine on an object of its own, which no screen deactivates.
    /// </summary>
    public static Coroutine StartCorutine(IEnumerator routine)
    {
        if (_Instance == null)
        {
            _Instance = new GameObject("WebUtil").AddComponent<WebUtil>();
        }
        return _Instance.StartCoroutine(routine);
    }

    public static string getLoginId()
    {
        return PlayerPrefs.GetString("login_id", string.Empty);
    }

    public static int GetComData(string json)
    {
        return JsonUtil.ToObject<ComResult>(json).code;
    }

    public class LoginResult : JsonData
    {
        public int code;
        public int user_id;
    }

    /// <summary>
    /// Stores the user id that the login answers (the account restriction panel shows it); returns the code.
    /// </summary>
    public static int GetLoginData(string json)
    {
        LoginResult res = JsonUtil.ToObject<LoginResult>(json);
        UserData.userData.info.user_id = res.user_id;
        return res.code;
    }

    public class UserCreateResult : JsonData
    {
        public int code;
        public string login_id;
    }

    /// <summary>
    /// Stores the login id of the created user, which the login that follows sends; returns the code.
    /// </summary>
    public static int GetUserCreateData(string json)
    {
        UserCreateResult res = JsonUtil.ToObject<UserCreateResult>(json);
        if (res.code == 0)
        {
            PlayerPrefs.SetString("login_id", res.login_id);
        }
        return res.code;
    }

    /// <summary>
    /// Loads the user's data again.
    /// </summary>
    public static IEnumerator UpdateUserDataWait(bool showWaitPanel)
    {
        Sollavo.Lib.Web.Api.User.Request.GetUserData(new Sollavo.Lib.Web.Api.User.Data.Type[0]);
        while (WaitCheck(showWaitPanel))
        {
            yield return 0;
        }
        ResponseData(Sollavo.Lib.Web.Api.User.Response.GetUserData);
        if (showWaitPanel)
        {
            SetWaitPanel(false);
        }
    }
}
