/*
 * Describes one drop table row: an ID with a list of item IDs and the count of each to drop.
 */
using System.Collections.Generic;

/// <summary>
/// 关卡掉落配置数据
/// </summary>
public class DefBattleDrop
{
    public struct BattleDropData
    {
        public int ID;
        public List<DropDetail> dropDetailList;
    }

    public struct DropDetail
    {
        public int dropItemId;
        public int dropCount;
    }
}
