/*
 * Builds and runs a market screen whose item lists come from web requests. InitMenu takes the
 * "Anchor" subtree out of the scene object "MarketRoot" and moves it under the menu anchor. It
 * then fills the labels, points the side menu buttons at this object, registers the button
 * handlers and loads the first tab. A tab change restyles the tab buttons, clears the grid and
 * starts a coroutine that sends a request, polls until it ends and passes the JSON to a parser
 * that fills the grid with item boxes. The person-list parser derives refresh_count, and
 * OnButtonRefresh checks that value against the VIP limit and a gem price before asking for a new
 * list. Destroying this object removes the moved UI tree and hands the side menu back to
 * MainObject.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace MeldeFen
{
    /// <summary>
    /// Handlers such as OnButtonBack and OnButtonBest are private and are reached only by the
    /// method names passed as strings to SetButtonMessage and BackButtonController, so renaming one
    /// needs the matching string changed too.
    /// </summary>
    public class BlackMarket : MonoBehaviour
    {
        /// <summary>
        /// Root of the market UI after InitMenu moves it under the menu anchor; almost every lookup
        /// in this class goes through it, so InitMenu must run before anything else here.
        /// </summary>
        GameObject parentObj;
        private GameObject buyItemDialog;        // 购买等物品弹出窗
        private GameObject resultDialog;        // 结果弹出窗
        /// <summary>
        /// Parent of the three tab buttons; ChangeTab and ButtonLinkInit find the buttons under it
        /// by path.
        /// </summary>
        GameObject tabItem;
        /// <summary>
        /// Taken from the same "ScrollList/UIGrid" object as grid.
        /// </summary>
        ScrollPage scrollPage;
        private System.TimeSpan timeleft;
        // 页面类型
        private enum MARKET_TYPE
        {
            MARKET_TYPE_BAST = 0x00,        // 每日特惠
            MARKET_TYPE_LIMIT = 0x01,       // 限时特惠
            MARKET_TYPE_UNIONS = 0x02,      // 工会特惠
        };

        /// <summary>
        /// Tab currently shown; the tab handlers compare against it to ignore a click on the active
        /// tab, and OnButtonRefresh switches on it.
        /// </summary>
        private MARKET_TYPE marketType;

        private int selectPageId;

        // Item Prefab
        private GameObject itemPrefab;

        /// <summary>
        /// Holds the item boxes; the parsers add children under it and ClearItemList destroys them.
        /// </summary>
        private UIGrid grid;

        private bool isUpdate;

        // Use this for initialization
        void Start()
        {
        }

        /// <summary>
        /// Unity calls Awake before Start and Update, so the prefab is loaded before any list
        /// response can create items from it.
        /// </summary>
        void Awake()
        {
            itemPrefab = Util.ResourceLoad<GameObject>("Prefab/Market/marketItem");
        }

        // Update is called once per frame
        void Update()
        {
            // Rewrites the five coin counts every frame from UserData, so a change to battleCoin
            // appears on screen without a call from the purchase code; it reads under parentObj,
            // so it relies on InitMenu having run.
            updateCoin();
        }

        /// <summary>
        /// parentObj now sits under the menu anchor rather than under this object, so it is
        /// destroyed here explicitly; otherwise the market UI would stay after this component is
        /// gone.
        /// </summary>
        void OnDestroy()
        {
            // 创建したオブジェクトを削除
            UnityEngine.Object.Destroy(parentObj);

            // Points the side menu buttons back at MainObject, since they were aimed at this
            // object, which is being destroyed.
            ResetSideMenu();
        }

        // メニュー初期化
        void InitMenu()
        {
            // レイアウト用オブジェクト
            GameObject oldObject = GameObject.Find("MarketRoot");
            // New parent for the market UI, looked up under main.objectUIRoot2D.
            GameObject menuAnchor = Util.Find(main.objectUIRoot2D, "Anchor(Menu)", true);

            // インスタンス化
            parentObj = Util.Find(oldObject, "Anchor", true);
            // The two dialogs start hidden; ShowBuyItemDialog later fills the buy dialog and shows
            // it.
            buyItemDialog = Util.Find(parentObj, "BuyItemDialog", true);
            buyItemDialog.SetActive(false);
            resultDialog = Util.Find(parentObj, "BuyResultDialog", true);
            resultDialog.SetActive(false);
            // The market background is turned on here.
            Util.Find(parentObj, "Panel(Market)/Background", true).SetActive(true);
            tabItem = Util.Find(parentObj, "Panel(Market)/TabItems", true);
            scrollPage = Util.Find(parentObj, "Panel(Market)/ScrollList/UIGrid", true).GetComponent<ScrollPage>();
            // scrollPage and grid are two components on one object found by the same path.
            grid = Util.Find(parentObj, "Panel(Market)/ScrollList/UIGrid", true).GetComponent<UIGrid>();

            // After this move the UI keeps working once MarketRoot is destroyed; zeroing the local
            // position places it at the anchor's origin.
            parentObj.transform.parent = menuAnchor.transform;
            parentObj.transform.localPosition = Vector3.zero;

            // 使った方はもう必要ないのでいらないオブジェクトを削除
            UnityEngine.Object.Destroy(oldObject);

            // 表示用のテキストを初期化
            SetLabel();

            // 固定のメニュー位置を変更
            ChangeSideMenu();

            // 页面类型初期化
            SetMarketType(MARKET_TYPE.MARKET_TYPE_BAST);

            // 页面标签初期化
            ChangeTab(marketType);

            // ボタンイベントを登録
            ButtonLinkInit();

            // Runs last because it needs the coin slots under parentObj. Above it, SetMarketType
            // must run before ChangeTab(marketType), since it is the call that sets marketType.
            initCoin();
        }


        // 表示用のテキストを初期化
        void SetLabel()
        {
            // タイトル
            main.SetLabelText("Panel(Title)/aLabel_menuTitle", MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "market_title_1"), parentObj);
            // Each call finds a label by its path under the given root and fills it from a
            // MasterMessage key, so these paths must match the prefab hierarchy.
            main.SetLabelText("Panel(Title)/aLabel_menuTitle2", MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "market_title_2"), parentObj);

            // 按钮名
            main.SetLabelText("Panel(Market)/TabItems/Button_Best/Label", MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "market_tab_best"), parentObj);
            // The tab captions; ChangeTab later recolours these same labels.
            main.SetLabelText("Panel(Market)/TabItems/Button_Limit/Label", MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "market_tab_limit"), parentObj);
            main.SetLabelText("Panel(Market)/TabItems/Button_Unions/Label", MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "market_tab_unions"), parentObj);

            // 弹出窗口
            main.SetLabelText("Message/message1", MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "market_dialog_message_1"), buyItemDialog);
            // Button_B is cancel and Button_A confirm, matching the handlers that
            // ShowBuyItemDialog binds.
            main.SetLabelText("Button_B/Label", MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "cancel"), buyItemDialog);
            main.SetLabelText("Button_A/Label", MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "market_button_ok"), buyItemDialog);

            // 结果弹出窗
            main.SetLabelText("Button_A/Label", MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "market_button_ok"), resultDialog);
            // The result dialog reuses the confirm caption of the buy dialog.
            main.SetLabelText("Title/bottom", MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "market_dialog_title"), resultDialog);
        }

        // ボタンを押した時の挙動を登録
        void ButtonLinkInit()
        {
           
            // 戻るボタンの挙動を設定
            BackButtonController.Reset();
            // Reset clears any earlier target before the back action is routed to OnButtonBack on
            // this object.
            BackButtonController.SetTarget(this.gameObject, "OnButtonBack");

            GameObject obj = Util.Find(parentObj, "Panel(Title)/Button_Back/Background", true);
            // The on-screen back button calls the same handler as the back action above, so both
            // leave the screen the same way.
            main.SetButtonMessage(obj, "OnButtonBack", this.gameObject);
            //  Best
            main.SetButtonMessage(Util.Find(tabItem, "Button_Best", true), "OnButtonBest", this.gameObject);
            //  Limit
            main.SetButtonMessage(Util.Find(tabItem, "Button_Limit", true), "OnButtonLimit", this.gameObject);
            //  Unions
            main.SetButtonMessage(Util.Find(tabItem, "Button_Unions", true), "OnButtonUnions", this.gameObject);
            //  刷新按钮
            main.SetButtonMessage(Util.Find(parentObj, "Panel(Market)/ButtonRefresh", true), "OnButtonRefresh", this.gameObject);

            // Sets a value of 1 on the ScrollPage of the grid and moves it to position 0 without
            // easing.
            scrollPage.SetBannerNum(1);
            scrollPage.SetPosSuddenly(0);
        }

        // 刷新弹出人物信息
        IEnumerator RefreshPersonList()
        {
            // Stays 0 when the response parses and reports success.
            int code = 0;

            // The wait panel stays up from the request until the response is handled, then is
            // hidden on both outcomes.
            WebUtil.SetWaitPanel(true);
            // 弹出人物信息
            WebFunc.MarketPersionRefresh();

            // レスポンスがあるか誤認識なので1/30秒後に再チェック
            while (WebUtil.WaitCheck(true))
            {
                // Yields one frame per check until WaitCheck reports that the request is no longer
                // pending.
                yield return 0;
            }

            // 认识成功
            code = WebUtil.ResponseData(GetPresonItemList);
            WebUtil.SetWaitPanel(false);

            if (code != 0)
            {
                // Unlike the list coroutines, this passes the text from WebFunc.GetError and does
                // not wait for the dialog to close.
                main.SetErrorDialog(WebFunc.GetError(code));
            }
            else 
            {
                // Started as its own coroutine and not awaited, so this coroutine ends before the
                // user data update finishes.
                StartCoroutine(WebUtil.UpdateUserDataWait(true));
            }

            // SetMarketType and OnButtonRefresh start these coroutines without reading the value
            // they yield.
            yield return code;
        }

        // 取得个人物品列表
        IEnumerator GetMarketPresonItemList()
        {
            // Runs the same request, wait and parse cycle as RefreshPersonList, but for the
            // initial person list.
            WebUtil.SetWaitPanel(true);

            // 弹出人物信息
            WebFunc.MarketPersonList();

            // レスポンスがあるか誤認識なので1/30秒後に再チェック
            while (WebUtil.WaitCheck(true))
            {
                yield return 0;
            }

            // 认识成功
            int code = WebUtil.ResponseData(GetPresonItemList);


            // On failure it hides the panel, shows the error, waits until the error dialog closes,
            // then ends without yielding the code.
            if (code != 0)
            {
                WebUtil.SetWaitPanel(false);
                main.SetErrorDialog(code);

                // ダイアログが消えるまで待機
                while (main.ErrorDialogState)
                {
                    yield return 0;
                }
                yield break;
            }
            // The panel is hidden here on the success path only, because the failure branch has
            // already hidden it.
            WebUtil.SetWaitPanel(false);

            yield return code;
        }

        // 人物列表内容
        int GetPresonItemList(string json)
        {
            // The grid is cleared and rebuilt only when the response code is 0; on any other code
            // the items already shown stay.
            BlackMarketePresonItem response = JsonUtil.ToObject<BlackMarketePresonItem>(json);
            if (response.code == 0)
            {
                ClearItemList();

                // 刷新消耗宝石数
                MasterDB.VIPInfo vipInfo = MasterDB.GetVIPInfoById(UserData.userData.info.user_vip);
                // refresh_count becomes the number of the next refresh. Example: a VIP limit of 3
                // with 2 refreshes left gives 3+1-2=2. OnButtonRefresh blocks refreshes once
                // this value exceeds the VIP limit.
                refresh_count = vipInfo.refresh_market_count + 1 - response.refresh_count;
                // Price key built from VIP level, refresh number and a fixed 4; for VIP 2 and
                // refresh_count 2 the key is "2_2_4".
                String priceId = String.Format("{0}_{1}_{2}", UserData.userData.info.user_vip, refresh_count, 4);
                MasterDB.VIPSPBPInfo spbpInfo = MasterDB.GetVIPSPBPInfoById(priceId);
                // The cost label is looked up if a price row exists or refreshes remain, but its
                // text changes only when a price row exists; otherwise it keeps its earlier text.
                if ((spbpInfo != null) || (response.refresh_count > 0))
                {
                    UILabel refreshCost = Util.GetComponent<UILabel>(Util.Find(parentObj, "Panel(Market)/ButtonRefresh/gemNum", true), true);
                    if (spbpInfo != null)
                    {
                        refreshCost.text = string.Format("{0}", spbpInfo.buy_used_gem);
                    }
                }

                // One item box per entry; an empty list leaves the grid empty after the clear
                // above.
                foreach (var data in response.presonMarketList)
                {
                    CreatePresonMarketItem(grid.gameObject, data);
                }

                isUpdate = false;
            }

            // Runs on both success and failure, returning the grid to a fixed local position and
            // asking UIGrid to lay its children out again.
            grid.gameObject.transform.localPosition = new Vector3(-231.5475f, 86.81364f, -1.0f);
            grid.repositionNow = true;
            // The server code goes back through ResponseData; 0 means the list was rebuilt.
            return response.code;
        }

        void CreatePresonMarketItem(GameObject tableObj, BlackMarketPresonItemInfo info)
        {
            GameObject obj = UnityEngine.Object.Instantiate(itemPrefab);
            // The name joins position, goods id, name and price; position 2, id 101, name "Gem"
            // and price 50 give "item:2:101:Gem:50".
            obj.name = string.Format("item:{0}:{1}:{2}:{3}", info.position, info.goods_id, info.goods_name, info.goods_price);
            obj.transform.parent = tableObj.transform;
            // A placeholder position; the grid's reposition pass, requested by the parser, lays
            // the item out.
            obj.transform.localPosition = Vector3.one;
            obj.transform.localScale = Vector3.one;

            BlackMarketePresonItemBox itemBox = obj.AddComponent<BlackMarketePresonItemBox>();
            // The box gets its data and the buy dialog object, and SetParam is called only after
            // SetItemInfo has stored the data.
            itemBox.SetItemInfo(info, Util.Find(parentObj, "BuyItemDialog", true));
            itemBox.SetParam();

            UIPanel panel = Util.GetComponent<UIPanel>(obj, true);
            // Removes the UIPanel found on the new item, so the item falls under the panel of the
            // scroll list instead of its own.
            UnityEngine.Object.DestroyObject(panel);
        }

        IEnumerator GetMarketWorldItemList()
        {
            // Same request, wait and error-dialog cycle as GetMarketPresonItemList, but for the
            // world list.
            WebUtil.SetWaitPanel(true);

            // 弹出人物信息
            WebFunc.MarketWorldList();

            // レスポンスがあるか誤認識なので1/30秒後に再チェック
            while (WebUtil.WaitCheck(true))
            {
                yield return 0;
            }

            // 认识成功
            int code = WebUtil.ResponseData(GetWorldItemList);
            if (code != 0)
            {
                WebUtil.SetWaitPanel(false);
                main.SetErrorDialog(code);

                // ダイアログが消えるまで待機
                while (main.ErrorDialogState)
                {
                    yield return 0;
                }
                yield break;
            }
            WebUtil.SetWaitPanel(false);

            yield return code;
        }

        int GetWorldItemList(string json)
        {
            // Unlike the person parser this does not clear the grid, so it depends on
            // SetMarketType having cleared it before the request.
            BlackMarketWorldItem response = JsonUtil.ToObject<BlackMarketWorldItem>(json);
            if (response.code == 0)
            {
                foreach (var data in response.worldMarketList)
                {
                    CreateWorldMarketItem(grid.gameObject, data);
                }
            }

            // Same grid reset and relayout as the person parser, done whatever the response code.
            grid.gameObject.transform.localPosition = new Vector3(-231.5475f,86.81364f,-1.0f);
            grid.repositionNow = true;
            return response.code;
        }

        /// <summary>
        /// Builds a world entry the same way CreatePresonMarketItem builds a person entry, but with
        /// a BlackMarketWorldItemBox.
        /// </summary>
        void CreateWorldMarketItem(GameObject tableObj, BlackMarketeWorldItemInfo info)
        {
            GameObject obj = UnityEngine.Object.Instantiate(itemPrefab);
            obj.name = string.Format("item:{0}:{1}:{2}:{3}", info.position, info.goods_id, info.goods_name, info.goods_price);
            obj.transform.parent = tableObj.transform;
            obj.transform.localPosition = Vector3.one;
            obj.transform.localScale = Vector3.one;

            BlackMarketWorldItemBox itemBox = obj.AddComponent<BlackMarketWorldItemBox>();
            itemBox.SetItemInfo(info, Util.Find(parentObj, "BuyItemDialog", true));
            itemBox.SetParam();

            UIPanel panel = Util.GetComponent<UIPanel>(obj, true);
            UnityEngine.Object.DestroyObject(panel);
        }

        /// <summary>
        /// Fills the buy dialog with the item's name and gem price, rebinds its two buttons to this
        /// object on each call, then shows it.
        /// </summary>
        public void ShowBuyItemDialog(int price, string name)
        {
            GameObject obj = Util.Find(parentObj, "BuyItemDialog", true);
            main.SetLabelText("Message/name", name, obj);
            main.SetLabelText("Message/gemNum", price.ToString(), obj);

            // Button_A confirms through OnButtonBuyOk and Button_B closes through
            // OnButtonBuyCacel.
            main.SetButtonMessage(Util.Find(obj, "Button_A/Background", true), "OnButtonBuyOk", this.gameObject);
            main.SetButtonMessage(Util.Find(obj, "Button_B/Background", true), "OnButtonBuyCacel", this.gameObject);

            obj.SetActive(true);
        }

        void OnButtonBuyOk()
        {
        }

        void OnButtonBuyCacel()
        {
            // Hides the buy dialog again; the labels set by ShowBuyItemDialog are overwritten on
            // the next show.
            GameObject obj = Util.Find(parentObj, "BuyItemDialog", true);
            obj.SetActive(false);
        }

        // 删除物品列表
        void ClearItemList()
        {
            // Destroys each object GetAllChild returns for the grid; Unity defers Destroy to the
            // end of the frame, so the old items still exist while new ones are added in the same
            // frame.
            List<GameObject> children = Util.GetAllChild(grid.gameObject);
            foreach (var child in children)
            {
                GameObject.DestroyObject(child);
            }
        }

        /// <summary>
        /// Set by GetPresonItemList and read by OnButtonRefresh; it stays 0 until the first person
        /// list is parsed.
        /// </summary>
        private int refresh_count = 0;
        // 设定物品类型
        void SetMarketType(MARKET_TYPE type)
        {
            marketType = type;
            // Clearing before the request keeps items from the previous tab out of the new list.
            ClearItemList();

            switch (marketType)
            {
                case MARKET_TYPE.MARKET_TYPE_BAST:
                    {
                        StartCoroutine(GetMarketPresonItemList());
                    }
                    break;
                case MARKET_TYPE.MARKET_TYPE_LIMIT:
                    {
                        StartCoroutine(GetMarketWorldItemList());
                    }
                    break;
                case MARKET_TYPE.MARKET_TYPE_UNIONS:
                    {
                    }
                    break;
            }

        }

        // 改变页面标签
        void ChangeTab(MARKET_TYPE type)
        {
            UISprite sprite = null;
            UILabel label = null;

            // The chosen tab gets the "gachaTab06" background, a hidden arrow and a red label with
            // white effect; the other two get "gachaTab02", a shown arrow and a white label with
            // red effect.
            switch (type)
            {
                case MARKET_TYPE.MARKET_TYPE_BAST:
                    {
                        sprite = Util.GetComponent<UISprite>(Util.Find(tabItem, "Button_Best/Background", true), true);
                        sprite.spriteName = "gachaTab06";

                        Util.Find(tabItem, "Button_Best/Sprite (arrowTab)", true).SetActive(false);
                        label = Util.GetComponent<UILabel>(Util.Find(tabItem, "Button_Best/Label", true), true);
                        label.color = Color.red;
                        label.effectColor = Color.white;

                        sprite = Util.GetComponent<UISprite>(Util.Find(tabItem, "Button_Limit/Background", true), true);
                        sprite.spriteName = "gachaTab02";

                        Util.Find(tabItem, "Button_Limit/Sprite (arrowTab)", true).SetActive(true);
                        label = Util.GetComponent<UILabel>(Util.Find(tabItem, "Button_Limit/Label", true), true);
                        label.color = Color.white;
                        label.effectColor = Color.red;

                        sprite = Util.GetComponent<UISprite>(Util.Find(tabItem, "Button_Unions/Background", true), true);
                        sprite.spriteName = "gachaTab02";

                        Util.Find(tabItem, "Button_Unions/Sprite (arrowTab)", true).SetActive(true);
                        label = Util.GetComponent<UILabel>(Util.Find(tabItem, "Button_Unions/Label", true), true);
                        label.color = Color.white;
                        label.effectColor = Color.red;
                    }
                    break;
                // Same scheme as above, with Limit selected.
                case MARKET_TYPE.MARKET_TYPE_LIMIT:
                    {
                        sprite = Util.GetComponent<UISprite>(Util.Find(tabItem, "Button_Best/Background", true), true);
                        sprite.spriteName = "gachaTab02";

                        Util.Find(tabItem, "Button_Best/Sprite (arrowTab)", true).SetActive(true);
                        label = Util.GetComponent<UILabel>(Util.Find(tabItem, "Button_Best/Label", true), true);
                        label.color = Color.white;
                        label.effectColor = Color.red;

                        sprite = Util.GetComponent<UISprite>(Util.Find(tabItem, "Button_Limit/Background", true), true);
                        sprite.spriteName = "gachaTab06";

                        Util.Find(tabItem, "Button_Limit/Sprite (arrowTab)", true).SetActive(false);
                        label = Util.GetComponent<UILabel>(Util.Find(tabItem, "Button_Limit/Label", true), true);
                        label.color = Color.red;
                        label.effectColor = Color.white;

                        sprite = Util.GetComponent<UISprite>(Util.Find(tabItem, "Button_Unions/Background", true), true);
                        sprite.spriteName = "gachaTab02";

                        Util.Find(tabItem, "Button_Unions/Sprite (arrowTab)", true).SetActive(true);
                        label = Util.GetComponent<UILabel>(Util.Find(tabItem, "Button_Unions/Label", true), true);
                        label.color = Color.white;
                        label.effectColor = Color.red;
                    }
                    break;

                // Same scheme, with Unions selected; a new tab would need a case that styles all
                // the buttons.
                case MARKET_TYPE.MARKET_TYPE_UNIONS:
                    {
                        sprite = Util.GetComponent<UISprite>(Util.Find(tabItem, "Button_Best/Background", true), true);
                        sprite.spriteName = "gachaTab02";

                        Util.Find(tabItem, "Button_Best/Sprite (arrowTab)", true).SetActive(true);
                        label = Util.GetComponent<UILabel>(Util.Find(tabItem, "Button_Best/Label", true), true);
                        label.color = Color.white;
                        label.effectColor = Color.red;

                        sprite = Util.GetComponent<UISprite>(Util.Find(tabItem, "Button_Limit/Background", true), true);
                        sprite.spriteName = "gachaTab02";

                        Util.Find(tabItem, "Button_Limit/Sprite (arrowTab)", true).SetActive(true);
                        label = Util.GetComponent<UILabel>(Util.Find(tabItem, "Button_Limit/Label", true), true);
                        label.color = Color.white;
                        label.effectColor = Color.red;

                        sprite = Util.GetComponent<UISprite>(Util.Find(tabItem, "Button_Unions/Background", true), true);
                        sprite.spriteName = "gachaTab06";

                        Util.Find(tabItem, "Button_Unions/Sprite (arrowTab)", true).SetActive(false);
                        label = Util.GetComponent<UILabel>(Util.Find(tabItem, "Button_Unions/Label", true), true);
                        label.color = Color.red;
                        label.effectColor = Color.white;
                    }
                    break;
            }
        }

        // 固定のメニュー位置を変更
        void ChangeSideMenu()
        {
            // Changes only the target of each of the six side buttons and keeps its function name,
            // so their clicks reach handlers such as OnButtonTop and OnButtonMarket on this
            // object.
            UIButtonMessage button;
            button = Util.Find(main.objectPanelMenu00Menu, "Button0_top", true).GetComponent<UIButtonMessage>();
            button.target = this.gameObject;

            button = Util.Find(main.objectPanelMenu00Menu, "Button1_street", true).GetComponent<UIButtonMessage>();
            button.target = this.gameObject;

            button = Util.Find(main.objectPanelMenu00Menu, "Button2_Fighter", true).GetComponent<UIButtonMessage>();
            button.target = this.gameObject;

            button = Util.Find(main.objectPanelMenu00Menu, "Button3_Team", true).GetComponent<UIButtonMessage>();
            button.target = this.gameObject;

            button = Util.Find(main.objectPanelMenu00Menu, "Button4_Shop", true).GetComponent<UIButtonMessage>();
            button.target = this.gameObject;

            button = Util.Find(main.objectPanelMenu00Menu, "Button5_other", true).GetComponent<UIButtonMessage>();
            button.target = this.gameObject;
        }

        void ResetSideMenu()
        {
            // 开放固定的菜单位置变更
            GameObject mainObject = Util.Find(GameObject.Find("MainRoot"), "MainObject", false);

            // If MainObject is not found, the side buttons keep this object as their target.
            if (mainObject != null)
            {
                UIButtonMessage button;
                button = Util.Find(main.objectPanelMenu00Menu, "Button0_top", true).GetComponent<UIButtonMessage>();
                button.target = mainObject;

                // Only this button also gets its function name set again, to "OnButtonQuest"; the
                // others get back just their target.
                main.SetButtonMessage(Util.Find(main.objectPanelMenu00Menu, "Button1_street", true), "OnButtonQuest", mainObject);

                button = Util.Find(main.objectPanelMenu00Menu, "Button2_Fighter", true).GetComponent<UIButtonMessage>();
                button.target = mainObject;

                button = Util.Find(main.objectPanelMenu00Menu, "Button3_Team", true).GetComponent<UIButtonMessage>();
                button.target = mainObject;

                button = Util.Find(main.objectPanelMenu00Menu, "Button4_Shop", true).GetComponent<UIButtonMessage>();
                button.target = mainObject;

                button = Util.Find(main.objectPanelMenu00Menu, "Button5_other", true).GetComponent<UIButtonMessage>();
                button.target = mainObject;
            }
        }

        /// <summary>
        /// Each navigation handler tells main.mainObj to open the chosen screen, clears the grid
        /// and destroys this object, which leads to OnDestroy removing the UI and resetting the
        /// side menu.
        /// </summary>
        void OnButtonTop()
        {
            main.mainObj.OnButtonTop();
            ClearItemList();
            UnityEngine.Object.Destroy(this.gameObject);
        }

        void OnButtonQuest()
        {
            // Same pattern as OnButtonTop, for the quest screen.
            main.mainObj.OnButtonQuest();
            ClearItemList();
            UnityEngine.Object.Destroy(this.gameObject);
        }

        void OnButtonDeck()
        {
            // Same pattern, for the deck screen.
            main.mainObj.OnButtonDeck();
            ClearItemList();
            UnityEngine.Object.Destroy(this.gameObject);
        }

        void OnButtonDailyTask()
        {
            // Same pattern, for daily tasks.
            main.mainObj.OnButtonDailyTask();
            ClearItemList();
            UnityEngine.Object.Destroy(this.gameObject);
        }

        void OnButtonChallenge()
        {
            // Same pattern, for challenges.
            main.mainObj.OnButtonChallenge();
            ClearItemList();
            UnityEngine.Object.Destroy(this.gameObject);
        }

        void OnButtonBattleRoad()
        {
            // Same pattern, for the battle road.
            main.mainObj.OnButtonBattleRoad();
            ClearItemList();
            UnityEngine.Object.Destroy(this.gameObject);
        }

        void OnButtonGacha()
        {
            // Same pattern, for gacha.
            main.mainObj.OnButtonGacha();
            ClearItemList();
            UnityEngine.Object.Destroy(this.gameObject);
        }

        void OnButtonMarket()
        {
            // Same pattern, opening the market screen again through main.mainObj.
            main.mainObj.OnButtonMarket();
            ClearItemList();
            UnityEngine.Object.Destroy(this.gameObject);
        }

        public void OnButtonFighterRoad()
        {
        }
        /// <summary>
        /// Back leads to the top screen, the same as OnButtonTop.
        /// </summary>
        void OnButtonBack()
        {
            main.mainObj.OnButtonTop();
            ClearItemList();
            UnityEngine.Object.Destroy(this.gameObject);
        }

        void OnButtonBest()
        {
            // Returning early on the active tab avoids clearing the grid and sending the same
            // request again.
            if (marketType == MARKET_TYPE.MARKET_TYPE_BAST)
            {
                return;
            }
            // ChangeTab is passed the type directly, so it does not depend on marketType, which
            // SetMarketType updates next.
            ChangeTab(MARKET_TYPE.MARKET_TYPE_BAST);
            SetMarketType(MARKET_TYPE.MARKET_TYPE_BAST);
        }

        void OnButtonLimit()
        {
            if (marketType == MARKET_TYPE.MARKET_TYPE_LIMIT)
            {
                return;
            }
            // Same guard and order as OnButtonBest.
            ChangeTab(MARKET_TYPE.MARKET_TYPE_LIMIT);
            SetMarketType(MARKET_TYPE.MARKET_TYPE_LIMIT);
        }

        void OnButtonUnions()
        {
            if (marketType == MARKET_TYPE.MARKET_TYPE_UNIONS)
            {
                return;
            }
            // Same guard and order; SetMarketType starts no request for this type.
            ChangeTab(MARKET_TYPE.MARKET_TYPE_UNIONS);
            SetMarketType(MARKET_TYPE.MARKET_TYPE_UNIONS);
        }

        /// <summary>
        /// 刷新按钮是否能刷新判定
        /// </summary>
        void OnButtonRefresh()
        {
            // 刷新按钮
            if (refresh_count > MasterDB.GetVIPInfoById(UserData.userData.info.user_vip).refresh_market_count)
            {
                // 执行次数上限
                string text = MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "market_refresh_not_count");
                // The over-limit dialog gets its button caption from the "ACCEPT" code and runs as
                // a coroutine, so this method returns at once.
                string buttonText = MasterDB.GetMessageButtonByCode("ACCEPT");
                StartCoroutine(coShowDialog1(text, buttonText));
                return;
            }

            // This uses the same price key as the cost label. With no price row for this key,
            // spbpInfo is null and the gem check is left to the server, as the label keeps its text.
            String priceId = String.Format("{0}_{1}_{2}", UserData.userData.info.user_vip, refresh_count, 4);
            MasterDB.VIPSPBPInfo spbpInfo = MasterDB.GetVIPSPBPInfoById(priceId);
            // The gem shortage dialog is shown only when a price row exists and the user holds
            // fewer gems than it asks.
            if (spbpInfo != null && UserData.userData.info.gem < spbpInfo.buy_used_gem)
            {
                main.SetShortageGemDialog();
                return;
            }

            // Only the BAST tab sends a refresh request; for the other two the checks above run
            // and nothing is sent.
            switch (marketType)
            {
                case MARKET_TYPE.MARKET_TYPE_BAST:
                    {
                        StartCoroutine(RefreshPersonList());
                    }
                    break;
                case MARKET_TYPE.MARKET_TYPE_LIMIT:
                    {

                    }
                    break;
                case MARKET_TYPE.MARKET_TYPE_UNIONS:
                    {

                    }
                    break;
            }
        }

        /// <summary>
        /// ダイアログ
        /// </summary>
        /// <param name="text">テキスト内容</param>
        /// <param name="button">ボタンのテキスト</param>
        /// <returns></returns>
        IEnumerator coShowDialog1(string text, string button)
        {
            // Opens the dialog under the active "DialogCamera", then polls each frame until a
            // button is chosen before destroying it.
            DialogPanel1 dialog = DialogPanel1.ShowDialogBox(Util.FindActive("DialogCamera", true));
            dialog.messageText = text;
            dialog.SetButtonText(button);
            while (dialog.selectedButton == DialogPanel1.SELECT_BUTTON.None)
            {
                yield return 0;
            }

            // 創ったオブジェクトを破棄
            UnityEngine.Object.Destroy(dialog.gameObject);
        }


        /// <summary>
        /// Sets each coin slot's icon, scale and count once; updateCoin later changes only the
        /// counts.
        /// </summary>
        public void initCoin()
        {
            // Model 更新
            int coinCount = 0;

            // 魂石
            for (int i = 0; i < 5; ++i)
            {
                // Battle coins use ids 5003 to 5007, which map to the UI slots coin1 to coin5.
                // When an id is missing, TryGetValue sets coinCount to 0, so the label shows "X0".
                UserData.userData.info.battleCoin.TryGetValue(5003 + i, out coinCount);
                // The icon name comes from the currency image row for the same id as the count.
                MasterDB.CurrencyImage currencyImage = MasterDB.GetCurrencyImageById(5003 + i);
                UISprite icon = Util.Find(parentObj, "Panel(Market)/coin" + (i + 1) + "/Icon", true).GetComponent<UISprite>();
                icon.spriteName = currencyImage.image;
                icon.MakePixelPerfect();
                // Halves the x and y scale that MakePixelPerfect produced and sets z to 1.
                icon.transform.localScale = new Vector3(icon.transform.localScale.x / 2f, icon.transform.localScale.y / 2f, 1);
                // A count of 12 is shown as "X12".
                Util.Find(parentObj, "Panel(Market)/coin" + (i + 1) + "/txt", true).GetComponent<UILabel>().text = "X" + coinCount;

            }

        }

        /// <summary>
        /// Changes only the five count labels, leaving the icons set by initCoin.
        /// </summary>
        public void updateCoin()
        {
            int coinCount = 0;
            for (int i = 0; i < 5; ++i)
            {
                // On a missing id TryGetValue writes 0 into coinCount, so the value from the
                // previous slot never carries over.
                UserData.userData.info.battleCoin.TryGetValue(5003 + i, out coinCount);
                Util.Find(parentObj, "Panel(Market)/coin" + (i + 1) + "/txt", true).GetComponent<UILabel>().text = "X" + coinCount;
            }
        }

    }
}
