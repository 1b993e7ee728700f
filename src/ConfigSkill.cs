/*
 * Loads skill rows from an XML table into two in-memory lists and answers lookups over them by
 * linear scan in file order. SetSkillData clears both lists and refills them, so it must run
 * before any getter can return real rows, and Destroy empties them again. Each item element
 * becomes one SkillData: words IDs are resolved to text through Main.config.language, and several
 * '-' separated attributes are parsed into function-and-parameter lists. Single-row lookups return
 * the first match, and a miss yields a SkillData with skillID 0, an empty string or 0. Loaders are
 * reached by method name through SetConfig.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;

/// <summary>
/// Holds every skill level row; playerSkillDataList is the subset whose type is not 4.
/// </summary>
public class ConfigSkill
{
    /// <summary>
    /// Holds one row per skill level, so a skill ID appears once for each level in the table; every
    /// lookup by ID alone scans this list and stops at the first row found.
    /// </summary>
    private List<DefSkill.SkillData> skillDataList = new List<DefSkill.SkillData>();                                // 技能数据列表
    /// <summary>
    /// Only GetSkillDataById and GetPlayerSkillList read this list; every other getter uses
    /// skillDataList, so type 4 rows are still reachable through them.
    /// </summary>
    private List<DefSkill.SkillData> playerSkillDataList = new List<DefSkill.SkillData>();                          // 角色技能数据列表

    public ConfigSkill()
    {
        Init();
    }

    private void Init()
    {

    }

    /// <summary>
    /// Clears both lists without replacing them, so the object stays usable and a later
    /// SetSkillData call refills the same instances.
    /// </summary>
    public void Destroy()
    {
        skillDataList.Clear();
        playerSkillDataList.Clear();
    }

    #region 通用方法

    /// <summary>
    /// Looks up a public method by exact name and passes _data as its argument array; an unknown
    /// name does nothing, while a wrong argument count or type makes Invoke throw.
    /// GetMethod(string) throws AmbiguousMatchException for overloaded names, so GetSkillData and
    /// GetSkillIcon cannot be reached this way.
    /// </summary>
    public void SetConfig(string _fun, object[] _data)
    {
        MethodInfo mi = GetType().GetMethod(_fun);
        if (mi != null) mi.Invoke(this, _data);
    }

    #endregion

    #region 技能配置
    /// <summary>
    /// 设置战斗技能数据列表
    /// </summary>
    public void SetSkillData(XmlDocument _xmlDoc)
    {
        // Clearing first makes a reload replace the table rather than append to it, and a null
        // document leaves both lists empty.
        skillDataList.Clear();
        playerSkillDataList.Clear();
        if (_xmlDoc != null)
        {
            int wordsID;
            // The language table is fetched once and reused for every words ID in the loop.
            ConfigLanguage language = Main.config.language;
            // Every item element in the document is read, wherever it sits in the tree.
            XmlNodeList xmlNodeList = _xmlDoc.GetElementsByTagName("item");
            foreach (XmlElement element in xmlNodeList)
            {
                string cutStr = string.Empty;
                List<string> cutStrList;
                DefSkill.SkillData skillData = new DefSkill.SkillData();
                // GetAttribute returns an empty string for a missing attribute, so int.Parse
                // throws here and below; the load then stops, and rows finished before the bad one
                // stay in both lists.
                skillData.skillID = int.Parse(element.GetAttribute("ID"));
                skillData.level = int.Parse(element.GetAttribute("level"));
                skillData.icoID = element.GetAttribute("icon");
                skillData.type = int.Parse(element.GetAttribute("type"));
                // Parsed as sbyte, so a career value outside -128 to 127 throws OverflowException.
                skillData.career = sbyte.Parse(element.GetAttribute("career"));
                skillData.quality = int.Parse(element.GetAttribute("quality"));

                // The name attribute holds a words ID, not display text; the same holds for des,
                // des2, skillTypeDes and qualityDes below.
                wordsID = int.Parse(element.GetAttribute("name"));
                skillData.name = language.GetInfoByIndex(wordsID);
                // Text is resolved first and then wrapped by quality, so later lookups by name
                // compare against the wrapped text.
                skillData.name = Main.config.color.GetColorByQuality(skillData.name, skillData.quality);

                wordsID = int.Parse(element.GetAttribute("des"));
                skillData.des = language.GetInfoByIndex(wordsID);

                wordsID = int.Parse(element.GetAttribute("des2"));
                skillData.des2 = language.GetInfoByIndex(wordsID);

                skillData.cd = int.Parse(element.GetAttribute("cd"));
                skillData.unlock = int.Parse(element.GetAttribute("unlock"));

                skillData.green = int.Parse(element.GetAttribute("green"));
                skillData.red = int.Parse(element.GetAttribute("red"));
                skillData.yellow = int.Parse(element.GetAttribute("yellow"));
                skillData.blue = int.Parse(element.GetAttribute("blue"));
                skillData.purple = int.Parse(element.GetAttribute("purple"));

                // GetImmediateSkillIDList selects rows whose value here is 2.
                skillData.isImmediate =  int.Parse(element.GetAttribute("immediate"));
                skillData.isTirggerBuff = int.Parse(element.GetAttribute("ifTactics"));
                skillData.haveMagic = int.Parse(element.GetAttribute("magic"));
                skillData.effectID = int.Parse(element.GetAttribute("effectID"));
                skillData.round = int.Parse(element.GetAttribute("round"));

                // The table's point column is stored as aiScore.
                skillData.aiScore = int.Parse(element.GetAttribute("point"));
                skillData.goodsID = int.Parse(element.GetAttribute("goodsID"));
                skillData.skillItemId = int.Parse(element.GetAttribute("skillItemID"));
                skillData.isCompose = int.Parse(element.GetAttribute("isCompose"));
                skillData.skillSign = int.Parse(element.GetAttribute("skillSign"));
                skillData.skillType = int.Parse(element.GetAttribute("skillType"));
                wordsID = int.Parse(element.GetAttribute("skillTypeDes"));
                skillData.skillTypeDes = language.GetInfoByIndex(wordsID);
                // Kept as raw text; the parsed form goes into allowConditionList further down.
                skillData.allowCondition = element.GetAttribute("allowCondition");
                skillData.skillXYProcess = element.GetAttribute("skillXYProcess");
                skillData.isShowSkillName = int.Parse(element.GetAttribute("isShowSkillName"));

                wordsID = int.Parse(element.GetAttribute("qualityDes"));
                skillData.qualityDes = language.GetInfoByIndex(wordsID);

                // roundValue is read by position: slot 0 red, 1 blue, 2 yellow, 3 green, 4 purple.
                // A slot holding "0" leaves its field untouched, and slots past the fifth are
                // ignored. For example, "0-3-0-0-2" sets roundBlue 3 and roundPurple 2.
                cutStr = element.GetAttribute("roundValue");
                // A whole attribute of "0" skips parsing, and the five round fields then keep
                // whatever value a new SkillData starts with.
                if (cutStr != "0")
                {
                    cutStrList = Main.monoTool.CutString(cutStr, '-');
                    if (cutStrList != null)
                    {
                        for (int i = 0; i < cutStrList.Count; i++)
                        {
                            if (cutStrList[i] != "0")
                            {
                                // A slot that is not a number makes int.Parse throw and stops the
                                // load.
                                if (i == 0) skillData.roundRed = int.Parse(cutStrList[i]);
                                else if (i == 1) skillData.roundBlue = int.Parse(cutStrList[i]);
                                else if (i == 2) skillData.roundYellow = int.Parse(cutStrList[i]);
                                else if (i == 3) skillData.roundGreen = int.Parse(cutStrList[i]);
                                else if (i == 4) skillData.roundPurple = int.Parse(cutStrList[i]);
                            }
                        }
                    }
                }

                // Entries use the name(a,b) form: the name before '(' and the last character
                // dropped. "0" means none; an entry without '(' throws.
                skillData.castingList = new List<DefSkill.SkillCasting>();
                cutStr = element.GetAttribute("casting");
                if (cutStr != "0")
                {
                    cutStrList = Main.monoTool.CutString(cutStr, '-');
                    if (cutStrList != null)
                    {
                        for (int i = 0; i < cutStrList.Count; i++)
                        {
                            int index = cutStrList[i].IndexOf('(');
                            string funcName = cutStrList[i].Substring(0, index);
                            // The length passed is Length - 2 - index, which drops the '(' and the
                            // last character. For "hit(1,2)" the length is 8 and index is 3, so
                            // Substring(4, 3) gives "1,2".
                            string funcData = cutStrList[i].Substring(index + 1, cutStrList[i].Length - 2 - index);
                            DefSkill.SkillCasting casting = new DefSkill.SkillCasting();
                            casting.function = funcName;
                            casting.parList = Main.monoTool.CutStringToInt(funcData, ',');
                            skillData.castingList.Add(casting);
                        }
                    }
                }
                // Each entry is name(target,a,b,...): the first argument is kept as text for
                // targetFunction, and the rest are parsed as ints. For "x(f,1,2)" this gives
                // function "x", target "f" and parameters 1 and 2. Text with no comma makes
                // Substring throw.
                skillData.invalidList = new List<DefSkill.SkillInvalid>();
                cutStr = element.GetAttribute("invalid");
                if (cutStr != "0")
                {
                    cutStrList = Main.monoTool.CutString(cutStr, '-');
                    if (cutStrList != null)
                    {
                        for (int i = 0; i < cutStrList.Count; i++)
                        {
                            int index = cutStrList[i].IndexOf('(');
                            string funcName = cutStrList[i].Substring(0, index);
                            string funcData = cutStrList[i].Substring(index + 1, cutStrList[i].Length - 2 - index);
                            DefSkill.SkillInvalid invalid = new DefSkill.SkillInvalid();
                            invalid.function = funcName;
                            // Splits the argument text at its first comma: the part before it
                            // becomes the target function name and the rest holds the integer
                            // parameters.
                            index = funcData.IndexOf(',');
                            invalid.targetFunction = funcData.Substring(0, index);
                            // For funcData "f,1,2" the length is 5 and the comma index is 1, so
                            // Substring(2, 3) gives "1,2"; unlike the casting parse, no trailing
                            // character is dropped here.
                            invalid.parList = Main.monoTool.CutStringToInt(funcData.Substring(index + 1, funcData.Length - 1 - index), ',');
                            skillData.invalidList.Add(invalid);
                        }
                    }
                }
                // allowCondition and skillXYProcess are also stored raw above; these lists are the
                // same text parsed with the casting format.
                skillData.allowConditionList = new List<DefSkill.SkillCasting>();
                cutStr = element.GetAttribute("allowCondition");
                // Same "0" rule as the other lists; a missing attribute is an empty string, which
                // is not "0", so it goes on to CutString.
                if (!cutStr.Equals("0"))
                {
                    cutStrList = Main.monoTool.CutString(cutStr, '-');
                    if (cutStrList != null)
                    {
                        for (int i = 0; i < cutStrList.Count; i++)
                        {
                            int index = cutStrList[i].IndexOf("(");
                            string funcName = cutStrList[i].Substring(0, index);
                            string reqCondition = cutStrList[i].Substring(index + 1, cutStrList[i].Length - 2 - index);

                            DefSkill.SkillCasting casting = new DefSkill.SkillCasting();
                            casting.function = funcName;
                            casting.parList = Main.monoTool.CutStringToInt(reqCondition, ',');
                            skillData.allowConditionList.Add(casting);
                        }
                    }
                }
                skillData.skillProcessList = new List<DefSkill.SkillCasting>();
                cutStr = element.GetAttribute("skillXYProcess");
                if (!cutStr.Equals("0"))
                {
                    cutStrList = Main.monoTool.CutString(cutStr, '-');
                    if (cutStrList != null)
                    {
                        for (int i = 0; i < cutStrList.Count; i++)
                        {
                            int index = cutStrList[i].IndexOf("(");
                            string funcName = cutStrList[i].Substring(0, index);
                            string funcData = cutStrList[i].Substring(index + 1, cutStrList[i].Length - 2 - index);
                            DefSkill.SkillCasting casting = new DefSkill.SkillCasting();
                            casting.function = funcName;
                            casting.parList = Main.monoTool.CutStringToInt(funcData, ',');
                            skillData.skillProcessList.Add(casting);
                        }
                    }
                }
                // The table's index column becomes orderIndex and linkID becomes recommendId.
                skillData.orderIndex = int.Parse(element.GetAttribute("index"));
                skillData.recommendId = int.Parse(element.GetAttribute("linkID"));
                // Type 4 rows appear only in the full list, so player-skill lookups never return
                // them.
                if (skillData.type != 4)
                {
                    playerSkillDataList.Add(skillData);
                }
                // Every row goes into the full list whatever its type, and always after the player
                // list check, so both lists keep file order.
                skillDataList.Add(skillData);
            }
        }
    }
    /// <summary>
    /// 获取战斗技能数据
    /// </summary>
    /// <param name="_skillID">技能ID</param>
    public DefSkill.SkillData GetSkillData(int _skillID)
    {
        // Matches on ID alone, so it returns whichever level of the skill comes first in the
        // table; a miss returns this new value with skillID set to 0.
        DefSkill.SkillData skillData = new DefSkill.SkillData();
        if (skillDataList != null)
        {
            for (int i = 0; i < skillDataList.Count; i++)
            {
                if (skillDataList[i].skillID == _skillID)
                {
                    return skillDataList[i];
                }
            }
        }
        skillData.skillID = 0;
        return skillData;
    }
    /// <summary>
    /// 获取下一级的技能信息，没有即返回ID为0 
    /// </summary>
    public DefSkill.SkillData GetNextLevelSkillData(DefSkill.SkillData skillData)
    {
        // Level 5 is treated as the top level. The default value returned there also has skillID
        // 0, so callers check skillID == 0 in every case.
        if (skillData.level == 5) //已经是最高级了
        {
            return default(DefSkill.SkillData);
        }
        // Asks for the same ID one level higher; for example, level 3 of skill 1001 looks up
        // (1001, 4), and a missing row comes back with skillID 0.
        return GetSkillData(skillData.skillID, skillData.level + 1);
    }
    /// <summary>
    /// 获取战斗技能数据
    /// </summary>
    /// <param name="_skillID">技能ID</param>
    /// <param name="_level">技能等级</param>
    public DefSkill.SkillData GetSkillData(int _skillID, int _level)
    {
        // Level 0 is looked up as level 1.
        if (_level == 0) _level = 1;
        // Both ID and level must match; the first such row in file order wins.
        DefSkill.SkillData skillData = new DefSkill.SkillData();
        if (skillDataList != null)
            {
                for (int i = 0; i < skillDataList.Count; i++)
                {
                    if (skillDataList[i].skillID == _skillID)
                    {
                        if (skillDataList[i].level == _level)
                        {
                            return skillDataList[i];
                        }
                    }
                }
            }
        skillData.skillID = 0;
        // This result is discarded; a missing ID and level always yield skillID 0.
        GetSkillData(_skillID);
        return skillData;
    }
    /// <summary>
    /// 获取技能等级
    /// </summary>
    public string GetSkillLevel(int level)
    {
        // Returns the quality-wrapped name of the first row whose unlock value equals the
        // argument, or an empty string when none does.
        for (int i = 0; i < skillDataList.Count; i++)
        {
            if (skillDataList[i].unlock == level)
            {
                return skillDataList[i].name;
            }

        }
        return string.Empty;
    }
    /// <summary>
    /// 获取技能合成表ID
    /// </summary>
    public int GetSkillComposeItemId(int id)
    {
        // Returns the skillItemId of the first row with this ID, which is the first level listed
        // for that skill; 0 when none is found.
        for (int i = 0; i < skillDataList.Count; i++)
        {
            if (skillDataList[i].skillID == id)
            {
                return skillDataList[i].skillItemId;
            }
        }
        return 0;
    }
    /// <summary>
    /// 根据合成物品id获得技能id
    /// </summary>
    public int GetSkillIdByItemId(int itemid)
    {
        // The argument is a compose ID; matching uses the ID of the compose row found for it, not
        // the argument itself.
        DefCompose.ComposeData data = Main.config.compose.GetComposeDataByComposeID(itemid);
        // A skill whose skillItemId is 0 matches when the compose row's ID is 0.
        for (int i = 0; i < skillDataList.Count; i++)
        {
            if (skillDataList[i].skillItemId == data.ID)
            {
                return skillDataList[i].skillID;
            }
        }
        return 0;
    }
    /// <summary>
    /// 根据物品获取技能id
    /// </summary>
    public int GetSkillIdByItem(int itemid)
    {
        // Compares the argument directly with skillItemId, unlike GetSkillIdByItemId, which first
        // resolves it through the compose table; 0 means no match.
        for (int i = 0; i < skillDataList.Count; i++)
        {
            if (skillDataList[i].skillItemId == itemid)
            {
                return skillDataList[i].skillID;
            }
        }
        return 0;
    }
    /// <summary>
    /// 根据技能名获取技能图标
    /// </summary>
    public string GetSkillIcon(string name)
    {
        // Uses exact string equality against the stored, colour-wrapped name and returns the first
        // row's icon, or an empty string when none matches.
        for (int i = 0; i < skillDataList.Count; i++)
        {
            if (skillDataList[i].name == name)
            {
                return skillDataList[i].icoID;
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// 根据技能ID获取技能图标
    /// </summary>
    public string GetSkillIcon(int id)
    {
        // Matches on ID alone, so all levels of a skill that share an icon give the same result;
        // an empty string means no match.
        for (int i = 0; i < skillDataList.Count; i++)
        {
            if (skillDataList[i].skillID == id)
            {
                return skillDataList[i].icoID;
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// 获得技能列表
    /// </summary>
    public List<DefSkill.SkillData> GetSkillList()
    {
        // Returns the live list, so a caller's changes alter the configuration itself.
        return skillDataList;
    }
    /// <summary>
    /// 根据技能Id获得技能data
    /// </summary>
    public DefSkill.SkillData GetSkillDataById(int skillId, int level = 1)
    {
        // Searches only the non-type-4 list and defaults to level 1; on a miss it returns this
        // freshly constructed value as is, without setting skillID the way GetSkillData does.
        DefSkill.SkillData data = new DefSkill.SkillData();
        for (int i = 0, j = playerSkillDataList.Count; i < j; i++)
        {
            if (playerSkillDataList[i].skillID == skillId)
            {
                if (playerSkillDataList[i].level == level)
                {
                    data = playerSkillDataList[i];
                    break;
                }
            }
        }
        return data;
    }
    /// <summary>
    /// 获得角色技能
    /// </summary>
    public List<DefSkill.SkillData> GetPlayerSkillList(int level = 1)
    {
        // Builds a new list on each call, so callers may change it freely; with the default level
        // it holds the level 1 row of each player skill.
        List<DefSkill.SkillData> list = new List<DefSkill.SkillData>();
        for (int i = 0, j = playerSkillDataList.Count; i < j; i++)
        {
            if (playerSkillDataList[i].level == level)
            {
                list.Add(playerSkillDataList[i]);
            }
        }
        return list;
    }
    /// <summary>
    /// 获得战斗技能
    /// </summary>
    public List<int> GetImmediateSkillIDList()
    {
        // Adds one ID per matching row, so a skill with several level rows marked 2 appears
        // several times; for example, five levels give the same ID five times.
        List<int> list = new List<int>();
        for (int i = 0; i < skillDataList.Count; i++)
        {
            if (skillDataList[i].isImmediate == 2)
            {
                list.Add(skillDataList[i].skillID);
            }
        }
        return list;
    }
    #endregion
}
