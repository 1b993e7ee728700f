/*
 * Maps text IDs to strings loaded from one XmlDocument. The map is cleared first, so switching
 * language replaces all text.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

/// <summary>
/// 多语言文字表 language_config{语言}.xml
/// </summary>
public class ConfigLanguage
{
    private Dictionary<int, string> infoDic = new Dictionary<int, string>();

    public ConfigLanguage()
    {
        Init();
    }

    private void Init()
    {

    }

    public void Destroy()
    {
        infoDic.Clear();
    }

    public void SetConfig(string _fun, object[] _data)
    {
        MethodInfo mi = GetType().GetMethod(_fun);
        if (mi != null) mi.Invoke(this, _data);
    }

    /// <summary>
    /// 设置文字表：item ID info
    /// </summary>
    public void SetLanguageData(XmlDocument _xmlDoc)
    {
        infoDic.Clear();
        if (_xmlDoc != null)
        {
            foreach (XmlElement element in _xmlDoc.GetElementsByTagName("item"))
            {
                // A repeated ID keeps the last info; a missing info attribute stores an empty
                // string.
                infoDic[int.Parse(element.GetAttribute("ID"))] = element.GetAttribute("info");
            }
        }
    }

    /// <summary>
    /// 没有的ID返回空字符串
    /// </summary>
    public string GetInfoByIndex(int _id)
    {
        string info;
        // The result is never null, because loaded values come from GetAttribute and missing IDs
        // map to string.Empty.
        return infoDic.TryGetValue(_id, out info) ? info : string.Empty;
    }
}
