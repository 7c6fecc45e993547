using UnityEngine;

namespace MeldeFen
{
    /// <summary>
    /// A row of the market list (prefab "Prefab/Market/marketItem" with labels name, num and gemNum). A tap on the
    /// row opens the market's buy dialog with the goods' name and price.
    /// </summary>
    public class BlackMarketePresonItemBox : MonoBehaviour
    {
        private BlackMarketPresonItemInfo itemInfo;

        /// <summary>
        /// The buy dialog is the market's own: the tap opens it through BlackMarket.ShowBuyItemDialog.
        /// </summary>
        public void SetItemInfo(BlackMarketPresonItemInfo info, GameObject buyItemDialog)
        {
            itemInfo = info;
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
            FindObjectOfType<BlackMarket>().ShowBuyItemDialog(itemInfo.goods_price, itemInfo.goods_name);
        }
    }
}
