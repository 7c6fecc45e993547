/*
 * coInitialize stores the challenge's stand, gacha, round and payment values, then activates the
 * panel. It hides every face under "Cards" and shows one face for each held card, sets the price
 * label, and wires Button_Buy to OnButtonBuy on this same object. OnButtonBuy passes the stored
 * values on unchanged, so coInitialize must run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SceneGacha
{
    /// <summary>
    /// The panel of an open challenge ("ResultChallenge"): shows the held cards on the faces Cards/Card1.. and the
    /// price of keeping them; its buy button closes it and buys them through GachaMain's buy task.
    /// </summary>
    public class ChallengeGachaResultPanel : MonoBehaviour
    {
        private int gachaStandId;
        private int gachaId;
        private int gachaRound;
        private int paymentType;
        private long paymentValue;
        private int gachaChallengeStatus;
        private int paymentAmount;

        public IEnumerator coInitialize(List<GachaCard> cards, int gachaId, int gachaStandId, int gachaRound, int paymentType, long paymentValue, int gachaChallengeStatus, int paymentAmount)
        {
            this.gachaStandId = gachaStandId;
            this.gachaId = gachaId;
            this.gachaRound = gachaRound;
            this.paymentType = paymentType;
            this.paymentValue = paymentValue;
            this.gachaChallengeStatus = gachaChallengeStatus;
            this.paymentAmount = paymentAmount;

            gameObject.SetActive(true);
            // Every face is hidden first, so faces left over from a larger earlier hand do not
            // stay shown.
            foreach (GameObject face in Util.GetAllChild(Util.Find(gameObject, "Cards")))
            {
                face.SetActive(false);
            }
            // Held card i goes on face i + 1. With three cards, Card1 to Card3 are filled and the
            // rest stay hidden.
            for (int i = 0; i < cards.Count; i++)
            {
                main.SetCardFace(Util.Find(gameObject, "Cards/Card" + (i + 1)), MasterDBUtil.MakeCardInfo(cards[i].cardId, cards[i].level, 1, false, false), true);
            }
            // The amount is shown as plain text, so 300 becomes "300".
            main.SetLabelText("LabelNum", "" + paymentAmount, gameObject);
            main.SetButtonMessage(Util.Find(gameObject, "Button_Buy"), "OnButtonBuy", gameObject);
            yield break;
        }

        public void OnButtonBuy()
        {
            gameObject.SetActive(false);
            // The panel hides itself before handing the purchase to GachaMain's buy task.
            Context.gachaMain.SwitchTaskBuy(gachaStandId, gachaId, gachaRound, paymentType, paymentValue, gachaChallengeStatus, paymentAmount);
        }
    }
}
