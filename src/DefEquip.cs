using System.Collections.Generic;

/// <summary>
/// 装备配置数据
/// </summary>
public class DefEquip
{
    public struct EquipData
    {
        public int ID;
        public int level;
        public string name;
        public int quality;
        /// <summary>
        /// 无buff时为 null
        /// </summary>
        public List<int> buffIDList;
    }
}
