using System.Collections;
using System.Collections.Generic;
using Sollavo.Game.Gacha;
using UnityEngine;

namespace SceneGacha
{
    /// <summary>
    /// The menu task: loads the stands from the server, then builds the menu and the posters of the selected stand.
    /// The first stand is selected at first; the selection is kept when the menu loads again.
    /// </summary>
    public class TaskGachaMenu : Task
    {
        private bool tutorial;
        private RequestGacha requestGacha;
        private List<GachaStand> gachaStands;
        private int selectGachaStandId;

        public TaskGachaMenu(bool tutorial)
        {
            this.tutorial = tutorial;
        }

        public void SetRequestGacha(RequestGacha requestGacha)
        {
            this.requestGacha = requestGacha;
        }

        public override void Enter()
        {
            Context.gachaMain.StartCoroutine(coLoad());
        }

        public override void Leave()
        {
            GetPanel().UnInitialize();
        }

        /// <summary>
        /// Loads the stands again.
        /// </summary>
        public void ReActive()
        {
            switcher.SetActiveTask(this);
        }

        /// <summary>
        /// Shows the menu of another stand (its tab was tapped).
        /// </summary>
        public void SelectGachaStand(int gachaStandId)
        {
            selectGachaStandId = gachaStandId;
            Context.gachaMain.StartCoroutine(coShow());
        }

        public void ShowPanelRecommend(int gachaStandId)
        {
            GachaStand gachaStand = gachaStands.Find(stand => stand.gachaStandId == gachaStandId);
            main.GeneralDialog1(gachaStand.gachaStandName, gachaStand.recommend, MasterDB.GetMessageButtonByCode("ACCEPT"));
        }

        private IEnumerator coLoad()
        {
            // The poster sets GachaPoster.Instance in its Start, which runs only while its panel is shown: the panel
            // is shown for a frame first.
            Util.Find(Context.gachaMain.gameObject, "PanelBanner").SetActive(true);
            yield return 0;

            requestGacha.RequestGachaList(tutorial);
            while (WebUtil.WaitCheck(true))
            {
                yield return 0;
            }
            int code = WebUtil.ResponseData(requestGacha.ResponseGachaList);
            if (code != 0)
            {
                WebUtil.SetWaitPanel(false);
                main.SetErrorDialog(WebFunc.GetError(code));
                yield break;
            }

            gachaStands = requestGacha.gachaStands;
            if (!gachaStands.Exists(stand => stand.gachaStandId == selectGachaStandId))
            {
                selectGachaStandId = gachaStands[0].gachaStandId;
            }
            yield return Context.gachaMain.StartCoroutine(coShow());
        }

        private IEnumerator coShow()
        {
            foreach (GachaStand gachaStand in gachaStands)
            {
                gachaStand.isSelect = gachaStand.gachaStandId == selectGachaStandId;
            }
            yield return Context.gachaMain.StartCoroutine(GetPanel().coInitialize(gachaStands));
            // The poster hides the wait panel once its posters are shown.
            GachaPoster.Instance.Initialize(gachaStands);
        }

        private GachaMenuPanel GetPanel()
        {
            return Util.GetComponent<GachaMenuPanel>(Util.Find(Context.gachaMain.gameObject, "PanelGachaMenu"));
        }
    }
}
