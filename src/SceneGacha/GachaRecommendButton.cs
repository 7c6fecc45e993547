/*
 * Opens the recommendation panel for one gacha stand: SetInfo stores the stand's id and sets the
 * label, and the click handler wired in Start passes that id on.
 */
using UnityEngine;

namespace SceneGacha
{
    public class GachaRecommendButton : MonoBehaviour
    {
        public int gachaStandId;

        private void Start()
        {
            main.SetButtonMessage(gameObject, "OnButton", gameObject);
        }

        public void SetInfo(GachaStand gachaStand)
        {
            this.gachaStandId = gachaStand.gachaStandId;
            main.SetLabelText("Label", MasterDB.GetMessageGachaByCode("RECOMMEND_BUTTON"), this.gameObject);
        }

        public void OnButton()
        {
            Context.gachaMain.taskMenu.ShowPanelRecommend(this.gachaStandId);
        }
    }
}
