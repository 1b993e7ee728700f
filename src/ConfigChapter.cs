/*
 * Holds the stage, monster and per-stage path tables parsed from XML. Stages are kept in a list in
 * file order, so lookups scan linearly and GetBattleIndex returns a 1-based position; monsters are
 * keyed by id. Each path file is stored under the path named in its info element, with waypoints
 * and birth points in two dictionaries that share that key. Later path files add to these
 * dictionaries rather than clearing them. SetConfig fills the tables by calling a method by name
 * through reflection, and lookups of missing entries return the type's default.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

/// <summary>
/// 关卡、怪物和关卡路径表；路径按需加载，未加载时返回 null
/// </summary>
public class ConfigChapter
{
    private List<DefChapter.BattleData> battleDataList = new List<DefChapter.BattleData>();
    private Dictionary<int, DefMonster.MonsterData> monsterDic = new Dictionary<int, DefMonster.MonsterData>();
    private Dictionary<string, List<DefChapter.BattlePathData>> pathDic = new Dictionary<string, List<DefChapter.BattlePathData>>();
    private Dictionary<string, List<DefChapter.BattleBirthData>> birthDic = new Dictionary<string, List<DefChapter.BattleBirthData>>();

    public ConfigChapter()
    {
        Init();
    }

    private void Init()
    {

    }

    public void Destroy()
    {
        battleDataList.Clear();
        monsterDic.Clear();
        pathDic.Clear();
        birthDic.Clear();
    }

    public void SetConfig(string _fun, object[] _data)
    {
        // _fun must name a public method such as SetBattleData, and _data must match its
        // parameters, for example one XmlDocument.
        MethodInfo mi = GetType().GetMethod(_fun);
        if (mi != null) mi.Invoke(this, _data);
    }

    #region 关卡

    /// <summary>
    /// 设置关卡表 battle.xml
    /// </summary>
    public void SetBattleData(XmlDocument _xmlDoc)
    {
        battleDataList.Clear();
        if (_xmlDoc != null)
        {
            foreach (XmlElement element in _xmlDoc.GetElementsByTagName("item"))
            {
                DefChapter.BattleData data = new DefChapter.BattleData();
                // A missing or non-numeric attribute makes int.Parse throw, which stops the load
                // part way; rows already added are kept.
                data.ID = int.Parse(element.GetAttribute("ID"));
                data.chapterID = int.Parse(element.GetAttribute("chapter"));
                data.type = int.Parse(element.GetAttribute("type"));
                data.name = element.GetAttribute("name");
                data.iconID = element.GetAttribute("iconID");
                data.standRes = element.GetAttribute("standRes");
                data.addInfo = element.GetAttribute("addInfo");
                data.storyDes = element.GetAttribute("storyDes");
                // pre holds another stage ID, and GetBattlePreData follows it.
                data.pre = int.Parse(element.GetAttribute("pre"));
                data.bossID = int.Parse(element.GetAttribute("bossID"));
                data.maxStarReward = int.Parse(element.GetAttribute("maxStarReward"));
                data.gemStart = int.Parse(element.GetAttribute("gemStart"));
                data.path = element.GetAttribute("path");
                // "0" 给出 [0]，ID 为 0 的玩法不加载
                data.playModelTypeList = Main.monoTool.CutStringToInt(element.GetAttribute("playModelType"));
                data.playModelIDList = Main.monoTool.CutStringToInt(element.GetAttribute("playModelID"));
                battleDataList.Add(data);
            }
        }
    }

    /// <summary>
    /// The scan returns the first row with this ID in file order, so a duplicate ID later in the
    /// file is never returned.
    /// </summary>
    public DefChapter.BattleData GetBattleData(int _battleId)
    {
        for (int i = 0; i < battleDataList.Count; i++)
        {
            if (battleDataList[i].ID == _battleId)
            {
                return battleDataList[i];
            }
        }
        return default(DefChapter.BattleData);
    }

    /// <summary>
    /// 返回副本，调用者可以删改
    /// </summary>
    public List<DefChapter.BattleData> GetBattleDataList()
    {
        return new List<DefChapter.BattleData>(battleDataList);
    }

    /// <summary>
    /// 第几关（从1开始），没有时为0
    /// </summary>
    public int GetBattleIndex(int _battleId)
    {
        // For example, with stages 1001, 1002 and 1003 loaded in that order, 1003 gives 3 and 2000
        // gives 0.
        for (int i = 0; i < battleDataList.Count; i++)
        {
            if (battleDataList[i].ID == _battleId)
            {
                return i + 1;
            }
        }
        return 0;
    }

    public DefChapter.BattleData GetBattlePreData(int _battleId)
    {
        return GetBattleData(GetBattleData(_battleId).pre);
    }

    public DefChapter.ChapterData GetChapterDataByBattleID(int _battleId)
    {
        // Only chapterID is filled; the other ChapterData fields keep their defaults.
        DefChapter.ChapterData data = new DefChapter.ChapterData();
        data.chapterID = GetBattleData(_battleId).chapterID;
        return data;
    }

    #endregion

    #region 怪物

    /// <summary>
    /// 设置怪物表 monster.xml；equip 为 "0" 时没有装备
    /// </summary>
    public void SetMonsterData(XmlDocument _xmlDoc)
    {
        monsterDic.Clear();
        if (_xmlDoc != null)
        {
            foreach (XmlElement element in _xmlDoc.GetElementsByTagName("item"))
            {
                DefMonster.MonsterData data = new DefMonster.MonsterData();
                data.ID = int.Parse(element.GetAttribute("ID"));
                data.res = element.GetAttribute("res");
                data.headRes = element.GetAttribute("headRes");
                data.des = element.GetAttribute("desc");
                data.type = int.Parse(element.GetAttribute("type"));
                data.atk = int.Parse(element.GetAttribute("atk"));
                data.hp = long.Parse(element.GetAttribute("hp"));
                // skill has no "0" check, so every monster gets a skillArray, while equipArray is
                // left unset when equip is "0".
                data.skillArray = Main.monoTool.CutStringToInt(element.GetAttribute("skill")).ToArray();
                string equip = element.GetAttribute("equip");
                if (equip != "0")
                {
                    data.equipArray = Main.monoTool.CutStringToInt(equip).ToArray();
                }
                // When monster IDs repeat, the later row wins.
                monsterDic[data.ID] = data;
            }
        }
    }

    public DefMonster.MonsterData GetMonsterData(int _monsterId)
    {
        DefMonster.MonsterData data;
        monsterDic.TryGetValue(_monsterId, out data);
        return data;
    }

    #endregion

    #region 关卡路径

    /// <summary>
    /// 设置一个关卡路径文件 {path}.xml：info path，item x y 为路径，birth 为出生点
    /// </summary>
    public void SetBattlePathData(XmlDocument _xmlDoc)
    {
        // If there are several info elements, the last one's path is used.
        string path = string.Empty;
        foreach (XmlElement element in _xmlDoc.GetElementsByTagName("info"))
        {
            path = element.GetAttribute("path");
        }

        List<DefChapter.BattlePathData> pathList = new List<DefChapter.BattlePathData>();
        foreach (XmlElement element in _xmlDoc.GetElementsByTagName("item"))
        {
            DefChapter.BattlePathData data = new DefChapter.BattlePathData();
            data.x = int.Parse(element.GetAttribute("x"));
            data.y = int.Parse(element.GetAttribute("y"));
            pathList.Add(data);
        }

        List<DefChapter.BattleBirthData> birthList = new List<DefChapter.BattleBirthData>();
        foreach (XmlElement element in _xmlDoc.GetElementsByTagName("birth"))
        {
            DefChapter.BattleBirthData data = new DefChapter.BattleBirthData();
            // Only "1" enables a birth point; any other value, or no attribute, leaves it
            // disabled.
            data.isEnabled = element.GetAttribute("enabled") == "1";
            data.priority = int.Parse(element.GetAttribute("priority"));
            data.x = int.Parse(element.GetAttribute("x"));
            data.y = int.Parse(element.GetAttribute("y"));
            data.direction = int.Parse(element.GetAttribute("direction"));
            birthList.Add(data);
        }
        // Loading the same path again replaces both of its lists. Other paths are kept, and only
        // Destroy clears these dictionaries.
        pathDic[path] = pathList;
        birthDic[path] = birthList;
    }

    /// <summary>
    /// Returns null for a path that has not been loaded. Otherwise it returns the stored list
    /// itself, so changes made by the caller alter the table.
    /// </summary>
    public List<DefChapter.BattlePathData> GetBattlePathData(string _path)
    {
        List<DefChapter.BattlePathData> list;
        pathDic.TryGetValue(_path, out list);
        return list;
    }

    public List<DefChapter.BattleBirthData> GetBattleBirthData(string _path)
    {
        List<DefChapter.BattleBirthData> list;
        birthDic.TryGetValue(_path, out list);
        return list;
    }

    #endregion
}
