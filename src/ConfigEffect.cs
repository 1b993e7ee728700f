/*
 * Loads skill effect rows from an XmlDocument into a list and answers lookups by the pair of ID
 * and type. ConfigManager reaches SetEffectData by name through SetConfig. Each load clears the
 * list first, so a reload replaces the rows rather than adding to them. _cutCasting cuts each
 * casting string into EffectCasting entries, and lookups scan the list in file order.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

/// <summary>
/// 技能特效表，按 ID 和 type 查找
/// </summary>
public class ConfigEffect
{
    private List<DefEffect.EffectData> effectDataList = new List<DefEffect.EffectData>();

    public ConfigEffect()
    {
        Init();
    }

    private void Init()
    {

    }

    public void Destroy()
    {
        effectDataList.Clear();
    }

    public void SetConfig(string _fun, object[] _data)
    {
        // GetMethod finds a public method by name only, and an unknown name is skipped silently;
        // _data must match that method's parameters.
        MethodInfo mi = GetType().GetMethod(_fun);
        if (mi != null) mi.Invoke(this, _data);
    }

    /// <summary>
    /// 设置特效表：item ID type myStartEffect enemyStartEffect casting startCasting；
    /// casting 为 "方法(特效名,时长,...)-..."，startCasting 为 "方法(时长,...)-..."，"0" 为无
    /// </summary>
    public void SetEffectData(XmlDocument _xmlDoc)
    {
        effectDataList.Clear();
        if (_xmlDoc != null)
        {
            foreach (XmlElement element in _xmlDoc.GetElementsByTagName("item"))
            {
                DefEffect.EffectData data = new DefEffect.EffectData();
                // A missing attribute reads as an empty string, so every item needs a numeric ID
                // and type or int.Parse throws.
                data.ID = int.Parse(element.GetAttribute("ID"));
                data.type = int.Parse(element.GetAttribute("type"));
                data.myStartEffect = element.GetAttribute("myStartEffect");
                data.enemyStartEffect = element.GetAttribute("enemyStartEffect");
                data.castingList = _cutCasting(element.GetAttribute("casting"), true);
                data.startCastingList = _cutCasting(element.GetAttribute("startCasting"), false);
                effectDataList.Add(data);
            }
        }
    }

    private List<DefEffect.EffectCasting> _cutCasting(string _str, bool _hasName)
    {
        List<DefEffect.EffectCasting> list = new List<DefEffect.EffectCasting>();
        // A value of "0" gives an empty list, never null.
        if (_str != "0")
        {
            List<string> cutStrList = Main.monoTool.CutString(_str, '-');
            for (int i = 0; i < cutStrList.Count; i++)
            {
                int index = cutStrList[i].IndexOf('(');
                // For the piece "Shake(hit,1.5,2)", '(' is at 5, so par is Substring(6, 16-2-5=9)
                // = "hit,1.5,2", dropping the final character; function becomes "Shake". With a
                // name, "hit" is cut at the first comma and "1.5,2" is left for CutStringToFloat.
                string par = cutStrList[i].Substring(index + 1, cutStrList[i].Length - 2 - index);
                DefEffect.EffectCasting casting = new DefEffect.EffectCasting();
                casting.function = cutStrList[i].Substring(0, index);
                if (_hasName)
                {
                    index = par.IndexOf(',');
                    casting.effectName = par.Substring(0, index);
                    par = par.Substring(index + 1);
                }
                casting.parList = Main.monoTool.CutStringToFloat(par);
                list.Add(casting);
            }
        }
        return list;
    }

    public DefEffect.EffectData GetEffectData(int _effectId, int _type)
    {
        for (int i = 0; i < effectDataList.Count; i++)
        {
            // The first row matching both keys wins. With no match the default struct comes back,
            // with ID 0 and null lists.
            if (effectDataList[i].ID == _effectId && effectDataList[i].type == _type)
            {
                return effectDataList[i];
            }
        }
        return default(DefEffect.EffectData);
    }
}
