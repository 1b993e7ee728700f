/*
 * Keeps the compose table from XML as a list of ID and composeID pairs, replaced on each load
 * through SetConfig's by-name reflection call. It finds the entry for a given composeID.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

/// <summary>
/// 合成表
/// </summary>
public class ConfigCompose
{
    private List<DefCompose.ComposeData> composeDataList = new List<DefCompose.ComposeData>();

    public ConfigCompose()
    {
        Init();
    }

    private void Init()
    {

    }

    public void Destroy()
    {
        composeDataList.Clear();
    }

    public void SetConfig(string _fun, object[] _data)
    {
        MethodInfo mi = GetType().GetMethod(_fun);
        if (mi != null) mi.Invoke(this, _data);
    }

    /// <summary>
    /// 设置合成表：item ID composeID
    /// </summary>
    public void SetComposeData(XmlDocument _xmlDoc)
    {
        composeDataList.Clear();
        if (_xmlDoc != null)
        {
            foreach (XmlElement element in _xmlDoc.GetElementsByTagName("item"))
            {
                DefCompose.ComposeData data = new DefCompose.ComposeData();
                data.ID = int.Parse(element.GetAttribute("ID"));
                data.composeID = int.Parse(element.GetAttribute("composeID"));
                // Rows with repeated values are all kept as separate entries, because this table
                // is a list and not a dictionary.
                composeDataList.Add(data);
            }
        }
    }

    /// <summary>
    /// Matches on composeID, not ID, and returns the first match in file order. With no match it
    /// returns default(ComposeData).
    /// </summary>
    public DefCompose.ComposeData GetComposeDataByComposeID(int _composeId)
    {
        for (int i = 0; i < composeDataList.Count; i++)
        {
            if (composeDataList[i].composeID == _composeId)
            {
                return composeDataList[i];
            }
        }
        return default(DefCompose.ComposeData);
    }
}
