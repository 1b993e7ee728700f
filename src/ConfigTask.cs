/*
 * Loads guide task entries from XML and looks one up by task ID. The list is null until
 * SetTaskGuidData runs and becomes null again after Destroy, so GetTaskGuidById needs a load in
 * between.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

public class ConfigTask
{
    private List<DefTaskGuid.TaskGuid> taskGuidList;

	public ConfigTask()
	{
		Init();
	}

	private void Init()
	{
	
	}

    public void Destroy()
    {
        taskGuidList = null;
    }

    #region 通用方法
    
    public void SetConfig(string _fun, object[] _data)
    {
        MethodInfo mi = this.GetType().GetMethod(_fun);
        if (mi != null) mi.Invoke(this, _data);
    }

    #endregion


    /// <summary>
    /// 设置新手指引表
    /// </summary>
    public void SetTaskGuidData(XmlDocument xmlDoc)
    {
        // The list is created before the null check, so a null document still leaves an empty
        // list, and every call discards earlier entries.
        taskGuidList = new List<DefTaskGuid.TaskGuid>();
        if (xmlDoc != null)
        {
            int wordsID;
            ConfigLanguage language = Main.config.language;
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("item");
            foreach (XmlElement element in xmlNodeList)
            {
                DefTaskGuid.TaskGuid data = new DefTaskGuid.TaskGuid();
                data.TaskId = int.Parse(element.GetAttribute("Id"));
                data.TriType = int.Parse(element.GetAttribute("TriType"));
                data.TriCondition = int.Parse(element.GetAttribute("TriCondition"));

                // InfoWords and LinkInfo hold indexes that GetInfoByIndex turns into text, while
                // icon is stored as the raw string.
                wordsID = int.Parse(element.GetAttribute("InfoWords"));
                data.GuidInfo = language.GetInfoByIndex(wordsID);

                data.ConditionId = int.Parse(element.GetAttribute("ConditionId"));

                wordsID = int.Parse(element.GetAttribute("LinkInfo"));
                data.LinkInfo = language.GetInfoByIndex(wordsID);
                data.IconStr = element.GetAttribute("icon");

                taskGuidList.Add(data);
            }
        }
    }

    /// <summary>
    /// 根据编号获取新手指引信息
    /// </summary>
    public DefTaskGuid.TaskGuid GetTaskGuidById(int taskId)
    {
        // Returns the first entry whose TaskId matches, so a duplicate id later in the file is
        // never reached. If nothing matches, it returns the type's default value.
        for (int i = 0, j = taskGuidList.Count; i < j; i++)
        {
            if (taskGuidList[i].TaskId == taskId)
            {
                return taskGuidList[i];
            }
        }
        return default(DefTaskGuid.TaskGuid);
    }
}
