/*
 * Reads key/value rows from one XmlDocument into public fields and two small structs, matching
 * each row's key in a switch. A row with an unknown key is ignored, and a repeated key keeps its
 * last value. Nothing is reset before loading, so keys absent from the file keep their earlier
 * values.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

/// <summary>
/// 全局参数表：每行 item key value
/// </summary>
public class ConfigGlobal
{
    public struct UnLockPvpInfo
    {
        public int unLockId;
    }

    public struct AlterNameInfo
    {
        public int alterNameCount;
        public int nameChangPriNor;
        public int nameChangPriFst;
    }

    /// <summary>
    /// 购买体力的金币
    /// </summary>
    public int powerGold;
    /// <summary>
    /// 该关完成后显示任务提示
    /// </summary>
    public int showTaskWithBattleId;
    /// <summary>
    /// 不显示关卡详情直接进入的关卡
    /// </summary>
    public List<int> noTipsLevel = new List<int>();
    /// <summary>
    /// 满星奖励为技能的关卡
    /// </summary>
    public int GetSkillBattleID;
    public UnLockPvpInfo unLockPvpInfo;
    /// <summary>
    /// These are fields, not properties, so SetGlobalData can assign their members in place; as
    /// properties those member assignments would not compile.
    /// </summary>
    public AlterNameInfo alterNameInfo;

    public ConfigGlobal()
    {
        Init();
    }

    private void Init()
    {

    }

    public void Destroy()
    {
        // Only the list is cleared; the integer fields and both structs keep their loaded values.
        noTipsLevel.Clear();
    }

    public void SetConfig(string _fun, object[] _data)
    {
        MethodInfo mi = GetType().GetMethod(_fun);
        if (mi != null) mi.Invoke(this, _data);
    }

    public void SetGlobalData(XmlDocument _xmlDoc)
    {
        if (_xmlDoc != null)
        {
            foreach (XmlElement element in _xmlDoc.GetElementsByTagName("item"))
            {
                string value = element.GetAttribute("value");
                switch (element.GetAttribute("key"))
                {
                    case "powerGold": powerGold = int.Parse(value); break;
                    case "showTaskWithBattleId": showTaskWithBattleId = int.Parse(value); break;
                    // The whole list is replaced by the one CutStringToInt returns, not appended
                    // to.
                    case "noTipsLevel": noTipsLevel = Main.monoTool.CutStringToInt(value); break;
                    case "GetSkillBattleID": GetSkillBattleID = int.Parse(value); break;
                    case "unLockId": unLockPvpInfo.unLockId = int.Parse(value); break;
                    case "alterNameCount": alterNameInfo.alterNameCount = int.Parse(value); break;
                    case "nameChangPriNor": alterNameInfo.nameChangPriNor = int.Parse(value); break;
                    case "nameChangPriFst": alterNameInfo.nameChangPriFst = int.Parse(value); break;
                }
            }
        }
    }
}
