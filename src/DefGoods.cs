/// <summary>
/// 物品配置数据
/// </summary>
public class DefGoods
{
    public struct GoodsData
    {
        public int ID;
        public string name;
        /// <summary>
        /// 技能碎片对应的技能ID
        /// </summary>
        public int value;
        public int quality;
        public string resID;
    }
}
