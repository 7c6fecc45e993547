/*
 * Loads the daily tasks and treasure chests from the server into static dictionaries and builds
 * the daily mission panel from them. LoadDailyTaskList is the entry point: it waits for the web
 * reply and parses it with GetDailyTaskList. It then calls initDailyTask and initTreasure even
 * when the code is an error, using whatever the dictionaries hold. initDailyTask creates one
 * DailyTask row per unclaimed task, totals the active points and draws them as digit sprites and a
 * clipped bar. initTreasure hands each chest to a Treasure slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class DailyTaskManage : MonoBehaviour
{
    /// <summary>
    /// The panel's "message" child, found and hidden in initDailyTask; clickMessage hides it again,
    /// so it needs initDailyTask to have run.
    /// </summary>
    public GameObject messageManage;
    /// <summary>
    /// Field names match the JSON keys of the server reply; is_receive of 1 means the reward has
    /// already been claimed.
    /// </summary>
    public class DailyTaskData
    {
        public int task_id;
        public int task_type;
        public int show_position;
        public string task_name;
        public string task_description;
        public int demand_times;
        public int active_point;
        public int exp;
        public string show_weekday;
        public string image;
        public string image_back;
        public int user_daily_task_id;
        public int task_finish_number;
        public int user_active_point;
        public int is_receive;
    }

    public class DailyTreasure
    {
        public int treasure_id;
        public int treasure_type;
        public int show_position;
        public string treasure_name;
        public string treasure_description;
        public int require_active_point;
        public int is_show;
        public string image;
        public string image_back;
        public int is_receive;
        public List<reward> reward_list;
    }
    public class reward
    {
        public long reward_id;
        public int reward_type;
        public int reward_amount;
    }

    //每日任务
    public static Dictionary<int, DailyTaskData> dailyTaskData = new Dictionary<int, DailyTaskData>();
    //宝箱
    public static Dictionary<int, DailyTreasure> dailyTreasure = new Dictionary<int, DailyTreasure>();

    /// <summary>
    /// Sum of user_active_point over all tasks, recomputed in initDailyTask.
    /// </summary>
    public static int activePoint;
    /// <summary>
    /// Count of tasks finished but not yet claimed, recomputed in initDailyTask.
    /// </summary>
    public static int TaskNum;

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

    }

    public IEnumerator LoadDailyTaskList(Action endAction)
    {
        int code = 0;
        WebUtil.SetWaitPanel(true);
        WebFunc.DailyTaskList();
        while (WebUtil.WaitCheck(true))
        {
            yield return 0;
        }

        // A code above 0 shows the error dialog; the panel is still built below from the data
        // already held.
        code = WebUtil.ResponseData(GetDailyTaskList);
        if (code > 0)
        {
            WebUtil.SetWaitPanel(false);
            main.SetErrorDialog(WebFunc.GetError(code));
        }
        else
        {
            WebUtil.SetWaitPanel(false);
        }

        main.objectPanelDailyMission.transform.Find("Label_AreaName").GetComponent<UILabel>().text = MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "daily_mission_title1");
        main.objectPanelDailyMission.transform.Find("Label_AreaName2").GetComponent<UILabel>().text = MasterMessage.GetMessage(MasterMessage.Situation.ChineseVer, "daily_mission_title2");

        initDailyTask();
        initTreasure();
        // One more yield after the build; endAction is then invoked and must not be null.
        yield return code;
        endAction();
    }

    public void initDailyTask()
    {
        // The old list is removed so that reloading does not stack a second list on the panel.
        if (main.objectPanelDailyMission.transform.Find("ScrollList"))
        {
            Destroy(main.objectPanelDailyMission.transform.Find("ScrollList").gameObject);
        }
        GameObject scrollList = Util.ResourceInstantiate<GameObject>("Prefab/Menu/ScrollList");
        scrollList.name = "ScrollList";
        scrollList.transform.parent = main.objectPanelDailyMission.transform;
        scrollList.transform.localScale = Vector3.one;
        scrollList.transform.localPosition = Vector3.zero;
        activePoint = 0;
        TaskNum = 0;
        foreach (DailyTaskData item in dailyTaskData.Values)
        {
            // Added before the claimed check, so claimed tasks still count toward the total.
            activePoint += item.user_active_point;
            //判断是否显示任务
            if (item.is_receive == 1)
            {
                continue;
            }
            GameObject task = Util.ResourceInstantiate<GameObject>("Prefab/Menu/Mission");
            // Relies on the clamp in GetDailyTaskList: a count of 7 against a demand of 5 was
            // stored as 5, so the equality still holds.
            if (item.task_finish_number == item.demand_times)
            {
                task.name = "0";
                TaskNum++;
            }
            else
            {
                task.name = item.task_id.ToString();
            }

            task.transform.parent = scrollList.transform.Find("ScrollList/UIGrid").transform;
            task.transform.localScale = Vector3.one;
            DailyTask dailyTask = task.GetComponent<DailyTask>();
            dailyTask.dailyTaskData = item;
            dailyTask.init();
        }
        ActivePointImage(activePoint);
        // Integer math with remainders dropped: 80 points gives 622*80/160 = 311, times 2 = 622;
        // 50 points gives 31100/160 = 194, times 2 = 388; 0 becomes 0.1.
        float clipWidth = 622 * activePoint / 160 * 2;
        if (clipWidth == 0)
        {
            clipWidth = 0.1f;
        }
        main.objectPanelDailyMission.transform.Find("experience-1").GetComponent<UIPanel>().clipRange = new Vector4(0, 0, clipWidth, 0);
        messageManage = main.objectPanelDailyMission.transform.Find("message").gameObject;
        messageManage.SetActive(false);
        // Clicking the message background calls clickMessage on this object.
        UIButtonMessage button = messageManage.transform.Find("Background").GetComponent<UIButtonMessage>();
        button.target = gameObject;
        button.functionName = "clickMessage";
    }
    public void initTreasure()
    {
        // Numbering starts at 1, so chests fill BG/Diamond1, Diamond2 and so on in dictionary
        // order; the panel needs one such child per chest.
        int i = 1;
        foreach (DailyTreasure item in dailyTreasure.Values)
        {
            GameObject obj = main.objectPanelDailyMission.transform.Find("BG/Diamond" + i).gameObject;
            Treasure tr = obj.GetComponent<Treasure>();
            tr.dailyTreasure = item;
            tr.init();

            i++;
        }
    }

    private int GetDailyTaskList(string json)
    {
        DailyTaskResult res = JsonUtil.ToObject<DailyTaskResult>(json);

        // Only code 0 updates the data; an empty list keeps the previous dictionary, and a
        // duplicate id makes Dictionary.Add throw.
        if (res.code == 0)
        {
            if (res.DailyTaskList.Count > 0)
            {
                dailyTaskData = new Dictionary<int, DailyTaskData>();
                foreach (DailyTaskData task in res.DailyTaskList)
                {
                    if (task.task_finish_number > task.demand_times)
                    {
                        task.task_finish_number = task.demand_times;
                    }
                    dailyTaskData.Add(task.task_id, task);
                }
            }
            if (res.DailyTreasureList.Count > 0)
            {
                dailyTreasure = new Dictionary<int, DailyTreasure>();
                foreach (DailyTreasure treasure in res.DailyTreasureList)
                {
                    dailyTreasure.Add(treasure.treasure_id, treasure);
                }
            }
        }
        return res.code;

    }

    /// <summary>
    /// Draws up to three digits as sprites: 125 gives 1, 2 and 5; 7 hides the tens and hundreds;
    /// points/100 above 999 gives a two-digit sprite name.
    /// </summary>
    public void ActivePointImage(int points)
    {
        //个位
        main.objectPanelDailyMission.transform.Find("num1").GetComponent<UISprite>().spriteName = (points % 10).ToString();
        // MakePixelPerfect resizes the sprite to the new digit's native size.
        main.objectPanelDailyMission.transform.Find("num1").GetComponent<UISprite>().MakePixelPerfect();

        if(points<100)
        {
            main.objectPanelDailyMission.transform.Find("num3").gameObject.SetActive(false);  
        }
        else
        {
            main.objectPanelDailyMission.transform.Find("num3").GetComponent<UISprite>().spriteName = (points/100).ToString();
            main.objectPanelDailyMission.transform.Find("num3").GetComponent<UISprite>().MakePixelPerfect();
            main.objectPanelDailyMission.transform.Find("num3").gameObject.SetActive(true);
        }
        //十位
        if (points < 10)
        {
            main.objectPanelDailyMission.transform.Find("num2").gameObject.SetActive(false);
        }
        else
        {
            main.objectPanelDailyMission.transform.Find("num2").GetComponent<UISprite>().spriteName = (points/10%10).ToString();
            main.objectPanelDailyMission.transform.Find("num2").GetComponent<UISprite>().MakePixelPerfect();
            main.objectPanelDailyMission.transform.Find("num2").gameObject.SetActive(true); 
        }

    }

    public void clickMessage()
    {
        messageManage.SetActive(false);
    }

    /// <summary>
    /// Mirrors the daily task list reply; JsonUtil fills the lists from the keys of the same names.
    /// </summary>
    public class DailyTaskResult : JsonData
    {
        public DateTime datetime;
        public string result;
        public int code;
        public string client_version;
        public string resource_version;
        public List<DailyTaskData> DailyTaskList;
        public List<DailyTreasure> DailyTreasureList;
    }


}
