using System.Collections;

namespace SceneGacha
{
    /// <summary>
    /// The buy task: sends the draw and the payment that GachaMain set to the server, reloads the user's data
    /// (balance and cards follow), then goes to the result. A refused draw shows the error and goes back to the menu.
    /// </summary>
    public class TaskGachaBuy : Task
    {
        public int gachaStandId;
        public int gachaId;
        public int gachaRound;
        public int paymentType;
        public long paymentValue;
        public int gachaChallengeStatus;
        public int paymentAmount;
        private RequestGacha requestGacha;

        public void SetRequestGacha(RequestGacha requestGacha)
        {
            this.requestGacha = requestGacha;
        }

        public override void Enter()
        {
            Context.gachaMain.StartCoroutine(coBuy());
        }

        private IEnumerator coBuy()
        {
            requestGacha.RequestGachaDraw(gachaStandId, gachaId, gachaRound, paymentType, paymentValue, paymentAmount, gachaChallengeStatus);
            while (WebUtil.WaitCheck(true))
            {
                yield return 0;
            }
            int code = WebUtil.ResponseData(requestGacha.ResponseGachaDraw);
            if (code != 0)
            {
                WebUtil.SetWaitPanel(false);
                main.SetErrorDialog(WebFunc.GetError(code));
                switcher.SetActiveTask<TaskGachaMenu>();
                yield break;
            }

            yield return Context.gachaMain.StartCoroutine(WebUtil.UpdateUserDataWait(true));
            switcher.GetTask<TaskGachaResult>().gachaCards = requestGacha.drawCards;
            switcher.SetActiveTask<TaskGachaResult>();
        }
    }
}
