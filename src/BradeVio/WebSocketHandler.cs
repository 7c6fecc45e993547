/*
 * Wraps a Socket.IO client to join a two-player room and pass text messages between the players.
 * Connect stores the room identity and works out whether the current user owns the room, then
 * _Connect builds a new client and connects. OnOpen sends an Entry request, and OnMessage unpacks
 * each server event and dispatches it by its "api" name to a Proc handler. Those handlers move
 * _ConnectionState from None to JoinedRoom and ConnectedPartner, or back again. Partner payloads
 * are queued in _Messages for callers to drain with Read, and Write wraps outgoing text in a Send
 * envelope.
 */
using UnityEngine;
using Sollavo.Lib.WebSocket.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace BradeVio
{
    /// <summary>
    /// Callers poll this component through IConnectionHandler: IsConnected to know when both
    /// players are present, IsReadExist and Read to drain incoming text, and Write to send.
    /// </summary>
    public class WebSocketHandler : MonoBehaviour, IConnectionHandler
    {
        public enum ConnectionState
        {
            None,               // 未接続
            ConnectedServer,    // サーバへの接続実施中
            JoinedRoom,         // ルームに入室済み
            ConnectedPartner,   // 対戦相手との接続済み
            Disconnected,       // 切断済み
            NoneMax,
        }

        /// <summary>
        /// Set by Connect; the fields below are public so they show in the inspector.
        /// </summary>
        public string Url;
        /// <summary>
        /// Rewritten every frame in Update from IsConnected, so assigning it from outside has no
        /// lasting effect.
        /// </summary>
        public bool Connecting;
        /// <summary>
        /// The room owner's id as passed to Connect, compared with the current user's id to decide
        /// _IsOwner, and sent in every Entry and Send payload.
        /// </summary>
        public int OwnerUserId;
        /// <summary>
        /// Filled from the "user_id" of an Entry notification and reset to 0 on each _Connect.
        /// </summary>
        public int ConnectedUserId;
        public string LoginId;

        public ConnectionState ConnectionStateForEditor;

        /// <summary>
        /// Gates Log, LogWarning and LogError alike, so with it false even connection errors and
        /// bad server messages produce no output.
        /// </summary>
        public bool IsLog = false;

        /// <summary>
        /// 再接続用
        /// </summary>
        public string RoomKey;

        /// <summary>
        /// Holds the "msg" strings of Send events in arrival order; null before the first connect
        /// and after Destroy, in which case Read returns null and IsReadExist false.
        /// </summary>
        private Queue<string> _Messages;
        private SocketIOClient.Client _SocketIOClient;
        /// <summary>
        /// Moves forward only through the Proc handlers and Disconnect; _Connect resets it to None.
        /// </summary>
        private ConnectionState _ConnectionState;

        /// <summary>
        /// Chooses between the owner path (JoinedRoom, then ConnectedPartner on the partner's
        /// Entry) and the participant path (ConnectedPartner right after ResEntry).
        /// </summary>
        private bool _IsOwner;

        /// <summary>
        /// True once room entry has succeeded, even while the owner still waits for a partner, and
        /// false again after Disconnect.
        /// </summary>
        public bool IsWaitState
        {
            get
            {
                switch (this._ConnectionState)
                {
                    case ConnectionState.JoinedRoom:
                    case ConnectionState.ConnectedPartner:
                        return true;
                    default:
                        return false;
                }
            }
        }


        //--------------------------------------------------
        // unity function
        //--------------------------------------------------
        void Start()
        {

        }

        void Update()
        {
            // True only while the socket is open and the state is ConnectedPartner.
            Connecting = this.IsConnected();

            // Editorで扱いやすいように変数に格納
            this.ConnectionStateForEditor = this._ConnectionState;
        }

        void OnApplicationPause( bool pauseStatus)
        {
            // Acts only when the app is being paused with an open socket; resuming passes false
            // and does nothing.
            if ( this.Useable() &&
                 pauseStatus )
            {
                // WebSocket接続中に一時停止された場合は切断する
                this.Disconnect();
                this.LogError("WS接続中にポーズされたので、通信を切断します。");
            }
        }

        void OnApplicationQuit()
        {
            this.Disconnect();
        }

        //----------------------------------------------------------------
        // IConnectionHandler interface
        //----------------------------------------------------------------
        /// <summary>
        /// 使用可能か(初期化直後状態)
        /// </summary>
        public bool Useable()
        {
            // A client exists only between _Connect and Destroy.
            if (this._SocketIOClient == null)
            {
                // 未接続
                return false;
            }

            // Reflects the socket alone, not the room state, so this can be true while still in
            // None or JoinedRoom.
            return this._SocketIOClient.IsConnected;
        }

        public bool IsConnected()
        {
            if ( this.Useable() )
            {
                // 使用可能なら
                return (this._ConnectionState == ConnectionState.ConnectedPartner);
            }

            return false;
        }

        public void Write( string message )
        {
            // The text is wrapped with LoginId and OwnerUserId; when the socket is not open _Write
            // drops it without any error.
            var obj = new Sollavo.Lib.WebSocket.Api.Json.Client.Send(
                                this.LoginId, this.OwnerUserId, message );

            string json = JsonMapper.ToJson( obj );

            this._Write(json);
        }

        private void _Write(string json)
        {
            if ( this.Useable() )
            {
                this._SocketIOClient.Send(json);
            }
        }

        /// <summary>
        /// Each queued message is returned once, oldest first; null means nothing is waiting.
        /// </summary>
        public string Read()
        {
            if (this._Messages != null &&
                this._Messages.Count > 0 )
            {
                return this._Messages.Dequeue();
            }

            return null;
        }

        public bool IsReadExist()
        {
            return (this._Messages != null &&
                    this._Messages.Count > 0);
        }

        public void Destroy()
        {
            // Disconnect runs first so the socket is closed before it is disposed; afterwards
            // Useable is false and Read returns null until the next Connect.
            this.Disconnect();

            if ( this._SocketIOClient != null )
            {
                this._SocketIOClient.Dispose();
                this._SocketIOClient = null;
            }

            if ( this._Messages != null )
            {
                this._Messages = null;
            }
        }

        //----------------------------------------------------------------
        // WebSocketHandler method
        //----------------------------------------------------------------

        /// <summary>
        /// 切断
        /// </summary>
        public void Disconnect()
        {
            // State becomes Disconnected even when no client exists, and unread messages are
            // discarded.
            if ( this._SocketIOClient != null )
            {
                this._SocketIOClient.Close();
            }

            if ( this._Messages != null )
            {
                this._Messages.Clear();
            }

            this._ConnectionState = ConnectionState.Disconnected;
        }

        /// <summary>
        /// 同期処理で接続を行う
        /// </summary>
        /// <param name="url">ws:からはじまるURL</param>
        /// <param name="ownerUserId">接続要求を出しているユーザID</param>
        /// <param name="loginId">ログインID</param>
        /// <param name="roomKey">ルームの構築をしたユーザであること証明するエントリーキー(再接続に使う)</param>
        /// <returns></returns>
        public bool Connect(string url, int ownerUserId, string loginId, string roomKey)
        {
            this.Url = url;
            this.OwnerUserId = ownerUserId;
            this.LoginId = loginId;
            this.RoomKey = roomKey;

            // Needs the user data to be loaded before Connect; for example, owner id 42 with a
            // current user id of 42 takes the owner path.
            this._IsOwner = (this.OwnerUserId == UserData.userData.info.user_id);

           return this._Connect();
        }

        /// <summary>
        /// Each call builds a fresh client and queue and resets state to None and ConnectedUserId
        /// to 0; a client from an earlier call is disposed first.
        /// </summary>
        private bool _Connect()
        {

            this.Log(string.Format("WS接続を開始します < {0} >", this.Url));

            try
            {
                if (this._SocketIOClient != null)
                {
                    this._SocketIOClient.Dispose();
                }
                this._SocketIOClient = new SocketIOClient.Client(this.Url);
                this._Messages = new Queue<string>();

                this._ConnectionState = ConnectionState.None;
                this.ConnectedUserId = 0;

                // Handlers are attached before Connect is called, so the Opened event raised while
                // connecting reaches OnOpen.
                this._SocketIOClient.Opened += OnOpen;
                this._SocketIOClient.Message += OnMessage;
                this._SocketIOClient.SocketConnectionClosed += OnClose;
                this._SocketIOClient.Error += OnError;
                DebugTool.Log("ここまできてる？");

                // 受信待ちなのでスレッドは止まる
                this._SocketIOClient.Connect();
            }
            catch (Exception e)
            {
                // Destroy leaves the client and queue null; a true return only means Connect did
                // not throw, and the state stays None until ResEntry arrives.
                LogError(string.Format("WS接続時に例外が発生しました: {0}" , e.Message));
                this.Destroy();
                return false;
            }

            return true;
        }

        /// <summary>
        /// The room key goes with the Entry request; the server's ResEntry reply is what moves the
        /// state forward.
        /// </summary>
        private void OnOpen(object sender, EventArgs e)
        {
            this.Log(string.Format("接続できました < {0} >", this.Url));

            // 入室要求をする
            var obj = new Sollavo.Lib.WebSocket.Api.Json.Client.Entry( 
                            this.LoginId, this.OwnerUserId, this.RoomKey);

            string json = JsonMapper.ToJson(obj);

            this._Write(json);
        }

        /// <summary>
        /// Only events named "message" are decoded; any other event is just logged by name.
        /// </summary>
        private void OnMessage(object sender, SocketIOClient.MessageEventArgs e)
        {
            this.Log(string.Format("{0}", e.Message.Event));

            // 応答のメッセージング受け取った
            if (e != null && e.Message.Event == "message")
            {
                string receiveMessage = e.Message.MessageText;
                this.Log(string.Format("テキストメッセージを受信しました: {0}", receiveMessage));

                //----------
                // 受信したメッセージをJSONのデータに変換
                //----------
                JsonData messageData = this.GetJsonData(receiveMessage);

                if ( messageData == null )
                {
                    this.LogError("JSONに変換できないメッセージを受信しました。");
                    return;
                }

                // 全てのメッセージは"args"の中に格納されているので取得し、回す
                JsonData jsonDataList = messageData["args"];

                // Each element of "args" is itself a JSON string and is decoded on its own; one
                // bad element is skipped and the rest are still handled.
                for (int i = 0; i < jsonDataList.Count; i++)
                {
                    // 文字列で格納されているので、いま一度JSONに変換する
                    string argString = (string)jsonDataList[i];

                    JsonData argData = this.GetJsonData(argString);

                    if (argData == null)
                    {
                        this.LogError("JSONに変換できないメッセージを受信しました。");
                        continue;
                    }

                    // Both helpers return None when parsing fails, and a None API falls to the
                    // default case and is ignored.
                    var apiStatus = this.GetStatus( argData );
                    var serverApi = this.GetServerApi( argData );

                    this.Log(serverApi.ToString());

                    //----------
                    // APIに応じて処理を変更する
                    //----------
                    switch (serverApi)
                    {
                        case ServerApi.ResEntry:            // ルーム入室
                            this.ProcResEntry(argData, apiStatus);
                            break;

                        case ServerApi.ResSend:             // メッセージの送信応答
                            this.ProcResSend(argData, apiStatus );
                            break;

                        case ServerApi.ResReady:            // 準備完了応答
                            this.ProcResReady(argData, apiStatus);
                            break;

                        case ServerApi.Send:                // 情報取得
                            this.ProcSend(argData, apiStatus);
                            break;

                        case ServerApi.Entry:               // 入室通知
                            this.ProcEntry(argData, apiStatus );
                            break;

                        case ServerApi.Exit:                // 退室通知
                            this.ProcExit(argData, apiStatus);
                            break;

                        default:
                            break;
                    }                    
                }
            }
        }

        private void OnError(object sender, SocketIOClient.ErrorEventArgs e)
        {
            LogError(string.Format("エラーが発生しました: {0}", e.Message));
            LogError(string.Format("{0}", e.Exception.StackTrace));
        }

        private void OnClose(object sender, EventArgs e)
        {
            this.Log("接続が解除されました");
        }

        private void ProcResEntry( JsonData jsonData, ApiStatus apiStatus )
        {
            // A rejected entry ends the session, since without a room neither player can proceed.
            if (!this.CheckApiStatusOk(apiStatus))
            {
                this.LogError(string.Format("ResEntry ステータスコードがエラーでした。[{0}]", apiStatus.ToString()));
                this.Disconnect();
                return;
            }

            if (this._IsOwner)
            {
                this._ConnectionState = ConnectionState.JoinedRoom;
            }
            else
            {
                // 参加者は完了
                this._ConnectionState = ConnectionState.ConnectedPartner;
            }
        }

        /// <summary>
        /// Failures are only logged; the state does not change.
        /// </summary>
        private void ProcResSend( JsonData jsonData, ApiStatus apiStatus )
        {
            if (!this.CheckApiStatusOk(apiStatus))
            {
                this.LogError(string.Format("ステータスコードがエラーでした。[{0}]", apiStatus.ToString()));
                return;
            }
        }

        private void ProcResReady(JsonData jsonData, ApiStatus apiStatus)
        {
            // A failed ready reply ends the session.
            if (!this.CheckApiStatusOk(apiStatus))
            {
                this.LogError(string.Format("ステータスコードがエラーでした。[{0}]", apiStatus.ToString()));
                this.Disconnect();
                return;
            }
        }

        /// <summary>
        /// 情報取得
        /// </summary>
        /// <param name="jsonData"></param>
        /// <param name="apiStatus"></param>
        public void ProcSend(JsonData jsonData, ApiStatus apiStatus)
        {
            // Unlike the other handlers this one is public; a failed status drops the payload
            // without disconnecting.
            if (!this.CheckApiStatusOk(apiStatus))
            {
                this.LogError(string.Format("ステータスコードがエラーでした。[{0}]", apiStatus.ToString()));
                return;
            }

            // 送信者IDはオーナーか参加者以外にありえないけれど、今回は未使用

            // メッセージ取得
            string receiveData = this.GetMsg(jsonData);

            if( receiveData == null )
            {
                this.LogError("メッセージの取得に失敗しました");
                return;
            }

            // 受信内容を格納
            this._Messages.Enqueue(receiveData);
        }

        /// <summary>
        /// 自分以外の誰かが来た
        /// </summary>
        /// <param name="jsonData"></param>
        /// <param name="apiStatus"></param>
        private void ProcEntry(JsonData jsonData, ApiStatus apiStatus)
        {
            // A failed status or a user id of 0 or less leaves the state and ConnectedUserId
            // unchanged.
            if (!this.CheckApiStatusOk(apiStatus))
            {
                this.LogError(string.Format("ステータスコードがエラーでした。[{0}]", apiStatus.ToString()));
                return;
            }

            int userId = this.GetUserId(jsonData);

            if( userId > 0)
            {
                this.ConnectedUserId = userId;
            }
            else
            {
                this.LogError("IDが取得できないユーザがログインしてしまった。");
                return;
            }


            if (this._IsOwner)
            {
                // This is the only transition that makes the owner IsConnected.
                this._ConnectionState = ConnectionState.ConnectedPartner;
            }
            else
            {
                // 参加者には通知が来ないはず
                this.LogWarning("オーナー以外に入者の通知がくることはないはずだが・・・・");
            }
        }

        /// <summary>
        /// 自分以外の誰かが退出した
        /// </summary>
        /// <param name="jsonData"></param>
        /// <param name="apiStatus"></param>
        private void ProcExit(JsonData jsonData, ApiStatus apiStatus)
        {
            // This handler does not consult apiStatus; only a valid user id is required.
            int userId = this.GetUserId(jsonData);

            if (userId > 0)
            {
            }
            else
            {
                this.LogError("IDが取得できないユーザがいなくなった・・・");
                return;
            }

            // The owner falls back to JoinedRoom, so IsConnected turns false while IsWaitState
            // stays true; a participant is disconnected instead.
            if (this._IsOwner)
            {
                // オーナーは待機状態に戻して回復を待つ
                this._ConnectionState = ConnectionState.JoinedRoom;
            }
            else
            {
                // 参加者はドロップアウト判定とする
                this.Disconnect();
            }
        }

        /// <summary>
        /// Returns null on any parse failure; both callers check for it.
        /// </summary>
        private JsonData GetJsonData(string json)
        {
            try
            {
                return JsonMapper.ToObject(json);
            }
            catch (Exception e)
            {
                this.LogError("ソケットサーバから取得したメッセージをJSONに変換中にエラーが発生しました。");
                this.LogError(string.Format("{0}", e.Message));
                return null;
            }
        }

        /// <summary>
        /// jsonDataから"api"タグで格納されているEnum値を取得する
        /// </summary>
        /// <param name="jsonData"></param>
        /// <returns></returns>
        private ServerApi GetServerApi(JsonData jsonData)
        {
            try
            {
                string api = (string)jsonData["api"];
                // Enum.Parse is case-sensitive here, so the "api" text must match a member name
                // exactly, such as "ResEntry".
                return (ServerApi)Enum.Parse(typeof(ServerApi), api);
            }
            catch (Exception e)
            {
                this.LogError(string.Format("Enumへの変換中にエラーが発生しました。[{0}]", e.Message));
                return ServerApi.None;
            }
        }

        /// <summary>
        /// jsonDataから"status"タグで格納されているEnum値を取得する
        /// </summary>
        /// <param name="jsonData"></param>
        /// <returns></returns>
        private ApiStatus GetStatus(JsonData jsonData)
        {
            try
            {
                // Any integer casts without error, including one not defined in ApiStatus, which
                // then fails CheckApiStatusOk.
                int status = (int)jsonData["status"];

                return (ApiStatus)status;
            }
            catch (Exception e)
            {
                this.LogError(string.Format("enumへの変換中にエラーが発生しました。[{0}]", e.Message));
                return ApiStatus.None;
            }
        }

        /// <summary>
        /// jsonDataから"msg"タグで格納されている文字列を取得する
        /// </summary>
        /// <param name="jsonData"></param>
        /// <returns></returns>
        private string GetMsg(JsonData jsonData)
        {
            try
            {
                // A missing or non-string "msg" throws, so null is returned and ProcSend drops the
                // message.
                return (string)jsonData["msg"];
            }
            catch (Exception e)
            {
                this.LogError(string.Format("Enumへの変換中にエラーが発生しました。[{0}]", e.Message));
                return null;
            }
        }

        private int GetSendUserId(JsonData jsonData)
        {
            try
            {
                return (int)jsonData["send_user_id"];
            }
            catch (Exception e)
            {
                this.LogError(string.Format("エラーが発生しました。[{0}]", e.Message));
                return 0;
            }
        }

        private int GetUserId (JsonData jsonData)
        {
            try
            {
                // Returns 0 when "user_id" is missing or not an int; callers treat 0 or less as
                // failure.
                return (int)jsonData["user_id"];
            }
            catch (Exception e)
            {
                this.LogError(string.Format("エラーが発生しました。[{0}]", e.Message));
                return 0;
            }
        }

        /// <summary>
        /// リクエストがOKだったか
        /// </summary>
        /// <param name="apiStatus"></param>
        /// <returns></returns>
        private bool CheckApiStatusOk(ApiStatus apiStatus)
        {
            // Three statuses count as success, and None, which comes from a failed parse, counts
            // as failure.
            switch (apiStatus)
            {
                case ApiStatus.Ok:
                case ApiStatus.RoomMemberJoin:
                case ApiStatus.RoomMemberExit:
                    return true;
                default:
                    return false;
            }
        }

        private void Log(string message)
        {
            if ( this.IsLog )
            {
                DebugTool.Log( message );
            }
        }
        private void LogWarning(string message)
        {
            if (this.IsLog)
            {
                DebugTool.LogWarning(message);
            }
        }
        private void LogError(string message)
        {
            if (this.IsLog)
            {
                DebugTool.LogError(message);
            }
        }
    }
}
