/*
 * Maps item quality to a colour code read from XML and wraps text in bracket colour tags. The
 * table is loaded by name through SetConfig and cleared on each load; a repeated quality keeps the
 * last colour.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

/// <summary>
/// 品质颜色表
/// </summary>
public class ConfigColor
{
    private Dictionary<int, string> colorDic = new Dictionary<int, string>();

    public ConfigColor()
    {
        Init();
    }

    private void Init()
    {

    }

    public void Destroy()
    {
        colorDic.Clear();
    }

    public void SetConfig(string _fun, object[] _data)
    {
        MethodInfo mi = GetType().GetMethod(_fun);
        if (mi != null) mi.Invoke(this, _data);
    }

    /// <summary>
    /// 设置颜色表：item quality color(RRGGBB)
    /// </summary>
    public void SetColorData(XmlDocument _xmlDoc)
    {
        colorDic.Clear();
        if (_xmlDoc != null)
        {
            foreach (XmlElement element in _xmlDoc.GetElementsByTagName("item"))
            {
                colorDic[int.Parse(element.GetAttribute("quality"))] = element.GetAttribute("color");
            }
        }
    }

    /// <summary>
    /// 用品质颜色包装文字，如 [ff0000]名字[-]；没有该品质时原样返回
    /// </summary>
    public string GetColorByQuality(string _text, int _quality)
    {
        string color;
        if (colorDic.TryGetValue(_quality, out color))
        {
            // For example, quality 3 mapped to "ff9900" turns "Sword" into "[ff9900]Sword[-]". The
            // colour string is inserted exactly as stored.
            return "[" + color + "]" + _text + "[-]";
        }
        return _text;
    }
}
