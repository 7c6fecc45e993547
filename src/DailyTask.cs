/*
 * Shows one daily task row in the mission list and handles its button. init fills the fixed labels
 * and calls Refresh, which shows progress and sets the button's sprite, caption and handler from
 * the task's state. The button then calls onToTask, which opens the screen that fits the task id,
 * or onGetItem, which claims the reward with a web request and then rebuilds the daily panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Sollavo.Lib.Web.Api;
using UnityEngine;

/// <summary>
/// Inherits DailyTaskManage, so it shares that class's static task dictionaries.
/// </summary>
public class DailyTask : DailyTaskManage
{

    /// <summary>
    /// Must be set before init; DailyTaskManage.initDailyTask assigns it right before calling init.
    /// </summary>
    public DailyTaskManage.DailyTaskData dailyTaskData;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void init()
    {
        transform.Find("task_name").GetComponent<UILabel>().text = dailyTaskData.task_name;
        transform.Find("exp").GetComponent<UILabel>().text = "EXP:" + dailyTaskData.exp;
        transform.Find("task_description").GetComponent<UILabel>().text = dailyTaskData.task_description;
        transform.Find("call_pictures").GetComponent<UISlicedSprite>().spriteName = dailyTaskData.image;
        transform.Find("task_description2").GetComponent<UILabel>().text = MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "daily_point") + ":" + dailyTaskData.active_point;
        Refresh();
    }

    public void Refresh()
    {
        // Progress reads, for example, "...:2/5"; finish counts above demand_times have already
        // been clamped on load.
        transform.Find("task_name2").GetComponent<UILabel>().text = MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "progess") + ":" + dailyTaskData.task_finish_number + "/" + dailyTaskData.demand_times;
        GameObject diamond = Util.Find(gameObject, "Diamond", true);
        UIButtonMessage button = diamond.GetComponent<UIButtonMessage>();
        // Targeting this row's own object makes the functionName set below call onToTask or
        // onGetItem on this component.
        button.target = gameObject;
        // Three states: claimed shows the overlay and "Receive3" and leaves functionName as it is;
        // 2 of 5 gives "Receive1" with onToTask; 5 of 5 gives "Receive2" with onGetItem.
        if (dailyTaskData.is_receive == 1)
        {
            transform.Find("SlicedSprite (bk)").gameObject.SetActive(true);
            transform.Find("Diamond/Background").GetComponent<UISlicedSprite>().spriteName = "Receive3";
            transform.Find("Diamond/messageTitle").GetComponent<UILabel>().text = MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "item_got");
        }
        else
        {
            if (dailyTaskData.task_finish_number < dailyTaskData.demand_times)
            {
                transform.Find("Diamond/Background").GetComponent<UISlicedSprite>().spriteName = "Receive1";
                transform.Find("Diamond/messageTitle").GetComponent<UILabel>().text = MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "to_task");
                button.functionName = "onToTask";
            }
            else
            {
                transform.Find("Diamond/Background").GetComponent<UISlicedSprite>().spriteName = "Receive2";
                transform.Find("Diamond/messageTitle").GetComponent<UILabel>().text = MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "get_item");
                button.functionName = "onGetItem";

            }
        }
    }

    public void onToTask()
    {
        // The go-to state is started before jumping so the target screen opens from that state.
        StartCoroutine(main.mainObj.startStateConstant((int)StateConstant.CLICK_GOTO_BUTTON));
        // Clears any wait panel before the screen changes.
        WebUtil.SetWaitPanel(false);
        // Task ids with no case, and ids 2006 and 1011, navigate nowhere, though the go-to state
        // has still been started.
        switch (dailyTaskData.task_id)
        {
            case 1001: //首次进入街机3课3
            case 1002: //首次进入街机4课3
            case 1009: //完成3课3n次
            case 2001: //完成3课3n次
            case 2002: //完成4课3n次
            case 2003: //三课三完成n款3≦LV≦5难度
            case 2004: //四课三完成n款3≦LV≦5难度
                //跳街机3课3、街机4课3
                main.mainObj.GetComponent<SollavoQuest.Quest2>().OnShowArcadeSelect();
                break;
            case 1003: //首次进入挑战3课3
            case 1004: //首次进入挑战4课3    
                //跳挑战3课3,挑战4课3
                main.mainObj.GetComponent<SollavoQuest.Quest2>().OnShowSpecialSelect();
                break;
            case 1005: //完胜大会n次
            case 2005: //1课1的1胜
                //跳大会页面
                main.mainObj.OnButtonTaikai();
                break;
            case 1006: //首次进入BR页面
                //跳BR地图
                main.mainObj.OnButtonBattleRoad();
                break;
            case 1008: //在扭蛋抽n次
                //跳扭蛋页
                main.mainObj.OnButtonGacha();
                break;
            case 1010: //首次进入好友页
                //跳好友
                main.mainObj.OnButtonFriend();
                break;
            case 2006: //和3个不同的人进行1课1
                break;
            case 1007: //首次进入我的卡组
            case 1013: //选择其他卡组
                //跳我的卡组
                main.mainObj.OnButtonDeck();
                break;
            case 1011: //所有台子都完成一次
                break;
            case 1012: //回复20体力
                //跳商店
                main.mainObj.OnButtonShopRecoverSP();
                break;
        }
    }

    public void onGetItem()
    {
        StartCoroutine(LoadDailyActivePoint());
    }

    public IEnumerator LoadDailyActivePoint()
    {
        int code = 0;
        WebUtil.SetWaitPanel(true);
        // The claim is keyed by both the user's task record id and the task id.
        WebFunc.DailyActivePoint(dailyTaskData.user_daily_task_id, dailyTaskData.task_id);
        // Yields one frame at a time until the request finishes.
        while (WebUtil.WaitCheck(true))
        {
            yield return 0;
        }

        // A code above 0 shows the matching error dialog; the wait panel is hidden either way.
        code = WebUtil.ResponseData(GetDailyList);
        if (code > 0)
        {
            WebUtil.SetWaitPanel(false);
            main.SetErrorDialog(WebFunc.GetError(code));
        }
        else
        {
            WebUtil.SetWaitPanel(false);
        }



        // The panel is rebuilt on success and on error alike, so the row's state comes from the
        // reloaded data.
        main.mainObj.ShowDailyTask();
    }

    /// <summary>
    /// Only the code is read; the other fields of the reply are ignored.
    /// </summary>
    private int GetDailyList(string json)
    {
        DailyResult res = JsonUtil.ToObject<DailyResult>(json);
        return res.code;
    }

    public class DailyResult : JsonData
    {
        public DateTime datetime;
        public string result;
        public int code;
        public string client_version;
        public string resource_version;
    }
}
