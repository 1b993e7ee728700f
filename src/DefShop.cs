/// <summary>
/// 商店与充值配置数据
/// </summary>
public class DefShop
{
    /// <summary>
    /// 充值类型，与充值表的 type 一致（3 为VIP）
    /// </summary>
    public enum ProductType
    {
        CHARGE_GOLD = 1,
        CHARGE_GOLD_MONTH = 2
    }

    /// <summary>
    /// These rows are structs, so assigning one copies it, and editing the copy leaves the stored
    /// table row unchanged.
    /// </summary>
    public struct ShopData
    {
        public int boxId;
        public string boxContent;
        public string boxName;
        public int boxPrice;
        public string boxSprName;
        public int itemID;
        public string boxContentSpecial;
    }

    /// <summary>
    /// type holds ProductType values as a plain int, so a cast is needed to compare it with the
    /// enum.
    /// </summary>
    public struct ShopChargeData
    {
        public int chargeId;
        public int goldCount;
        public int type;
        public int addGoldCount;
        public int price;
        public float priceNT;
        public string payId;
        public int ItemId;
        public int ItemCount;
        public string title;
    }

    public struct VipItemData
    {
        public int itemId;
        public string itemIcon;
        public string itemDes;
    }

    /// <summary>
    /// Pairs a required item and count with a granted object and count.
    /// </summary>
    public struct ShopChargeRewardData
    {
        public int itemId;
        public int needNum;
        public int getObjId;
        public int getObjCount;
    }
}
