/*
 * Runs the gacha screen's task flow. Awake registers this object with Context and creates one
 * RequestGacha, and each OnEnable builds a fresh TaskSwitcher holding menu, buy and result tasks,
 * with the first two sharing that request. SwitchTaskBuy copies the purchase parameters into the
 * buy task and then activates it.
 */
namespace SceneGacha {
using UnityEngine;


public class GachaMain : MonoBehaviour
{
    private RequestGacha requestGacha;
    private TaskSwitcher taskSwitcher;
    public TaskGachaMenu taskMenu { get; set; }
    public TaskGachaBuy taskBuy { get; set; }
    public TaskGachaResult taskResult { get; set; }
    private GameObject PanelGachaMenu;

    void Awake()
    {
        // Makes this instance reachable as Context.gachaMain, which GachaBuyButton uses to start
        // purchases and to find the challenge result panel.
        Context.Initialize(this);
        this.requestGacha = new RequestGacha();

        this.PanelGachaMenu = Util.Find(this.gameObject, "PanelGachaMenu");
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
        DebugTool.Log();

        GachaMenuPanel panel = Util.GetComponent<GachaMenuPanel>(this.PanelGachaMenu);

        panel.SetActive(false);

        this.taskSwitcher = new TaskSwitcher();

        GameObject tutorialObj= Util.FindActive("TutorialMain(Clone)",false);
        // The menu task is told whether a TutorialMain clone object was found.
        this.taskMenu = new TaskGachaMenu(tutorialObj != null);
        this.taskMenu.SetRequestGacha(this.requestGacha);
        this.taskSwitcher.AddTask(this.taskMenu);

        this.taskBuy = new TaskGachaBuy();
        this.taskBuy.SetRequestGacha(this.requestGacha);
        this.taskSwitcher.AddTask(this.taskBuy);

        this.taskResult = new TaskGachaResult();
        this.taskSwitcher.AddTask(this.taskResult);

        // Runs only after all three tasks have been registered.
        this.taskSwitcher.Initialize();
        this.taskSwitcher.SetActiveTask<TaskGachaMenu>(); // ガチャメニュー画面から開始
    }

    public void OnDisable()
    {
        DebugTool.Log();

        // Passing null leaves no task active while the screen is disabled; the next OnEnable
        // replaces the whole switcher.
        this.taskSwitcher.SetActiveTask(null);
    }

    /// <summary>
    /// ガチャ購入確認画面へ
    /// </summary>
    /// <param name="button"></param>
    public void SwitchTaskBuy(GachaBuyButton button)
    {
        // Every field is assigned before SetActiveTask is called. button.gachaRound goes through
        // its getter, so an unset round arrives as gachaRoundMin.
        TaskGachaBuy task = this.taskSwitcher.GetTask<TaskGachaBuy>();
        task.gachaStandId       = button.gachaStandId;
        task.gachaId            = button.gachaId;
        task.gachaRound         = button.gachaRound;
        task.paymentType        = button.paymentType;
        task.paymentValue       = button.paymentValue;
        task.gachaChallengeStatus= button.gachaChallengeStatus;
        task.paymentAmount      = button.paymentAmount;
        this.taskSwitcher.SetActiveTask(task);
    }

    /// <summary>
    /// ガチャ購入確認画面へ
    /// </summary>
    public void SwitchTaskBuy(int gachaStandId ,int gachaId, int gachaRound,int paymentType,long paymentValue,int gachaChallengeStatus ,int paymentAmount)
    {
        // Takes explicit values instead of a button, so gachaRound is used exactly as given, with
        // no fallback to a minimum.
        TaskGachaBuy task = this.taskSwitcher.GetTask<TaskGachaBuy>();
        task.gachaStandId         = gachaStandId;
        task.gachaId              = gachaId;
        task.gachaRound         = gachaRound;
        task.paymentType        = paymentType;
        task.paymentValue       = paymentValue;
        task.gachaChallengeStatus= gachaChallengeStatus;
        task.paymentAmount      = paymentAmount;
        this.taskSwitcher.SetActiveTask(task);
    }

}
}
