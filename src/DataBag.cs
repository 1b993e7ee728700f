/*
 * Tracks item counts by ID. SetItems overwrites the counts for the IDs in the server list and
 * leaves all other IDs untouched, while AddCount adjusts counts locally.
 */
using System.Collections.Generic;
using VALBEZA;

/// <summary>
/// 背包: 道具ID -> 数量
/// </summary>
public class DataBag
{
    public const int GOLD_ID = 210002;
    /// <summary>
    /// 免费特殊抽卡券
    /// </summary>
    public const int FREE_SPECIAL_LOTTERY_ID = 210012;
    /// <summary>
    /// 钥匙道具
    /// </summary>
    public static List<int> KEYS_List_ID = new List<int> { 210003, 210004, 210005 };

    private Dictionary<int, int> items = new Dictionary<int, int>();

    /// <summary>
    /// 服务器给出的道具数量, 覆盖原来的
    /// </summary>
    public void SetItems(Item[] list)
    {
        foreach (Item item in list)
        {
            items[item.id] = item.count;
        }
    }

    public int GetCount(int itemId)
    {
        int count;
        // A missing ID reads as 0, because TryGetValue leaves count at its default.
        items.TryGetValue(itemId, out count);
        return count;
    }

    public void AddCount(int itemId, int count)
    {
        // Negative counts subtract with no lower bound: 100 gold plus -30 gives 70, and plus -150
        // would give -50.
        items[itemId] = GetCount(itemId) + count;
    }

    public int GetGoldCount()
    {
        return GetCount(GOLD_ID);
    }

    public bool IsFreeSpecialLottery()
    {
        return GetCount(FREE_SPECIAL_LOTTERY_ID) > 0;
    }

    public void Destroy()
    {
        items.Clear();
    }
}
