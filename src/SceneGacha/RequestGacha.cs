using System.Collections.Generic;
using SceneGachaMenu;

namespace SceneGacha
{
    /// <summary>
    /// The gacha screen's server calls: the stands, and a draw. Each Request starts the call; the caller waits with
    /// WebUtil.WaitCheck and hands the answer to the Response method through WebUtil.ResponseData.
    /// </summary>
    public class RequestGacha
    {
        public class DrawResponse : LitJson.JsonData
        {
            public int code;
            public List<GachaCard> cards;
        }

        public List<GachaStand> gachaStands;
        public List<GachaCard> drawCards;

        public void RequestGachaList(bool tutorial)
        {
            WebFunc.GachaList(tutorial);
        }

        public int ResponseGachaList(string json)
        {
            UserGachaResponse res = JsonUtil.ToObject<UserGachaResponse>(json);
            gachaStands = res.gachaStands;
            return res.code;
        }

        public void RequestGachaDraw(int gachaStandId, int gachaId, int gachaRound, int paymentType, long paymentValue, int paymentAmount, int gachaChallengeStatus)
        {
            WebFunc.GachaDraw(gachaStandId, gachaId, gachaRound, paymentType, paymentValue, paymentAmount, gachaChallengeStatus);
        }

        public int ResponseGachaDraw(string json)
        {
            DrawResponse res = JsonUtil.ToObject<DrawResponse>(json);
            drawCards = res.cards;
            return res.code;
        }
    }
}
