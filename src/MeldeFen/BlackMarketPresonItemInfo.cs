namespace MeldeFen
{
    public class BlackMarketPresonItemInfo
    {
        /// <summary>
        /// The inline comment states that position ranges from 0 to 4.
        /// </summary>
        public int position; //true int 位置（0-4）
        public int goods_id; //true int 物品ID
        public string goods_name; //true string 物品名称
        public int item_type; //true int 物品类型
        public long item_id; //true long 物品ID
        public int goods_num; //true int 物品数量
        public int goods_price_type; //true int 商品价格类型
        public int godds_price_id; //true int 商品价格ID
        public int goods_price; //true int 商品价格
        public int vip_level; //true int 玩家VIP等级
        /// <summary>
        /// 购买结果
        /// </summary>
        public int buy_code; //true int 0购买成功 -1宝石不足 
    }
}
