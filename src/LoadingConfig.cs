/*
 * Builds the ordered list of XML config files to fetch at startup. Each entry is tagged with a
 * config type and the name of the setter that consumes it. Init clears and refills the list, so
 * calling it twice leaves no duplicates. GetLoadingList hands out the live list, not a copy. Every
 * entry built by _add shares the same web address, loading type and read type; only the file name,
 * config type and setter name differ.
 */
using System.Collections.Generic;

/// <summary>
/// 启动时要加载的配置表列表；语言表最先，颜色表在技能表之前
/// </summary>
public class LoadingConfig
{
    public delegate void LoadingCompleteFun();

    private List<DefLoading.LoadingRes> loadingList = new List<DefLoading.LoadingRes>();

    public LoadingConfig()
    {
    }

    /// <summary>
    /// 按 DefLoading.WEB_XML_ADDRESS 和当前语言建立列表
    /// </summary>
    public void Init()
    {
        loadingList.Clear();
        // The file name carries the language as a number, so languageType 1 gives
        // language_config1.xml.
        _add("language_config" + ((int)MonoTool.languageType).ToString() + ".xml", ConfigManager.LANGUAGE, "SetLanguageData");
        _add("color.xml", ConfigManager.COLOR, "SetColorData");
        _add("chinese_words.xml", ConfigManager.CHINESE_WORDS, "SetChineseWordsData");
        _add("global.xml", ConfigManager.GLOBAL, "SetGlobalData");
        _add("compose.xml", ConfigManager.COMPOSE, "SetComposeData");
        _add("skill.xml", ConfigManager.SKILL, "SetSkillData");
        _add("equip.xml", ConfigManager.EQUIP, "SetEquipData");
        _add("goods.xml", ConfigManager.GOODS, "SetGoodsData");
        // battle.xml and monster.xml share one config type, as do the four shop and charge files.
        // Only the setter name tells them apart.
        _add("battle.xml", ConfigManager.CHAPTER, "SetBattleData");
        _add("monster.xml", ConfigManager.CHAPTER, "SetMonsterData");
        _add("battle_drop.xml", ConfigManager.BATTLE_DROP, "SetDropData");
        _add("fight_model.xml", ConfigManager.FIGHT_MODEL, "SetPvpScoreData");
        _add("effect.xml", ConfigManager.EFFECT, "SetEffectData");
        _add("shop.xml", ConfigManager.SHOP, "SetShopData");
        _add("charge.xml", ConfigManager.SHOP, "SetChargeData");
        _add("charge_item.xml", ConfigManager.SHOP, "SetChargeItemData");
        _add("charge_reward.xml", ConfigManager.SHOP, "SetChargeRewardData");
        _add("sign.xml", ConfigManager.SIGN, "SetSignData");
        _add("task_guid.xml", ConfigManager.TASK, "SetTaskGuidData");
        _add("player_icon.xml", ConfigManager.PLAYER_MODEL, "SetPlayerIcon");
    }

    private void _add(string fileName, int configType, string configFun)
    {
        loadingList.Add(CreateConfigRes(DefLoading.WEB_XML_ADDRESS, fileName, DefLoading.LoadingType.WEB, DefLoading.ReadType.XML, configType, configFun));
    }

    public List<DefLoading.LoadingRes> GetLoadingList()
    {
        return loadingList;
    }

    public void ClearLoadingList()
    {
        loadingList.Clear();
    }

    /// <summary>
    /// Takes every field as a parameter, while _add fixes the address, loading type and read type.
    /// </summary>
    public DefLoading.LoadingRes CreateConfigRes(string address, string fileName, DefLoading.LoadingType loadingType, DefLoading.ReadType readType, int configType, string configFun)
    {
        DefLoading.LoadingRes res = new DefLoading.LoadingRes();
        res.address = address;
        res.fileName = fileName;
        res.loadingType = loadingType;
        res.readType = readType;
        res.configType = configType;
        res.configFun = configFun;
        return res;
    }
}
