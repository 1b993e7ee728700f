/*
 * Data-only shapes for PVE play modes. ZFInfo entries hold a count, a skillID, an index and grid
 * positions; Vector2 stores floats, so integer columns and rows become floats there. LDInfo
 * entries carry a target, round counts, and lists of castings and conditions, each stored as a
 * function name with integer parameters.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PVE玩法配置数据：type 1 战法，type 2 龙鼎
/// </summary>
public class DefPVEPlayModel
{
    public struct ZFData
    {
        public int ID;
        public int type;
        public List<ZFInfo> infoList;
    }

    public struct ZFInfo
    {
        public int count;
        public int skillID;
        public int index;
        /// <summary>
        /// x = 列, y = 行
        /// </summary>
        public List<Vector2> posList;
    }

    public struct LDData
    {
        public int ID;
        public int type;
        public List<LDInfo> infoList;
    }

    public struct LDInfo
    {
        public List<LDCasting> castingList;
        public int index;
        public int target;
        public int type;
        public int startRound;
        public int continuedRound;
        public int intervalRound;
        public int castingType;
        public List<LDCondition> conditionList;
    }

    public struct LDCasting
    {
        public string function;
        public List<int> parList;
    }

    public struct LDCondition
    {
        public string function;
        public List<int> parList;
    }
}
