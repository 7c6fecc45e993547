using UnityEngine;

namespace MeldeFen
{
    /// <summary>
    /// A row of the market list (prefab "Prefab/Market/marketItem" with labels name, num and gemNum). A tap on the
    /// row fills the buy dialog with the goods' name and price and shows it; its Cancel button closes it.
    /// </summary>
    public class BlackMarketePresonItemBox : MonoBehaviour
    {
        private BlackMarketPresonItemInfo itemInfo;
        private GameObject buyDialog;

        public void SetItemInfo(BlackMarketPresonItemInfo info, GameObject buyItemDialog)
        {
            itemInfo = info;
            buyDialog = buyItemDialog;
        }

        public void SetParam()
        {
            main.SetLabelText("name", itemInfo.goods_name, gameObject);
            main.SetLabelText("num", "X" + itemInfo.goods_num, gameObject);
            main.SetLabelText("gemNum", itemInfo.goods_price.ToString(), gameObject);
            main.SetButtonMessage(gameObject, "OnButtonItem", gameObject);
        }

        void OnButtonItem()
        {
            main.SetLabelText("Message/name", itemInfo.goods_name, buyDialog);
            main.SetLabelText("Message/gemNum", itemInfo.goods_price.ToString(), buyDialog);
            main.SetButtonMessage(Util.Find(buyDialog, "Button_B/Background", true), "OnButtonCancel", gameObject);
            buyDialog.SetActive(true);
        }

        void OnButtonCancel()
        {
            buyDialog.SetActive(false);
        }
    }
}
