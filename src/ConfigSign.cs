/*
 * Keeps sign-in item entries loaded from XML and hands out the ones for a given month. The list
 * exists from construction until Destroy clears it.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

public class ConfigSign {

    private List<DefSign.SignData> signDataList;

    public ConfigSign()
    {
        signDataList = new List<DefSign.SignData>();
    }

    public void Destroy()
    {
        signDataList.Clear();
    }

    #region 通用方法

    public void SetConfig(string fun, object[] data)
    {
        MethodInfo mi = GetType().GetMethod(fun);
        if (mi != null) mi.Invoke(this, data);
    }

    #endregion

    #region 签到数据

    /// <summary>
    /// Appends rather than replaces, so loading twice keeps both sets, and a null document adds
    /// nothing. Only an ifDouble value of exactly "1" sets isDouble, and des is an index into the
    /// language text.
    /// </summary>
    public void SetSignData(XmlDocument xmlDoc)
    {
        if (xmlDoc != null)
        {
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("item");
            foreach(XmlElement element in xmlNodeList)
            {
                DefSign.SignData data = new DefSign.SignData();
                data.month = int.Parse(element.GetAttribute("month"));
                data.day = int.Parse(element.GetAttribute("day"));
                data.itemId = int.Parse(element.GetAttribute("ID"));
                data.itemCount = int.Parse(element.GetAttribute("num"));
                data.isDouble = element.GetAttribute("ifDouble") == "1";
                data.signWord = Main.config.language.GetInfoByIndex(int.Parse(element.GetAttribute("des")));
                data.quality = int.Parse(element.GetAttribute("quality"));
                signDataList.Add(data);
            }
        }
    }

    /// <summary>
    /// Returns a new list on each call, holding the matches in load order. An unmatched month gives
    /// an empty list, never null.
    /// </summary>
    public List<DefSign.SignData> GetSignDataByMonth(int month)
    {
        List<DefSign.SignData> list = new List<DefSign.SignData>();
        for (int i = 0, j = signDataList.Count; i < j; i++)
        {
            if (signDataList[i].month == month)
            {
                list.Add(signDataList[i]);
            }
        }
        return list;
    }

    #endregion
}
