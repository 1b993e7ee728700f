/*
 * Loads player icon descriptions from XML into a list, resolving three text indexes per item
 * through the language config, and finds an icon by its resource name. SetPlayerIcon must run
 * before GetIconInfoByName, because the list is created only there.
 */
using System.Reflection;
using System.Xml;
using System.Collections.Generic;

public class ConfigPlayerModel
{
    private List<DefPlayerModel.IconInfo> iconInfoList;

    public ConfigPlayerModel()
    {
        Init();
    }

    private void Init()
    {
        
    }

    public void Destroy()
    {
        
    }

    #region 通用方法
    
    public void SetConfig(string _fun, object[] _data)
    {
        MethodInfo mi = this.GetType().GetMethod(_fun);
        if (mi != null) mi.Invoke(this, _data);
    }

    #endregion

    #region 玩家头像
    /// <summary>
    /// Each call starts a new list, so reloading replaces earlier icons, and a null document leaves
    /// the list empty. The des, condesID and expdesID attributes are indexes passed to
    /// GetInfoByIndex, not the text itself.
    /// </summary>
    public void SetPlayerIcon(XmlDocument _xmlDoc)
    {
        iconInfoList = new List<DefPlayerModel.IconInfo>();
        if (_xmlDoc != null)
        {
            ConfigLanguage language = Main.config.language;
            int wordsID;
            XmlNodeList xmlNodeList = _xmlDoc.GetElementsByTagName("item");
            foreach (XmlElement element in xmlNodeList)
            {
                DefPlayerModel.IconInfo iconInfo = new DefPlayerModel.IconInfo();
                iconInfo.IconId = int.Parse(element.GetAttribute("index"));
                iconInfo.IconResName = element.GetAttribute("name");

                wordsID = int.Parse(element.GetAttribute("des"));
                iconInfo.IconName = language.GetInfoByIndex(wordsID);
                wordsID = int.Parse(element.GetAttribute("condesID"));
                iconInfo.GetCondition = language.GetInfoByIndex(wordsID);
                wordsID = int.Parse(element.GetAttribute("expdesID"));
                iconInfo.GetExplain = language.GetInfoByIndex(wordsID);
                iconInfoList.Add(iconInfo);
            }
        }
    }

    /// <summary>
    /// Scans the list in order and returns the first entry with an equal resource name, or the
    /// type's default value when none matches.
    /// </summary>
    public DefPlayerModel.IconInfo GetIconInfoByName(string iconResName)
    {
        for (int i = 0, j = iconInfoList.Count; i < j; i++)
        {
            if (iconInfoList[i].IconResName == iconResName)
            {
                return iconInfoList[i];
            }
        }
        return default(DefPlayerModel.IconInfo);
    }

    #endregion
}
