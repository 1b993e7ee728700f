/*
 * Loads goods rows into a dictionary keyed by ID, clearing it before each load, and looks rows up
 * by ID. SetConfig reaches it by name, as it does the other tables.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

/// <summary>
/// 物品表
/// </summary>
public class ConfigGoods
{
    private Dictionary<int, DefGoods.GoodsData> goodsDic = new Dictionary<int, DefGoods.GoodsData>();

    public ConfigGoods()
    {
        Init();
    }

    private void Init()
    {

    }

    public void Destroy()
    {
        goodsDic.Clear();
    }

    public void SetConfig(string _fun, object[] _data)
    {
        MethodInfo mi = GetType().GetMethod(_fun);
        if (mi != null) mi.Invoke(this, _data);
    }

    /// <summary>
    /// 设置物品表：item ID name value quality resID
    /// </summary>
    public void SetGoodsData(XmlDocument _xmlDoc)
    {
        goodsDic.Clear();
        if (_xmlDoc != null)
        {
            foreach (XmlElement element in _xmlDoc.GetElementsByTagName("item"))
            {
                DefGoods.GoodsData data = new DefGoods.GoodsData();
                // ID, value and quality must parse as integers, or the load throws.
                data.ID = int.Parse(element.GetAttribute("ID"));
                data.name = element.GetAttribute("name");
                data.value = int.Parse(element.GetAttribute("value"));
                data.quality = int.Parse(element.GetAttribute("quality"));
                data.resID = element.GetAttribute("resID");
                // Because this is an indexer assignment, a repeated ID keeps the last row instead
                // of throwing.
                goodsDic[data.ID] = data;
            }
        }
    }

    public DefGoods.GoodsData GetGoodsData(int _itemId)
    {
        DefGoods.GoodsData data;
        // An unknown ID yields the default struct: ID 0, value 0, and null name and resID.
        goodsDic.TryGetValue(_itemId, out data);
        return data;
    }
}
