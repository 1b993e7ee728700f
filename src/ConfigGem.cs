/*
 * Keeps preset gem layouts keyed by ID, with one XmlDocument per layout. Unlike the other tables,
 * SetGemStartData never clears, so each loaded file adds or replaces one entry. Only Destroy
 * empties the dictionary.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

/// <summary>
/// 宝珠开端表，按需加载 {gemStart}.xml，未加载时返回 null
/// </summary>
public class ConfigGem
{
    private Dictionary<int, List<DefGem.GemStartData>> startDic = new Dictionary<int, List<DefGem.GemStartData>>();

    public ConfigGem()
    {
        Init();
    }

    private void Init()
    {

    }

    public void Destroy()
    {
        startDic.Clear();
    }

    public void SetConfig(string _fun, object[] _data)
    {
        MethodInfo mi = GetType().GetMethod(_fun);
        if (mi != null) mi.Invoke(this, _data);
    }

    /// <summary>
    /// 设置一个宝珠开端文件：info id，item col row type
    /// </summary>
    public void SetGemStartData(XmlDocument _xmlDoc)
    {
        int ID = 0;
        // If there are several info elements, the last id wins; with none, the layout is stored
        // under 0. The document must not be null, because it is used without a check.
        foreach (XmlElement element in _xmlDoc.GetElementsByTagName("info"))
        {
            ID = int.Parse(element.GetAttribute("id"));
        }
        List<DefGem.GemStartData> list = new List<DefGem.GemStartData>();
        foreach (XmlElement element in _xmlDoc.GetElementsByTagName("item"))
        {
            DefGem.GemStartData data = new DefGem.GemStartData();
            data.col = int.Parse(element.GetAttribute("col"));
            data.row = int.Parse(element.GetAttribute("row"));
            data.type = int.Parse(element.GetAttribute("type"));
            list.Add(data);
        }
        startDic[ID] = list;
    }

    public List<DefGem.GemStartData> GetStartData(int _gemStartId)
    {
        List<DefGem.GemStartData> list;
        // TryGetValue leaves list null for an ID that was never loaded.
        startDic.TryGetValue(_gemStartId, out list);
        return list;
    }
}
