/*
 * Shared value types for a PVE fight: the acting side, bit-flag spawn directions, gem snapshots,
 * pending-delete records and each side's stats. These are structs, so a fetched PlayerData is a
 * copy and must be written back, as PVESkill.Harm does with SetPlayerData.
 */
using System.Collections.Generic;

/// <summary>
/// PVE 战斗共用的定义
/// </summary>
public class PVEDef
{
    public enum Controller
    {
        /// <summary>
        /// PLAYER is 0 and NPC is 1. PVEEffect and PVEPlayModel cast between this enum and plain
        /// numbers, so the order must stay.
        /// </summary>
        PLAYER,
        NPC
    }

    /// <summary>
    /// 出生点方向，按位，与路径表的 direction 相同
    /// </summary>
    public enum GuaiBirthDirection
    {
        /// <summary>
        /// Each value is a single bit, so directions can be OR-ed into one mask; for example, UP |
        /// DOWN is 17.
        /// </summary>
        UP = 1,
        LEFT_UP = 2,
        LEFT = 4,
        LEFT_DOWN = 8,
        DOWN = 16,
        RIGHT_DOWN = 32,
        RIGHT = 64,
        RIGHT_UP = 128
    }

    /// <summary>
    /// 珠子简易资料，ID 为 -1 表示空格
    /// </summary>
    public struct GemSimpleData
    {
        public int col;
        public int row;
        public int type;
        public int ID;
        public int state;
    }

    public struct DeleteGemData
    {
        public int col;
        public int row;
        public int type;
    }

    public struct EquipData
    {
        public int ID;
        public int level;
    }

    /// <summary>
    /// 技能栏：技能ID与剩余冷却回合
    /// </summary>
    public struct SkillData
    {
        public int ID;
        public int cd;
    }

    public struct PlayerData
    {
        public Controller controller;
        public int hp;
        public int maxHp;
        public int redEnergy;
        public int blueEnergy;
        public int yellowEnergy;
        public int greenEnergy;
        public int purpleEnergy;
        public List<EquipData> equipDataList;
        public List<SkillData> skillDataList;
    }
}
