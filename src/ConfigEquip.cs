/*
 * Loads equipment rows, one per ID and level, from an XmlDocument that SetConfig reaches by name.
 * The list is cleared before each load, so a reload replaces it. GetEquipData scans for the first
 * row matching both ID and level.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

/// <summary>
/// 装备表，每个等级一行
/// </summary>
public class ConfigEquip
{
    private List<DefEquip.EquipData> equipDataList = new List<DefEquip.EquipData>();

    public ConfigEquip()
    {
        Init();
    }

    private void Init()
    {

    }

    public void Destroy()
    {
        equipDataList.Clear();
    }

    public void SetConfig(string _fun, object[] _data)
    {
        MethodInfo mi = GetType().GetMethod(_fun);
        if (mi != null) mi.Invoke(this, _data);
    }

    /// <summary>
    /// 设置装备表：item ID level name quality buff("id,id" 或 "0")
    /// </summary>
    public void SetEquipData(XmlDocument _xmlDoc)
    {
        equipDataList.Clear();
        if (_xmlDoc != null)
        {
            foreach (XmlElement element in _xmlDoc.GetElementsByTagName("item"))
            {
                DefEquip.EquipData data = new DefEquip.EquipData();
                // ID, level and quality must be numeric; an absent attribute reads as empty and
                // int.Parse throws.
                data.ID = int.Parse(element.GetAttribute("ID"));
                data.level = int.Parse(element.GetAttribute("level"));
                data.name = element.GetAttribute("name");
                data.quality = int.Parse(element.GetAttribute("quality"));
                string buff = element.GetAttribute("buff");
                // For "0", buffIDList is never assigned, so it stays null rather than empty and
                // callers must check for null.
                if (buff != "0")
                {
                    data.buffIDList = Main.monoTool.CutStringToInt(buff);
                }
                equipDataList.Add(data);
            }
        }
    }

    public DefEquip.EquipData GetEquipData(int _equipId, int _level)
    {
        for (int i = 0; i < equipDataList.Count; i++)
        {
            if (equipDataList[i].ID == _equipId && equipDataList[i].level == _level)
            {
                return equipDataList[i];
            }
        }
        // No match returns the default struct: ID 0, null name and null buffIDList.
        return default(DefEquip.EquipData);
    }
}
