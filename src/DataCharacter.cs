/*
 * SetData copies the server's character message field by field and derives pvpScoreInfo from the
 * loaded PVP rank table.
 */
using ProtocolClient;

/// <summary>
/// 角色信息
/// </summary>
public class DataCharacter
{
    public int ID;
    public string name;
    public string headicon;
    public bool isWXUser;
    public bool isGetDailyBonus;
    /// <summary>
    /// VIP剩余秒数
    /// </summary>
    public int vipReamainday;
    /// <summary>
    /// VIP剩余天数不超过它时可以购买/续费
    /// </summary>
    public int keepdays;
    public int viplevel;
    public int pvpPoint;
    public int pvpTotal;
    public ConfigFightModel.PvpScoreInfo pvpScoreInfo;
    public int sceneChapterBattleID;
    public PowerInfo power;
    /// <summary>
    /// 战斗: 血量、携带的技能、装备及其等级
    /// </summary>
    public int hp;
    public int[] skillArray;
    public int[] equipArray;
    public int[] equipLevelArray;

    public void SetData(SC_CharacterList data)
    {
        ID = data.id;
        name = data.name;
        headicon = data.headicon;
        isWXUser = data.isWXUser;
        isGetDailyBonus = data.isGetDailyBonus;
        vipReamainday = data.vipReamainday;
        keepdays = data.keepdays;
        viplevel = data.viplevel;
        pvpPoint = data.pvpPoint;
        pvpTotal = data.pvpTotal;
        // The fight model table must be loaded first. Without it, or with a score below every
        // rank, pvpScoreInfo is a zeroed struct with null headFrame. The rank is computed only
        // here, so a later change to pvpPoint does not update it.
        pvpScoreInfo = Main.config.fightModel.GetStageScoreInfo(pvpPoint);
        power = data.power;
        hp = data.hp;
        skillArray = data.skills;
        equipArray = data.equips;
        equipLevelArray = data.equipLevels;
    }

    public void Destroy()
    {
    }
}
