using UnityEngine;

namespace SceneGacha
{
    /// <summary>
    /// A stand's tab in the menu: shows the stand's name; a tap selects that stand.
    /// </summary>
    public class GachaStandTab : MonoBehaviour
    {
        public int gachaStandId;

        private void Start()
        {
            main.SetButtonMessage(gameObject, "OnButton", gameObject);
        }

        public void SetInfo(GachaStand gachaStand)
        {
            this.gachaStandId = gachaStand.gachaStandId;
            main.SetLabelText("Label", gachaStand.gachaStandName, this.gameObject);
        }

        public void OnButton()
        {
            Context.gachaMain.taskMenu.SelectGachaStand(this.gachaStandId);
        }
    }
}
