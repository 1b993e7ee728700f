/*
 * Holds the battle drop table, parsed from XML into a dictionary keyed by drop id. Loading goes
 * through SetConfig, which uses reflection to call a public method of this class by name, for
 * example SetConfig("SetDropData", new object[] { doc }). An unknown method name does nothing.
 * Each load clears the old table, and a missing id returns the type's default.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

/// <summary>
/// 关卡掉落表
/// </summary>
public class ConfigBattleDrop
{
    private Dictionary<int, DefBattleDrop.BattleDropData> dropDic = new Dictionary<int, DefBattleDrop.BattleDropData>();

    public ConfigBattleDrop()
    {
        Init();
    }

    private void Init()
    {

    }

    public void Destroy()
    {
        dropDic.Clear();
    }

    public void SetConfig(string _fun, object[] _data)
    {
        MethodInfo mi = GetType().GetMethod(_fun);
        if (mi != null) mi.Invoke(this, _data);
    }

    /// <summary>
    /// 设置掉落表：item ID drop("物品,数量-物品,数量")
    /// </summary>
    public void SetDropData(XmlDocument _xmlDoc)
    {
        dropDic.Clear();
        if (_xmlDoc != null)
        {
            foreach (XmlElement element in _xmlDoc.GetElementsByTagName("item"))
            {
                DefBattleDrop.BattleDropData data = new DefBattleDrop.BattleDropData();
                data.ID = int.Parse(element.GetAttribute("ID"));
                data.dropDetailList = new List<DefBattleDrop.DropDetail>();
                // Following the format above, "1001,2-1002,5" splits on '-' into two parts. Each
                // part gives values[0] as the item id and values[1] as the count.
                List<string> cutStrList = Main.monoTool.CutString(element.GetAttribute("drop"), '-');
                for (int i = 0; i < cutStrList.Count; i++)
                {
                    List<int> values = Main.monoTool.CutStringToInt(cutStrList[i]);
                    DefBattleDrop.DropDetail detail = new DefBattleDrop.DropDetail();
                    detail.dropItemId = values[0];
                    detail.dropCount = values[1];
                    data.dropDetailList.Add(detail);
                }
                // Assigning through the indexer lets a later row with the same ID replace an
                // earlier one instead of throwing.
                dropDic[data.ID] = data;
            }
        }
    }

    public DefBattleDrop.BattleDropData GetDropData(int _dropId)
    {
        DefBattleDrop.BattleDropData data;
        dropDic.TryGetValue(_dropId, out data);
        return data;
    }
}
