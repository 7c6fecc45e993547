/*
 * Runs the title screen as a state machine held in CurrentTitleScene. Start initializes the UI
 * references and a preload that fetches game status and banners, then shows the logo movie. When
 * the movie stops, Update moves to Title and starts the Android SDK login, whose callback stores
 * login_id and enables the title buttons. A tap on the touch screen checks retirement, the terms
 * version and the stored login_id, then runs user creation followed by login, or login alone.
 * After login, user data and asset bundles load, the tutorial runs when the server reports an
 * unfinished step, and the "main" scene is loaded additively. Most step methods refuse to run
 * unless the previous state is set, and BackSceneTitle returns the flow to Title on failure.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using Sollavo.Lib;
using Sollavo.Lib.Etc;
using Sollavo.Lib.Web.Api.User;
using Sollavo.Lib.Web.Api.Info;
using SollavoTutorial;
using SollavoTutorial.Playing;

namespace SollavoTitle {
	/// <summary>
	/// シーンの状態遷移でタイトル画面を管理する．
	/// </summary>
	public class Title2 : MonoBehaviour {
		/// <summary>
		/// Sent with every login and user-creation request; Start sets it before any request can
		/// run.
		/// </summary>
		private string channel;
		/// <summary>
		/// PlayerPrefs key holding the client version the player accepted in the terms dialog.
		/// </summary>
		private readonly string AGREEMENT_CLIENT_VERSION = "AgreementDispVersion";
		/// <summary>
		/// Name sent with the user-creation request, before the player has chosen one.
		/// </summary>
		private readonly string DEFAULT_USER_NAME = "無名的挑戰者";
		private readonly int DEFAULT_ZIP_ID = 1;

		/// <summary>シーン遷移の状態．</summary>
		public TitleScene CurrentTitleScene;
		/// <summary>再生中のムービーシーンへのアクセス．</summary>
		public SceneTest MovieScene;
		/// <remarks>ムービーシーンが再生中か，終了したか判断する．</remarks>
		private bool IsMoviePlaying {
			get {
				// The getter reports not playing outside the Movie state without reading
				// MovieScene. Update only asks during Movie.
				if (this.CurrentTitleScene != TitleScene.Movie) return false;
				return this.MovieScene.isPlaying;
			}
		}

		/// <summary>初期化の状態．</summary>
		private bool _Initialized;
		/// <summary>ログインの状態．</summary>
		private bool _IsLogined;

		/// <summary>タイトルシーン画面．</summary>
		private GameObject _ObjectTitleRoot;
		/// <summary>タイトルシーン画面の2Dリソース．</summary>
		private GameObject _ObjectUIRoot2D;
		/// <summary>ロード状態を描画するスプライト．</summary>
		private GameObject _ObjectNowLoadingPanel;
		/// <summary>通信中にスプライトを表示してユーザの操作を禁止する．</summary>
		private GameObject _ObjectWaitPanel;
		/// <summary>Touch Screen ボタン．</summary>
		private GameObject _ObjectTouchScreen;
		/// <summary>引継ボタン．</summary>
		private GameObject _ObjectBtnMigration;
		/// <summary>Google Play Games へのログインボタン．</summary>
		private GameObject _ObjectBtnGooglePlayLogin;
		/// <summary>Google Play Games でのアチーブメントボタン．</summary>
		private GameObject _ObjectBtnGooglePlayAchievement;
		/// <summary>処理中はタイトル画面の操作無効にする．</summary>
		private System.Collections.Generic.List<GameObject> _ObjectListTitleButtons;
		/// <summary>アカウント制限クラス．</summary>
		private AccountRestrictions _AccountRestrictions;

		/// <summary>getResourcePhrase用．</summary>
		/// <remarks>アプリケーション終了ダイアログなどで使用する．</remarks>
		private System.Collections.Generic.Dictionary<string, string> _MessageDict;
		/// <summary>チュートリアル管理クラス．</summary>
		private TutorialSetupper _TutorialSetupper;
		/// <summary>バナークラス．</summary>
		private TitleBanner _TitleBanner;
		/// <summary>メンテナンスの状態．</summary>
		private int _MaintenancePattern;
		/// <summary>メインのロード時間計測用．</summary>
		private TimeTester _TesterMoveMain;

		/// <summary>汎用ダイアログの実行する処理．</summary>
		public Action gen_dialog_done;
		/// <summary>汎用ダイアログの肯定ボタンの処理．</summary>
		public Action gen_dialog_yes;
		/// <summary>汎用ダイアログの否定ボタンの処理．</summary>
		public Action gen_dialog_no;
		/// <summary>バナー操作ロック時の処理．</summary>
		private Action _OnTouchRetireRedirect;

		/// <summary>ゲームのバージョンを管理する文字列．</summary>
		public static string client_version = string.Empty;
		/// <summary>Android端末の言語を管理する文字列．</summary>
		public static string Country = "TW";

		/// <summary>
		/// These fields are overwritten from the comma-separated string given to loginCallBack.
		/// verifyToken is sent by LoginA, so a login before that callback sends "default".
		/// </summary>
		private string verifySuccess = "1";
		private string verifyToken = "default";
		private string verifyUser_id = "unknown";
		private string verifyUser_name = "unknown";

		void Start() {
			client_version = PlayerPrefsManager.GetString("appversion");
			// Only the first run finds the stored value empty. It then builds an hour-stamped
			// version string and saves it, and later runs reuse the saved string unchanged.
			if(client_version.Equals(string.Empty)) {
				client_version = CreateAppVersion();
				PlayerPrefsManager.SetString("appversion",client_version);
			}
			// Set before the load below, because the login and user-creation requests read it.
			channel = "GOOGLE_TW";

			// ロード
			StartCoroutine(CoStart(delegate() {
				// The state is reset to None because StartScenePreLoad only accepts that state.
				// Initialize must come first, because PreLoad uses the button list and the banner
				// it sets up.
				_Initialized = false;
				this.CurrentTitleScene = TitleScene.None;
				this.Initialize();
				this.StartScenePreLoad();
			}));
		}
		
		/// <summary>ロード．</summary>
		IEnumerator CoStart(Action cb) {
			// The callback runs before the first yield, so StartCoroutine executes it immediately
			// inside Start.
			cb();
			yield break;
		}
		
		/// <summary>状態にあわせて処理を子クラスに延期する．</summary>
		void Update() {
			// Only Movie is polled. When playback stops, the state becomes MovieEnd, which is the
			// state StartSceneTitle requires before it plays BGM and starts the login.
			switch(this.CurrentTitleScene) {
			case TitleScene.Movie:
				if(this.IsMoviePlaying == false) {
					this.CurrentTitleScene = TitleScene.MovieEnd;
					this.StartSceneTitle();
				}
				break;
			}
			// The login and achievement buttons are kept opposite each other every frame from
			// isLogin. The null checks skip a button whose reference is not set.
			if(this._ObjectBtnGooglePlayLogin != null)
				this._ObjectBtnGooglePlayLogin.SetActive(GooglePlayServiceController.instance.isLogin == false);
			if(this._ObjectBtnGooglePlayAchievement != null)
				this._ObjectBtnGooglePlayAchievement.SetActive(GooglePlayServiceController.instance.isLogin);
		}
		
		void OnGUI() {
			switch (this.CurrentTitleScene) {
			case TitleScene.Movie:
				// A click skips the movie only while now_scene is strictly between 0 and 2. On
				// frames where the skip happens, the fade is not drawn.
				if(Input.GetMouseButtonDown(0) && 0 < this.MovieScene.now_scene && this.MovieScene.now_scene < 2) {
					this.MovieScene.skip = 2;
				} else {
					fade.drawFade();
				}
				break;
			case TitleScene.Title:
				// Drawn on every GUI pass while in Title, as a label near the bottom-left of the
				// screen.
				string strVersion = "version:" + GameSetting.ClientVersion;
				GUI.Label(new Rect(50, Screen.height - 25, 400, Screen.height), strVersion);
				break;
			}
		}

		private void Initialize() {
			// The guard only blocks later calls. Start clears the flag just before the first call.
			if(this._Initialized == true) return;

			//ログイン状態を初期化
			this._IsLogined = false;

			//オプション設定のオーディオ調整値を読み出す
			OptionParameter.ApplyPrefsParameterAudioVolume();

			// These global resets run before any lookup below, because the preload and the dialogs
			// depend on them.
			fade.Init();
			//  描画リソース開放
			AssetResource.Initialize(null);
			//  マスタデータ読み取り
			MasterUtil.Initialize();

			// The component is added only if absent. It is started for the title place with
			// OnButtonMaintenanceTitle as its handler name.
			MaintenanceManager manager = Util.AddComponentIfNotExist<MaintenanceManager>(base.gameObject);
			manager.startManager(MaintenanceManager.Place.Title, "OnButtonMaintenanceTitle");

			// 名称変更のために参照先を持っている．
			this._ObjectTitleRoot = Util.FindActive("TitleRoot");
			// SetNowLodingPanel and SetWaitPanel toggle these two panels directly, so both calls
			// need this lookup to have run.
			this._ObjectNowLoadingPanel = Util.Find(this._ObjectTitleRoot, "UI Root (2D)/LoadingCamera/Anchor_Nowloading");
			this._ObjectWaitPanel = Util.Find(this._ObjectTitleRoot, "UI Root (2D)/LoadingCamera/Anchor_NowCommu");
			this._ObjectUIRoot2D = Util.Find(this._ObjectTitleRoot, "UI Root (2D)");
			this._ObjectTouchScreen = Util.Find(this._ObjectUIRoot2D, "PanelTitleEnd/MainTitle/TouchScreen");

			//ボタンにメッセージを設定する
			InitButtonMigration();
			// Wires the info button. PreLoad may later hide that button and drop it from the list
			// built below.
			InitButtonUpdateInfo();
			// Starts the Android SDK with loginCallBack as its callback name, so SDK
			// initialization also reports through loginCallBack.
			InitTeeplay();
			//メッセージ用の辞書を初期化する
			this.InitResourcesMessage();
			//バナー
			this._TitleBanner = Util.AddComponentIfNotExist<TitleBanner>(base.gameObject);
			// Init returns the banner object, which is added to the group of buttons disabled
			// during processing.
			GameObject objBanner = this._TitleBanner.Init(base.transform.parent.FindChild("UI Root (2D)/Camera/Anchor_Title02/PanelTitleEnd/MainTitle"));
			//無効にするボタンの配列
			this._ObjectListTitleButtons = new System.Collections.Generic.List<GameObject>();
			// SetTitleButtons toggles every entry in this list. PreLoad removes the migration and
			// info buttons before destroying or hiding them, so later toggles skip them.
			this._ObjectListTitleButtons.Add(this._ObjectTouchScreen);
			this._ObjectListTitleButtons.Add(this._ObjectBtnMigration);
			// This is the same info button that InitButtonUpdateInfo wired above.
			this._ObjectListTitleButtons.Add(Util.Find("UI Root (2D)", "Anchor_Title02/PanelTitleEnd/MainTitle/ButtonUpdatesInfo", false));
			this._ObjectListTitleButtons.Add(objBanner);
			// 最初のみチュートリアルウィザードを起動する
			this._TutorialSetupper = Util.GetComponent<TutorialSetupper>(base.gameObject);

			// デバッグ用
			this.InitDebug();

		// 初期化完了
			main.mainObj = null;
			// Set last, so the flag is true only after every lookup and setup above has run.
			this._Initialized = true;
		}
		
		/// <summary>引継ボタンのメッセージ送信設定</summary>
		private void InitButtonMigration() {
			this._ObjectBtnMigration = Util.Find("UI Root (2D)", "Anchor_Title02/PanelTitleEnd/MainTitle/ButtonMigration");
			// A tap on the migration button sends OnButtonTPUserManager to this object, which
			// opens the SDK user center.
			main.SetButtonMessage(this._ObjectBtnMigration, "OnButtonTPUserManager", base.gameObject);
		}
		
		/// <summary>インフォメーションボタンのメッセージ送信設定</summary>
		private void InitButtonUpdateInfo() {
			GameObject objBtnInfo = Util.Find("UI Root (2D)", "Anchor_Title02/PanelTitleEnd/MainTitle/ButtonUpdatesInfo");
			main.SetButtonMessage(objBtnInfo, "OnButtonUpdateInfo", base.gameObject);
		}

		/// <summary>メッセージの辞書を作成する．</summary>
		private void InitResourcesMessage() {
			// Column 0 of each CSV row is the key and column 1 the text. Every row needs two
			// columns, and Add throws on a repeated key.
			this._MessageDict = new System.Collections.Generic.Dictionary<string, string>();
			var csv = Resources.Load<TextAsset>("Message/message_title.csv");
			var rows = CSVUtil.csvparse(csv.ToString());
			foreach (ArrayList line in rows) {
				this._MessageDict.Add(line[0].ToString(), line[1].ToString());
			}
		}

		/// <summary>
		/// TouchScreenのクリック．
		/// </summary>
		void OnTouchScreen() {
			// The title buttons are disabled below. They stay off until BackSceneTitle or
			// loginCallBack turns them back on.
			Sollavo.Lib.DebugTool.Log("OnTouchScreen");
			BackButtonController.Reset();

			AudioToolkitRequest.PlaySE("se_title_tap");
			AudioToolkitRequest.PlaySE("vo_title_tap");

			SetTitleButtons(false);

			//リタイア判定
			if(GameStatus.IsRetire()) {
				this.ShowRetireDialog();
				return;
			}

			//アプリケーションバージョンが利用規約とマッチしていなければ，利用規約を表示する
			if(!this.MatchAgreeVersionToClientVersion()) {
				StartCoroutine(this.ShowAgreement());
				return;
			}

			//初回起動の場合はユーザ新規作成からスタートする
			if(this.IsFirstAppRun()) {
				// Pattern 1 makes OnButtonLoginRetry rerun user creation.
				this._MaintenancePattern = 1;
				StartCoroutine(this.CreateUserWait());
				return;
			}

			//アプリケーションの２度目以降の起動ならログインのみ行う
			StartCoroutine(this.LoginWait());
		}

		/// <summary>利用規約の「同意する」ボタンのクリック．</summary>
		void OnButtonAgreementYes() {
			// Hides the terms panel and stores the current version, so later taps skip the terms.
			// It then goes straight to LoginWait without repeating the first-run check.
			var objRoot = Util.FindActive("UI Root (2D)");
			var objPanel = Util.Find(objRoot, "Panel(Agreement)");
			objPanel.SetActive(false);
			//アプリケーションバージョンを記憶
			PlayerPrefsManager.SetString(this.AGREEMENT_CLIENT_VERSION, GameSetting.ClientVersion);
			//ログインからスタートする．
			StartCoroutine(this.LoginWait());
		}

		/// <summary>リトライボタンのクリック．</summary>
		void OnButtonLoginRetry() {
			// Any pattern other than 1 or 2, including the initial 0, makes a retry do nothing.
			switch (this._MaintenancePattern) {
			case 1:
				StartCoroutine(this.CreateUserWait());
				break;
			case 2:
				StartCoroutine(this.UserDataWait());
				break;
			}
		}

		/// <summary>アカウント制限に対するユーザの行動．</summary>
		private void OnLiftButtonClick(GameObject obj) {
			Sollavo.Lib.DebugTool.Log("OnLiftButtonClick");
			StartCoroutine(liftUserAccount());
		}

		/// <summary>インフォメーションボタン押下時．</summary>
		private void OnButtonUpdateInfo() {
			// Opens the update information page in the external browser.
			Application.OpenURL("http://www.title-info.example/update.html");
		}

		/// <summary>アプリケーションバージョンが利用規約とマッチしているか判断する． </summary>
		private bool MatchAgreeVersionToClientVersion() {
			// Returns true only when the stored accepted version exactly equals the current client
			// version, so each new client version shows the terms again.
			string version = PlayerPrefsManager.GetString(AGREEMENT_CLIENT_VERSION);
			if(GameSetting.ClientVersion.Equals(version)) {
				return true;
			}
			return false;
		}

		/// <summary>利用規約を表示する．</summary>
		IEnumerator ShowAgreement() {
			//各国の言語設定を読み込むために通信待受けするパネルを表示する．
			WebUtil.SetWaitPanel(true);
			// Two frames pass before the master DB load, so the wait panel is drawn first.
			yield return 0;
			yield return 0;

			MasterDB.Initialize();
			yield return StartCoroutine(MasterDB.coWaitLoadEnd());
			WebUtil.SetWaitPanel(false);

			var objRoot = Util.FindActive("UI Root (2D)");
			var objPanel = Util.Find(objRoot, "Panel(Agreement)");
			var objTable = Util.Find(objPanel, "ScrollAgreement/UItable");
			var text = string.Empty;
			string messageCode = Application.platform == RuntimePlatform.IPhonePlayer ? "iOS" : "Android";
			var objPrefab = Util.Find(objTable, "objBase");
			objPrefab.SetActive(false);
			// Reads message codes "Android1", "Android2" and so on ("iOS…" on iPhone) until one
			// comes back empty. For example, if three messages exist, rows obj01 to obj03 are made
			// and the loop stops at code 4.
			for (int i = 1; true; i++) {
				text = MasterMessage.GetMessage(MasterMessage.Situation.Agreement, messageCode + i);
				// 読み落としがあったらループを抜ける
				if (string.Empty == text) break;
				// Each row clones the hidden template under the same parent, with its local
				// position and scale, and the UITable lays the rows out later.
				var obj = Instantiate(objPrefab);
				obj.transform.parent = objPrefab.transform.parent;
				obj.transform.localPosition = objPrefab.transform.localPosition;
				obj.transform.localScale = objPrefab.transform.localScale;
				// Names are zero-padded to two digits, for example obj01 or obj12.
				obj.name = string.Format("obj{0:00}", i);
				main.SetLabelText("text", text, obj);
				obj.SetActive(true);
			}
			objPanel.SetActive(true);
			// 再描画させる
			yield return 0;
			// After one frame, Reposition lays out the rows that are now active under the table.
			UITable uitable = objTable.GetComponent<UITable>();
			uitable.Reposition();
			// 再描画させる
			objPanel.SetActive(true);
		}

		/// <summary>ロードのタイミングを整理する．</summary>
		private void StartScenePreLoad() {
			//状態が未設定である
			if(this.CurrentTitleScene == TitleScene.None) {
				// The state is set before the coroutine starts, because PreLoad checks for PreLoad
				// after its first yield.
				this.CurrentTitleScene = TitleScene.PreLoad;
				StartCoroutine(this.PreLoad());
			} else {
				Sollavo.Lib.DebugTool.Log("StartScenePreLoad は初期状態でしか呼べません");
			}
		}

		/// <summary>ロード．メンテナンスの確認．</summary>
		private IEnumerator PreLoad() {
			yield return 0;
			if (this.CurrentTitleScene == TitleScene.PreLoad) {
				// Sends the game status request and waits frame by frame until WaitCheck reports
				// done, then reads the response.
				GameStatus.Request();
				while (WebUtil.WaitCheck(false)) yield return 0;
				WebUtil.ResponseData(GameStatus.GetGameStatus);
				//リタイアの場合
				if(GameStatus.IsRetire()) {
					//リタイア中は引継ぎボタンを消す
					this._ObjectListTitleButtons.Remove(this._ObjectBtnMigration);
					// The button leaves the list before it is destroyed, so SetTitleButtons never
					// touches a destroyed object.
					UnityEngine.Object.Destroy(this._ObjectBtnMigration);
				}
				
				// インフォメーションボタン消去判定
				if(!GameStatus.IsShowTitleUpdateScheduleButton()) {
					GameObject btn = Util.Find("UI Root (2D)", "Anchor_Title02/PanelTitleEnd/MainTitle/ButtonUpdatesInfo");
					this._ObjectListTitleButtons.Remove(btn);
					btn.SetActive(false);
				}

				// バナーの取得
				TimeTester testerBanner = TimeTester.CreateTester("GlobalBanner");
				yield return StartCoroutine(this._TitleBanner.GetBannerInfo());
				testerBanner.TestEnd();
				// Started without waiting, so the master DB loads while the movie plays. The
				// banner fetch above is awaited.
				StartCoroutine(LoadMasterDB());

				this.CurrentTitleScene = TitleScene.PreLoadEnd;
				// PreLoadEnd is the only state StartSceneMovie accepts.
				this.StartSceneMovie();
			} else {
				Sollavo.Lib.DebugTool.Log(string.Format("CurrentTitleScene の状態を確認してください．{0}", this.CurrentTitleScene));
			}
		}

		/// <summary>ゲームマスタデータのロード．</summary>
		private IEnumerator LoadMasterDB() {
			//ゲームマスタデータのロード
			TimeTester testerFirstDB = TimeTester.CreateTester("FirstDB");
			// Earlier load data is deleted before a fresh Initialize, so this load starts over,
			// even after ShowAgreement has run.
			MasterDB.DeleteLoadData();
			MasterDB.Initialize();
			yield return StartCoroutine(MasterDB.coWaitLoadEnd());
			testerFirstDB.TestEnd();
		}

		/// <summary>ロゴタイトル動画を再生する．</summary>
		private void StartSceneMovie() {
			if (this.CurrentTitleScene == TitleScene.PreLoadEnd) {
				// Reveals the title anchor. From here on, the Android back button opens the quit
				// dialog.
				Util.Find(this._ObjectTitleRoot, "UI Root (2D)/Camera/Anchor_Title02").SetActive(true);
				this.CurrentTitleScene = TitleScene.Movie;

				BackButtonController.Reset();
				BackButtonController.SetTarget(base.gameObject, "OpenApplicationQuitDialog");
			} else {
				Sollavo.Lib.DebugTool.Log("StartMovieScene は初期状態でしか呼べません");
			}
		}

		/// <summary>Touch Screenボタンを押して操作可能になる．</summary>
		private void StartSceneTitle() {
			if (this.CurrentTitleScene == TitleScene.MovieEnd) {
				// Stops sound effects over 0.5, starts the title BGM and enters Title. TPLogin
				// then shows the wait panel until the SDK calls loginCallBack.
				AudioToolkitRequest.StopSE(0.5f);
				//BGMの再生
				AudioToolkitRequest.PlayBGM("mm_01", false);
				this.CurrentTitleScene = TitleScene.Title;

				TPLogin();
			}
		}

		/// <summary>Touch Screenボタンの操作を不能から可能に戻す．</summary>
		private void BackSceneTitle() {
			// Only the login-flow states return to Title. Any other state, such as Movie or
			// MoveMain, is left unchanged, and no BGM plays or buttons are enabled.
			switch (this.CurrentTitleScene) {
			case TitleScene.Title:
			case TitleScene.Migration:
			case TitleScene.UserCreate:
			case TitleScene.Login:
			case TitleScene.LoadAssetBundle:
			case TitleScene.Tutorial:
				AudioToolkitRequest.PlayBGM("mm_01", false);
				this.CurrentTitleScene = TitleScene.Title;
				this.SetTitleButtons(true);
				break;
			}
		}
		
		/// <summary>一括でボタン操作の受信可能状態を変更する．</summary>
		private void SetTitleButtons(bool value) {
			// Every entry must still exist, which is why PreLoad removes objects before destroying
			// them.
			foreach(GameObject obj in this._ObjectListTitleButtons) {
				obj.SetActive(value);
			}
		}

		/// <summary>アプリケーションの起動２度目か確認する．</summary>
		private bool IsFirstAppRun() {
			// An empty login_id, meaning loginCallBack has never stored one, is treated as a first
			// run.
			string login_id = PlayerPrefsManager.GetString("login_id", string.Empty);
			if(login_id == string.Empty) {
				// ２度目の起動ではない
				return true;
			}
			// ２度目の起動である
			return false;
		}
		
		/// <summary>ログインのアニメーション．</summary>
		IEnumerator LoginWait() {
			string id = WebUtil.getLoginId();

			int code = 0;
			// When already logged in, no request is sent and code stays 0, so the flow goes
			// straight to user data. liftUserAccount relies on this when it reruns LoginWait.
			if(this._IsLogined == false) {
				WebFunc.LoginA(id, verifyToken, SystemInfo.operatingSystem, channel, client_version );
				while (WebUtil.WaitCheck(false)) yield return 0;
				code = WebUtil.ResponseData(WebUtil.GetLoginData);
			}

			// Code 0 moves the state to Login, which UserDataWait requires before it will start.
			DebugTool.Log("Login code :" + code);
			// Code 0 moves the state to Login, which UserDataWait requires before it will start.
			if (code == 0) {
				//ログインフラグを立てる
				this._IsLogined = true;
				//ログイン成立
				this.CurrentTitleScene = TitleScene.Login;
				// Pattern 2 makes the retry button rerun UserDataWait. Pattern 1 reruns user
				// creation.
				this._MaintenancePattern = 2;
				StartCoroutine(this.UserDataWait());

			} else if (code == 150
				|| code == 151
				|| code == 152 ) {
				// For 150, 151 and 152 only the wait panel is hidden. The state and the title
				// buttons stay as they are.
				WebUtil.SetWaitPanel(false);
			} else if (code == 205) {
				WebUtil.SetWaitPanel(false);
				// Codes 205 and 206 differ only in the restriction level. Unlike the Level1 case
				// in UserDataWait, only the URL button is set and no lift button.
				accountRestrictionsInitialize(UserData.AccountLevel.Level2);
				while(!checkAccountRestrictionsLoad()) yield return 0;
				setAccountRestrictionsUrl();

			} else if (code == 206) {
				WebUtil.SetWaitPanel(false);
				accountRestrictionsInitialize(UserData.AccountLevel.BAN);
				while(!checkAccountRestrictionsLoad()) yield return 0;
				setAccountRestrictionsUrl();

			} else if (code == 302) {
				this._MaintenancePattern = 1;
				// User creation proceeds only if the state is still Title. Otherwise
				// CreateUserWait ends at once.
				StartCoroutine(this.CreateUserWait());
			} else {
				// ユーザ情報を取得できなかった．
				// 現状起きるはずがないエラー表示．
				WebUtil.SetWaitPanel(false);
				GameObject obj = Util.Find("UI Root (2D)", "Anchor");
				DialogPanel1 dialog = DialogPanel1.ShowDialogBox(obj);
				// The dialog text and button label come from the master DB error entry for this
				// code. The dialog's local z is then set to -250.
				MasterDB.ErrorMessage error = MasterDB.GetErrorMessageById(code);
				dialog.messageText = error.dialog_message;
				dialog.SetButtonText(error.button1);
				Vector3 v = dialog.transform.localPosition;
				v.z = -250;
				dialog.transform.localPosition = v;
				// The coroutine waits until any button is chosen, then destroys the dialog and
				// returns to Title.
				while(dialog.selectedButton == DialogPanel1.SELECT_BUTTON.None) {
					yield return 0;
				}
				Destroy(dialog.gameObject);
				BackSceneTitle();
				Sollavo.Lib.DebugTool.LogError("想定外のエラーがログイン処理で起こっています．");
			}
		}

		/// <summary>アプリケーション初回起動の場合の流れのユーザ作成のアニメーション．</summary>
		IEnumerator CreateUserWait() {
			//  タイトル画面
			if (this.CurrentTitleScene != TitleScene.Title) {
				// Runs only from Title, which also stops a second creation while one is in
				// progress.
				yield break;
			}
			this.CurrentTitleScene = TitleScene.UserCreate;
			WebUtil.SetWaitPanel(true);
			string login_id = WebUtil.getLoginId();
			int platform = 2;
			WebFunc.UserCreateA(login_id, this.DEFAULT_USER_NAME, this.DEFAULT_ZIP_ID, platform, SystemInfo.operatingSystem, channel, client_version );
			// If maintenance starts during the wait, the state goes back to Title and the
			// coroutine ends without reading a response.
			while (WebUtil.WaitCheck(true)) {
				// この通信に時間がかかりすぎるとメンテナンスが始まるらしいので通信を切る
				if(MaintenanceManager.isMaintenance) {
					this.CurrentTitleScene = TitleScene.Title;
					yield break;
				}
				yield return 0;
			}

			int ret = WebUtil.ResponseData(WebUtil.GetUserCreateData);
			// Any nonzero result shows the master DB error for that code and returns to Title. A
			// zero result resets tutorial progress and logs in the new user.
			if (ret != 0) {
				// サーバにユーザの新規作成を拒否された
				// エラー文を表示する．
				WebUtil.SetWaitPanel(false);
				GameObject obj = Util.Find("UI Root (2D)", "Anchor");
				DialogPanel1 dialog = DialogPanel1.ShowDialogBox(obj);
				MasterDB.ErrorMessage error = MasterDB.GetErrorMessageById(ret);
				dialog.messageText = error.dialog_message;
				dialog.SetButtonText(error.button1);
				Vector3 vector = dialog.transform.localPosition;
				vector.z = -250;
				dialog.transform.localPosition = vector;
				while(dialog.selectedButton == DialogPanel1.SELECT_BUTTON.None) {
					yield return 0;
				}
				Destroy(dialog.gameObject);
				BackSceneTitle();
				yield break;
			}

			//チュートリアルを0に初期化する
			PlayerPrefsManager.TutorialInit();
			// _IsLogined is still false here, so LoginWait sends a real login request.
			StartCoroutine(this.LoginWait());
		}

		/// <summary>ログイン後のユーザ情報を通信待受けによる読み出し．</summary>
		IEnumerator UserDataWait() {
			// Requires Login, which LoginWait sets on code 0, then moves to LoadAssetBundle.
			if (this.CurrentTitleScene == TitleScene.Login) {
				this.CurrentTitleScene = TitleScene.LoadAssetBundle;
			} else {
				yield break;
			}
			yield return 0;
			// ゲーム情報を読み出す
			Sollavo.Lib.Web.Api.User.Request.GetUserData(new Sollavo.Lib.Web.Api.User.Data.Type[1]);
			while (WebUtil.WaitCheck(true)) {
				// この通信に時間がかかりすぎるとメンテナンスが始まるらしいので通信を切る
				if(MaintenanceManager.isMaintenance) {
					// The state goes back to Login so that a retry with pattern 2 passes the check
					// above again.
					this.CurrentTitleScene = TitleScene.Login;
					yield break;
				}
				yield return 0;
			}
			int ret = WebUtil.ResponseData(Sollavo.Lib.Web.Api.User.Response.GetUserData);
			if(ret != 0) {
				// ゲーム情報を読み出せなかった
				WebUtil.SetWaitPanel(false);
				// LoadAssetBundle is one of the states BackSceneTitle resets to Title.
				BackSceneTitle();
				yield break;
			}

			DebugTool.Log("UserData.userData.info.account_level:" + UserData.userData.info.account_level);
			//アカウント制限の確認
			if(UserData.userData.info.account_level > (int)UserData.AccountLevel.Level1) {
				accountRestrictionsInitialize(UserData.AccountLevel.Level1);
				while(!checkAccountRestrictionsLoad()) yield return 0;
				setAccountRestrictionsButton();
				setAccountRestrictionsUrl();
				WebUtil.SetWaitPanel(false);
				yield break;
			}

			string url = string.Empty;
			string param = string.Empty;
			// loadCommand fills url and param by reference. A non-empty url means a saved command
			// is resent once; its result is ignored and the saved command is cleared.
			MaintenanceManager.loadCommand(ref url, ref param);
			// title_tap コマンドがセットされています
			if(string.Empty != url) {
				WebFunc.MaintenanceAgainA(url, param);
				while (WebUtil.WaitCheck(true)) yield return 0;
				//title_tapの通信の結果は無視．
				WebUtil.ResponseData(WebUtil.GetComData);
				//保存データを無効にする．
				MaintenanceManager.saveCommand(string.Empty, string.Empty, true);
				//no_send_msgを初期化する．
				MaintenanceManager.writeCommand(true);
			}

			// メインに進む
			Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
			TimeTester testerTotal = TimeTester.CreateTester("AssetBundleTotal");
			TimeTester testerMain = TimeTester.CreateTester("AssetBundleMain");
			yield return StartCoroutine(AssetBundleLoader.Caching());
			testerMain.TestEnd();
			Screen.sleepTimeout = UnityEngine.SleepTimeout.SystemSetting;
			TimeTester testerAudio = TimeTester.CreateTester("AssetBundleAudio");
			yield return StartCoroutine(AudioToolkitRequest.SollavoLoadBundleController());
			testerAudio.TestEnd();
			testerTotal.TestEnd();
			//  メインのロード時間計測用のクラス．
			this._TesterMoveMain = TimeTester.CreateTester("MoveMain");
			this.StartSceneTutorial();
		}

		private void StartSceneTutorial() {
			//ログイン処理のあとから
			//次にチュートリアル
			if (this.CurrentTitleScene == TitleScene.LoadAssetBundle) {
				this.CurrentTitleScene = TitleScene.Tutorial;
				StartCoroutine(this.SetupTutorial());
			}
		}

		/// <summary>チュートリアルの開始．</summary>
		IEnumerator SetupTutorial() {
			// P99 means no tutorial. The server step is requested only when the local tutorial
			// flag is set and the server has not marked the tutorial ended.
			var gameStep = (int) TutorialMain.PHASE.P99;
			if (PlayerPrefsManager.IsTutorial() && false == UserData.userData.info.tutorial_end) {
				Sollavo.Lib.Web.Api.User.TutorialStep.Request();
				while (Sollavo.Lib.Web.Api.Base.WaitCheck(true)) yield return 0;
				var res = Sollavo.Lib.Web.Api.User.TutorialStep.Receive();
				if (res.code == 0) {
					gameStep = res.gameStep;
				} else {
					BackSceneTitle();
					yield break;
				}
				//チュートリアル最後からのスタートの場合はローカルチュートリアル情報をクリアする
				if (gameStep >= (int)TutorialMain.PHASE.P99) {
					PlayerPrefsManager.TutorialClear();
				}
			} else {
				gameStep = (int) TutorialMain.PHASE.P99;
			}

			// Any step at or past P99 skips the tutorial and loads main directly.
			if (gameStep >= (int) TutorialMain.PHASE.P99) {
				// SAFETY（安全対策）
				AudioToolkitRequest.StopAll(3f);
				this.StartSceneMoveMain();
			} else {
				// Step P00 is reported to the server as P01_00 and the tutorial starts there. Any
				// other step resumes as is.
				if (gameStep == (int) TutorialMain.PHASE.P00) {
					WebFunc.UserStep((int) TutorialMain.PHASE.P01_00);
					this._TutorialSetupper.StartPhase = TutorialMain.PHASE.P01_00;
				} else {
					this._TutorialSetupper.StartPhase = (TutorialMain.PHASE) gameStep;
				}

				// Audio is stopped only when resuming past the early steps. Steps P00 and P01_00 keep
				// the title audio playing.
				if ((int) TutorialMain.PHASE.P01_00 < gameStep) {
					// SAFETY
					AudioToolkitRequest.StopAll(3f);
				}
				DebugTool.Log(String.Format("ゲームステップは {0} です．", gameStep));

				this.SetNowLodingPanel(true);
				this.SetWaitPanel(false);
				// The first callback hides the title's 2D UI. The second, TutorialEndCallback,
				// runs when the tutorial finishes.
				this._TutorialSetupper.Run(
					delegate() {
						this._ObjectUIRoot2D.SetActive(false);
					},
				    this.TutorialEndCallback);
			}
		}

		private void TutorialEndCallback() {
			this._ObjectUIRoot2D.SetActive(true);
			// The 2D UI is restored, and main loads only after the setupper has been destroyed.
			// The state is still Tutorial, which StartSceneMoveMain requires.
			this._TutorialSetupper.MyDestroy(delegate() {
				this.StartSceneMoveMain();
			});
		}

		/// <summary>アカウント制限の初期化．</summary>
		private void accountRestrictionsInitialize(UserData.AccountLevel level) {
			WebUtil.SetWaitPanel(false);
			// The component is added only if absent. Callers poll its LoadFlag before setting its
			// buttons.
			this._AccountRestrictions = Util.AddComponentIfNotExist<AccountRestrictions>(base.gameObject);
			this._AccountRestrictions.AccountRestrictionsStart(level);
		}

		/// <summary>アカウント制限の読み込み確認．</summary>
		private bool checkAccountRestrictionsLoad() {
			// Valid only after accountRestrictionsInitialize, which assigns _AccountRestrictions.
			return this._AccountRestrictions.LoadFlag;
		}

		/// <summary>アカウント制限の解除ボタンを設定．</summary>
		private void setAccountRestrictionsButton() {
			// The lift button sends OnLiftButtonClick to this object, which starts
			// liftUserAccount.
			this._AccountRestrictions.setButtonMessage("OnLiftButtonClick");
		}

		/// <summary>アカウント制限のURLボタンを設定．</summary>
		private void setAccountRestrictionsUrl() {
			this._AccountRestrictions.setUrlMessage("OnUrlButtonClick");
		}

		/// <summary>アカウント制限の解除処理．</summary>
		private IEnumerator liftUserAccount() {
			DebugTool.Log("liftUserAccount user_id:" + UserData.userData.info.user_id);
			WebFunc.UserWarningCheckA(UserData.userData.info.user_id);
			while (WebUtil.WaitCheck(true)) yield return 0;
			WebUtil.SetWaitPanel(false);
			int res = WebUtil.ResponseData(WebUtil.GetComData);
			// Only result 0 removes the restriction panel and reruns the login. Any other result
			// leaves the panel in place.
			if(res == 0) {
				GameObject objRoot = Util.Find("UI Root (2D)", "Anchor");
				GameObject obj = Util.Find(objRoot, "Panel(AccountRestrictions)");
				obj.SetActive(false);
				UnityEngine.Object.Destroy(obj);
				StartCoroutine(LoginWait());
			}
		}

		private void StartSceneMoveMain() {
			// Requires Tutorial. SetupTutorial sets it before either path calls this method.
			if(this.CurrentTitleScene == TitleScene.Tutorial) {
				this.CurrentTitleScene = TitleScene.MoveMain;
				StartCoroutine(coLoadMain());
			}
		}
		
		/// <summary>メインのロードの開始．</summary>
		IEnumerator coLoadMain() {
			this.SetNowLodingPanel(true);
			this.SetWaitPanel(false);

			yield return 0;
			// The additive load keeps the title loaded until main is initialized, so the title's
			// panels stay usable until TitleRoot is destroyed below.
			AsyncOperation async = Application.LoadLevelAdditiveAsync("main");
			yield return async;
			main.SetNowLodingPanel(true);

			yield return 0;
			// メイン遷移の際に引き継ぎ処理などが必要な
			// できるだけシンプルにしたいんだが
			GameObject startObj = GameObject.Find("MainRoot");
			GameObject mainObj = Util.Find(startObj, "MainObject");
			main script = mainObj.GetComponent<main>();
			// The title root is destroyed only after main is initialized. Destroy takes effect at
			// the end of the frame, so the loading panel can still be hidden after it.
			script.Init ();
			// タイトルは閉じます
			UnityEngine.Object.DestroyObject(GameObject.Find("TitleRoot"));

			// NowLoadingを隠します
			SetNowLodingPanel(false);

			//メインのロード時間計測
			this._TesterMoveMain.TestEnd();
		}

		/// <summary>androidのバックボタンが押されるとダイアログを描画する．</summary>
		public void OpenApplicationQuitDialog() {
			// While the dialog is open, the back button closes it through
			// OnButtonApplicationQuitNo.
			BackButtonController.SetTarget(base.gameObject, "OnButtonApplicationQuitNo");

			string title = string.Empty;
			// TryGetValue sets the out value to null when a key is missing, so a missing entry
			// gives a null label.
			this._MessageDict.TryGetValue("APPLICATION_QUIT_TITLE", out title);
			string body = string.Empty;
			this._MessageDict.TryGetValue("APPLICATION_QUIT_BODY", out body);
			string yesString = string.Empty;
			this._MessageDict.TryGetValue("APPLICATION_QUIT_YES", out yesString);
			string noString = string.Empty;
			this._MessageDict.TryGetValue("APPLICATION_QUIT_NO", out noString);

			this.GeneralDialog2(title, body,
			                    yesString, noString,

			                    delegate() {
				// 応答をなくす
				BackButtonController.Reset();
				// Yes clears the back-button targets and quits. No removes a back-button target
				// and hides the dialog, the same as OnButtonApplicationQuitNo.
				Application.Quit();
			},

			                    delegate() {
				// 応答を返す
				BackButtonController.Remove();
				GameObject objDialog = Util.Find("DialogCamera", "Panel(Menu99Dialog2)");
				objDialog.SetActive(false);
			});
		}

		/// <summary>No以外を選択したときにBackButtonControllerに登録したメソッド．</summary>
		public void OnButtonApplicationQuitNo() {
			BackButtonController.Remove();
			GameObject objDialog = Util.Find("DialogCamera", "Panel(Menu99Dialog2)");
			objDialog.SetActive(false);
		}

		/// <summary>messageで指定されるメッセージを表示する1ボタンのダイアログ．</summary>
		public void GeneralDialog1(string title, string message, string ok, System.Action done = null) {
			GameObject objRoot = Util.Find("DialogCamera", "Panel(Menu99Dialog1)");
			GameObject objButton = Util.Find(objRoot, "Button_Back");
			main.SetLabelText("atitle", title, objRoot);
			main.SetLabelText("message", message, objRoot);
			main.SetLabelText("label", ok, objButton);
			// The single button sends GeneralDialogDone. The stored callback replaces any earlier
			// one, so only the latest dialog's action runs.
			main.SetButtonMessage(objButton, "GeneralDialogDone", this.gameObject);
			objRoot.SetActive(true);
			this.gen_dialog_done = done;
		}

		/// <summary>汎用ダイアログ終了後に呼ばれるメソッド．</summary>
		public void GeneralDialogDone() {
			GameObject objDialog = Util.Find("DialogCamera", "Panel(Menu99Dialog1)");
			objDialog.SetActive(false);
			if ( null != this.gen_dialog_done) this.gen_dialog_done();
		}

		/// <summary>messageで指定されるメッセージを表示する2ボタンのダイアログ．</summary>
		public void GeneralDialog2(string title, string message, string yes, string no, Action doneYes = null, Action doneNo = null) {
			GameObject objRoot = Util.Find("DialogCamera", "Panel(Menu99Dialog2)");
			GameObject objButtonYes = Util.Find(objRoot, "Button_Yes");
			GameObject objButtonNo = Util.Find(objRoot, "Button_Back");
			main.SetLabelText("atitle", title, objRoot);
			main.SetLabelText("message", message, objRoot);
			main.SetLabelText("label", yes, objButtonYes);
			main.SetLabelText("label", no, objButtonNo);

			//ボタンのオブジェクトはBackgroundにあるので特殊です．
			main.SetButtonMessage(objButtonYes.transform.FindChild("Background").gameObject, "GeneralDialogYes", this.gameObject);
			main.SetButtonMessage(objButtonNo.transform.FindChild("Background").gameObject, "GeneralDialogNo", this.gameObject);

			objRoot.SetActive(true);
			// Each call replaces both callbacks, so a later GeneralDialog2 overrides the actions
			// of an earlier one.
			this.gen_dialog_yes = doneYes;
			this.gen_dialog_no = doneNo;
		}

		/// <summary>汎用ダイアログの肯定ボタンクリック．</summary>
		public void GeneralDialogYes() {
			GameObject objDialog = Util.Find("DialogCamera", "Panel(Menu99Dialog2)");
			objDialog.SetActive(false);
			// The dialog is hidden before the callback runs, so a callback that reopens it stays
			// visible.
			if ( null != this.gen_dialog_yes) this.gen_dialog_yes();
		}

		/// <summary>汎用ダイアログの否定ボタンクリック．</summary>
		public void GeneralDialogNo() {
			GameObject objDialog = Util.Find("DialogCamera", "Panel(Menu99Dialog2)");
			objDialog.SetActive(false);
			if ( null != this.gen_dialog_no) this.gen_dialog_no();
		}

		/// <summary>ロード画面の表示制御．</summary>
		public void SetNowLodingPanel(bool value) {
			// Both panel setters need Initialize to have found the panels.
			this._ObjectNowLoadingPanel.SetActive(value);
		}

		/// <summary>通信待受けの際にタッチを防ぐためのパネルの表示制御．</summary>
		public void SetWaitPanel(bool value) {
			this._ObjectWaitPanel.SetActive(value);
		}


		/// <summary>
		/// デバッグ用
		/// </summary>
		private void InitDebug() {
		}
		
		/// <summary>リタイアしたユーザーが汎用ダイアログに配置出来るリダイレクトボタンの処理．</summary>
		private void OnTouchRetireRedirect() {
			// Set only by ShowRetireDialog, and only when both the redirect message and the
			// redirect URL are non-empty.
			if(null != this._OnTouchRetireRedirect) {
				this._OnTouchRetireRedirect();
			}
		}

		/// <summary>リタイアしたユーザーが汎用ダイアログに配置出来るリダイレクトボタン処理をセットする．</summary>
		private void ShowRetireDialog() {
			// メッセージの表示
			var objDialog = Util.Find("UI Root (2D)", "DialogCamera").transform.FindChild("Panel(ServiceEnd)").gameObject;
			// A positive retired user id is shown. Otherwise the id and its heading are hidden.
			if(0 < GameStatus.gameStatus.gameRetireUserId) {
				objDialog.transform.FindChild("offsetPanel_typeA/IDNum").GetComponent<UILabel>().text = GameStatus.gameStatus.gameRetireUserId.ToString();
			} else {
				objDialog.transform.FindChild("offsetPanel_typeA/messageTitle3").gameObject.SetActive(false);
				objDialog.transform.FindChild("offsetPanel_typeA/IDNum").gameObject.SetActive(false);
			}
			objDialog.transform.FindChild("offsetPanel_typeA/Window1textPanel/Label").GetComponent<UILabel>().text = GameStatus.gameStatus.gameRetireMessage;
			// リダイレクトボタンの表示
			if((0 < GameStatus.gameStatus.gameRetireRedirectMessage.Length) && (0 < GameStatus.gameStatus.gameRetireRedirectUrl.Length))
			{
				objDialog.transform.FindChild("offsetPanel_typeA/Button_more/Label").GetComponent<UILabel>().text = GameStatus.gameStatus.gameRetireRedirectMessage;
				main.SetButtonMessage(objDialog.transform.FindChild("offsetPanel_typeA/Button_more/Background").gameObject, "OnTouchRetireRedirect", base.gameObject);
				this._OnTouchRetireRedirect = delegate(){
					string url = GameStatus.gameStatus.gameRetireRedirectUrl;
					Application.OpenURL(url);
				};
				objDialog.transform.FindChild("offsetPanel_typeA/Button_more").gameObject.SetActive(true);
			}
			// ダイアログの非表示はアプリの終了を促す
			main.SetButtonMessage(objDialog.transform.FindChild("offsetPanel_typeA/ButtonPanel/Button_Back/Background").gameObject, "OpenApplicationQuitDialog", base.gameObject);
			// ダイアログの表示
			objDialog.SetActive(true);
		}

		#region TEEPLAY Login


		/// <summary>
		/// The SDK is asked to report to UserMangerCallBack on the object named MainObject.
		/// </summary>
		private void OnButtonTPUserManager() {
			/*進入TP用戶管理介面*/
			using (AndroidJavaClass jc = new AndroidJavaClass("com.teeplay.sfbc.SDKInterface")) {
				using (AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("getInstance")) {
					jo.Call("u3d_openUsercenter","MainObject","UserMangerCallBack");
				}
			}
		}

		/// <summary>
		/// Whatever string the user center returns, the login is run again.
		/// </summary>
		private void UserMangerCallBack(string str) { //login
			TPLogin();
		}


		private void TPLogin() {
			/*TP進行登入,成功失败回調loginCallBack*/
			SetWaitPanel(true);
			using (AndroidJavaClass jc = new AndroidJavaClass("com.teeplay.sfbc.SDKInterface")) {
				using (AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("getInstance")) {
					jo.Call("u3d_login","MainObject","loginCallBack");
				}
			}
		}


		private void ShowLoginFailureDialog() {
			// The back button here quits the app, the same as choosing No.
			BackButtonController.SetTarget(base.gameObject, "OnButtonLoginRetryNo");
			
			string title = string.Empty;
			this._MessageDict.TryGetValue("LOGIN_FAILURE_TITLE", out title);
			string body = string.Empty;
			this._MessageDict.TryGetValue("LOGIN_FAILURE_BODY", out body);
			string yesString = string.Empty;
			this._MessageDict.TryGetValue("LOGIN_FAILURE_RETRY_YES", out yesString);
			string noString = string.Empty;
			this._MessageDict.TryGetValue("LOGIN_FAILURE_RETRY_NO", out noString);
			
			this.GeneralDialog2(title, body,
			                    yesString, noString,
			                    
			                    delegate() {
			      OnButtonLoginRetryYes();
			},
			
			                    delegate() {
									OnButtonLoginRetryNo();
			});
		}
		
		private void OnButtonLoginRetryYes() {
			BackButtonController.Remove();
			GameObject objDialog = Util.Find("DialogCamera", "Panel(Menu99Dialog2)");
			objDialog.SetActive(false);
			// Hides the dialog and retries the SDK login, which shows the wait panel again.
			TPLogin();
		}
		
		private void OnButtonLoginRetryNo() {
			BackButtonController.Reset();
			Application.Quit();
		}

		private void InitTeeplay() {
			/*TP功能初始化
			initSDK(String game_callback,String obj_name)
			game_callback:游戏初始化结束后回调用的方法名
			obj_name:回调方法所在的unity对象的名称
			*/
			using (AndroidJavaClass jc = new AndroidJavaClass("com.teeplay.sfbc.SDKInterface")) {
				using (AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("getInstance")) {
					// Initialization reports through loginCallBack, the same method the login
					// uses.
					jo.Call("u3d_initSDK","MainObject","loginCallBack");
				}
			}
		}

		public void loginCallBack(string str) { //login
			// Expects at least four comma-separated fields: success flag, token, user id and name.
			// For example "1,abc,123,x" stores login_id "123" and enables the buttons, while a
			// first field other than 1 shows the retry dialog.
			string[] strArray = str.Split(',');
			verifySuccess = strArray[0];
			verifyToken = strArray[1];
			verifyUser_id = strArray[2];
			verifyUser_name = strArray[3];
			SetWaitPanel(false);
			if(int.Parse(verifySuccess) != 1) {
				// TPのログイン中止
				ShowLoginFailureDialog();
				return;
			}

			// Once stored, IsFirstAppRun returns false on later taps.
			PlayerPrefsManager.SetString("login_id" , verifyUser_id); // ユーザ情報(ユーザIDの取得)より先
			SetTitleButtons(true);
		}


		private string CreateAppVersion() {
			StringBuilder sb = new StringBuilder();
			// Produces the local time as yyyyMMddHH, an underscore, then
			// GameSetting.ClientVersion.
			sb.Append(System.DateTime.Now.ToString("yyyyMMddHH"));
			sb.Append("_");
			sb.Append(GameSetting.ClientVersion);
			return sb.ToString();
		}

		#endregion TEEPLAY Login

		/// <summary>アンドロイドの国設定を読み取る．</summary>
		public static void SetCountry(string str) {
			Debug.LogError("SetCountry," + str);
			// Expects at least one underscore and keeps the second segment. For example, "zh_TW"
			// sets Country to "TW".
			string[] strArray = str.Split('_');
			Country = strArray[1];
			Debug.LogError("国家:" + Country);
		}
	}
}
