using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Controller of the main scene ("MainRoot/MainObject"): finds its panels, opens the screens and shows the shared
/// dialogs. The static helpers are used by every screen.
/// </summary>
public class main : MonoBehaviour
{
    public static main mainObj;
    public static GameObject objectUIRoot2D;
    public static GameObject objectPanelDailyMission;
    public static GameObject objectPanelMenu00Menu;

    /// <summary>
    /// True while the error dialog is open.
    /// </summary>
    public static bool ErrorDialogState;

    /// <summary>
    /// Screens that are a panel under the 2D root; opening one hides the others.
    /// </summary>
    private static readonly string[] SCREEN_PANELS =
    {
        "Panel(Top)", "Panel(Quest)", "Panel(Taikai)", "Panel(BattleRoad)", "Panel(Gacha)", "Panel(Friend)",
        "Panel(Deck)", "Panel(Shop)", "Panel(Challenge)", "Panel(Marathon)", "Panel(DailyMission)",
    };

    private static Action _GeneralDialogDone;

    public void Init()
    {
        mainObj = this;
        objectUIRoot2D = Util.Find(transform.parent.gameObject, "UI Root (2D)");
        objectPanelDailyMission = Util.Find(objectUIRoot2D, "Panel(DailyMission)");
        objectPanelMenu00Menu = Util.Find(objectUIRoot2D, "Panel(Menu00Menu)");
        OnButtonTop();
        SetNowLodingPanel(false);
    }

    /// <summary>
    /// Shows the screen's panel and hides the other screens.
    /// </summary>
    private void ShowScreen(string name)
    {
        foreach (string panel in SCREEN_PANELS)
        {
            Util.Find(objectUIRoot2D, panel).SetActive(panel == name);
        }
    }

    public void OnButtonTop()
    {
        ShowScreen("Panel(Top)");
    }

    /// <summary>
    /// Opens the quest screen at its mode selection.
    /// </summary>
    public void OnButtonQuest()
    {
        ShowScreen("Panel(Quest)");
        GetComponent<SollavoQuest.Quest2>().questState = SollavoQuest.QuestState.SELECT_MODE;
    }

    public void OnButtonTaikai()
    {
        ShowScreen("Panel(Taikai)");
    }

    public void OnButtonBattleRoad()
    {
        ShowScreen("Panel(BattleRoad)");
    }

    public void OnButtonGacha()
    {
        ShowScreen("Panel(Gacha)");
    }

    public void OnButtonFriend()
    {
        ShowScreen("Panel(Friend)");
    }

    public void OnButtonDeck()
    {
        ShowScreen("Panel(Deck)");
    }

    public void OnButtonShopRecoverSP()
    {
        ShowScreen("Panel(Shop)");
    }

    public void OnButtonChallenge()
    {
        ShowScreen("Panel(Challenge)");
    }

    public void OnButtonMarathon()
    {
        ShowScreen("Panel(Marathon)");
    }

    /// <summary>
    /// Opens the black market: its layout "MarketRoot" and the BlackMarket that builds the screen from it.
    /// </summary>
    public void OnButtonMarket()
    {
        ShowScreen(string.Empty);
        Util.ResourceInstantiate<GameObject>("Prefab/Market/MarketRoot").name = "MarketRoot";
        GameObject market = new GameObject("BlackMarket");
        market.transform.parent = transform;
        market.AddComponent<MeldeFen.BlackMarket>().SendMessage("InitMenu");
    }

    public void OnButtonDailyTask()
    {
        ShowDailyTask();
    }

    /// <summary>
    /// Opens the daily missions panel and loads its list.
    /// </summary>
    public void ShowDailyTask()
    {
        ShowScreen("Panel(DailyMission)");
        StartCoroutine(objectPanelDailyMission.GetComponent<DailyTaskManage>().LoadDailyTaskList(delegate() { }));
    }

    /// <summary>
    /// Reports a Sollavo.Lib.Web.Api.StateConstant code to the server and waits for the answer.
    /// </summary>
    public IEnumerator startStateConstant(int state)
    {
        yield return WebUtil.Send("user/state", "state", state);
    }

    /// <summary>
    /// The back key's way out of the marathon coin shortage dialog.
    /// </summary>
    public void OnButtonMarathonDialogNo()
    {
        BackButtonController.Remove();
        Util.Find(objectUIRoot2D, "Panel(GachaMarathon)").SetActive(false);
        Util.Find(objectUIRoot2D, "Panel(GachaDialogue)").SetActive(false);
        Util.Find(objectUIRoot2D, "Panel(Menu99Dialog1)").SetActive(false);
    }

    public static void SetLabelText(string path, string text, GameObject parent)
    {
        Util.Find(parent, path).GetComponent<UILabel>().text = text;
    }

    /// <summary>
    /// Makes a tap on obj send function to target.
    /// </summary>
    public static void SetButtonMessage(GameObject obj, string function, GameObject target)
    {
        UIButtonMessage button = Util.AddComponentIfNotExist<UIButtonMessage>(obj);
        button.target = target;
        button.functionName = function;
    }

    /// <summary>
    /// Shows the card on the given face.
    /// </summary>
    public static GameObject SetCardFace(GameObject cardFace, CardInfo cardInfo, bool isShowLevel)
    {
        cardFace.GetComponent<UISprite>().spriteName = "card_" + cardInfo.card_id;
        SetLabelText("Label", isShowLevel ? "Lv" + cardInfo.level + " " + cardInfo.name : cardInfo.name, cardFace);
        cardFace.SetActive(true);
        return cardFace;
    }

    public static void SetNowLodingPanel(bool value)
    {
        Util.Find(GameObject.Find("MainRoot"), "Anchor_Nowloading").SetActive(value);
    }

    /// <summary>
    /// The one-button dialog; done runs when its button is tapped.
    /// </summary>
    public static void GeneralDialog1(string title, string message, string ok, Action done = null)
    {
        GameObject objRoot = Util.Find(objectUIRoot2D, "Panel(Menu99Dialog1)");
        GameObject objButton = Util.Find(objRoot, "Button_Back");
        SetLabelText("atitle", title, objRoot);
        SetLabelText("message", message, objRoot);
        SetLabelText("label", ok, objButton);
        SetButtonMessage(objButton, "GeneralDialogDone", mainObj.gameObject);
        objRoot.SetActive(true);
        _GeneralDialogDone = done;
    }

    public void GeneralDialogDone()
    {
        Util.Find(objectUIRoot2D, "Panel(Menu99Dialog1)").SetActive(false);
        if (_GeneralDialogDone != null)
        {
            _GeneralDialogDone();
        }
    }

    public static void SetErrorDialog(string message)
    {
        ErrorDialogState = true;
        GeneralDialog1(string.Empty, message, MasterDB.GetMessageButtonByCode("ACCEPT"), delegate() { ErrorDialogState = false; });
    }

    public static void SetErrorDialog(int code)
    {
        SetErrorDialog(WebFunc.GetError(code));
    }

    public static void SetShortageGemDialog()
    {
        GeneralDialog1(string.Empty, MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "shortage_gem"), MasterDB.GetMessageButtonByCode("ACCEPT"));
    }

    public static void SetShortageFpDialog()
    {
        GeneralDialog1(string.Empty, MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "shortage_fp"), MasterDB.GetMessageButtonByCode("ACCEPT"));
    }

    public static void SetCardBoxFullDialog()
    {
        GeneralDialog1(string.Empty, MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "card_box_full"), MasterDB.GetMessageButtonByCode("ACCEPT"));
    }
}
