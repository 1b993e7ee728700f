/*
 * Keeps the tip text table keyed by ID. It is loaded from XML through SetConfig's by-name
 * reflection call, and each load clears the table first. GetInfoByIndex looks up by ID, not by
 * position. An unknown ID returns a default WordsInfo with ID 0 and null info.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

/// <summary>
/// 提示文字表
/// </summary>
public class ConfigChineseWords
{
    public struct WordsInfo
    {
        public int ID;
        public string info;
    }

    private Dictionary<int, WordsInfo> wordsDic = new Dictionary<int, WordsInfo>();

    public ConfigChineseWords()
    {
        Init();
    }

    private void Init()
    {

    }

    public void Destroy()
    {
        wordsDic.Clear();
    }

    public void SetConfig(string _fun, object[] _data)
    {
        MethodInfo mi = GetType().GetMethod(_fun);
        if (mi != null) mi.Invoke(this, _data);
    }

    /// <summary>
    /// 设置提示文字：item ID info
    /// </summary>
    public void SetChineseWordsData(XmlDocument _xmlDoc)
    {
        wordsDic.Clear();
        if (_xmlDoc != null)
        {
            foreach (XmlElement element in _xmlDoc.GetElementsByTagName("item"))
            {
                WordsInfo data = new WordsInfo();
                data.ID = int.Parse(element.GetAttribute("ID"));
                data.info = element.GetAttribute("info");
                // A repeated ID overwrites the earlier text.
                wordsDic[data.ID] = data;
            }
        }
    }

    public WordsInfo GetInfoByIndex(int _id)
    {
        WordsInfo data;
        wordsDic.TryGetValue(_id, out data);
        return data;
    }
}
