/// <summary>
/// 所有配置表；加载时按 configType 把 XmlDocument 交给对应表的 SetConfig
/// </summary>
public class ConfigManager
{
    /// <summary>
    /// These are the keys for SetConfig's switch; each value selects one table field below.
    /// </summary>
    public const int LANGUAGE = 0;
    public const int COLOR = 1;
    public const int SKILL = 2;
    public const int COMPOSE = 3;
    public const int SHOP = 4;
    public const int CHAPTER = 5;
    public const int EQUIP = 6;
    public const int GOODS = 7;
    public const int GLOBAL = 8;
    public const int FIGHT_MODEL = 9;
    public const int BATTLE_DROP = 10;
    public const int EFFECT = 11;
    public const int GEM = 12;
    public const int CHINESE_WORDS = 13;
    public const int SIGN = 14;
    public const int TASK = 15;
    public const int PLAYER_MODEL = 16;
    /// <summary>
    /// The numbering skips 17, which has no case, so a configType of 17 is ignored like any other
    /// unknown value.
    /// </summary>
    public const int PLAY_MODEL = 18;

    /// <summary>
    /// Init creates each field once and nothing here reassigns it, so after construction none is
    /// null and Destroy and SetConfig use them without checks.
    /// </summary>
    public ConfigLanguage language;
    public ConfigColor color;
    public ConfigSkill skill;
    public ConfigCompose compose;
    public ConfigShop shop;
    public ConfigChapter chapter;
    public ConfigEquip equip;
    public ConfigGoods goods;
    public ConfigGlobal global;
    public ConfigFightModel fightModel;
    public ConfigBattleDrop battleDrop;
    public ConfigEffect effect;
    public ConfigGem gem;
    public ConfigChineseWords chineseWords;
    public ConfigSign sign;
    public ConfigTask task;
    public ConfigPlayerModel playerModel;
    public ConfigPVEPlayModel playModel;

    public ConfigManager()
    {
        Init();
    }

    /// <summary>
    /// Every table is created up front, so loaders can call SetConfig for tables in any order.
    /// </summary>
    private void Init()
    {
        language = new ConfigLanguage();
        color = new ConfigColor();
        skill = new ConfigSkill();
        compose = new ConfigCompose();
        shop = new ConfigShop();
        chapter = new ConfigChapter();
        equip = new ConfigEquip();
        goods = new ConfigGoods();
        global = new ConfigGlobal();
        fightModel = new ConfigFightModel();
        battleDrop = new ConfigBattleDrop();
        effect = new ConfigEffect();
        gem = new ConfigGem();
        chineseWords = new ConfigChineseWords();
        sign = new ConfigSign();
        task = new ConfigTask();
        playerModel = new ConfigPlayerModel();
        playModel = new ConfigPVEPlayModel();
    }

    /// <summary>
    /// 可以重复调用
    /// </summary>
    public void Destroy()
    {
        // Each table's Destroy clears its data but keeps the instance, so a second call does
        // nothing more and the tables can be loaded again afterwards. ConfigGlobal clears only its
        // list, so its integer settings survive.
        language.Destroy();
        color.Destroy();
        skill.Destroy();
        compose.Destroy();
        shop.Destroy();
        chapter.Destroy();
        equip.Destroy();
        goods.Destroy();
        global.Destroy();
        fightModel.Destroy();
        battleDrop.Destroy();
        effect.Destroy();
        gem.Destroy();
        chineseWords.Destroy();
        sign.Destroy();
        task.Destroy();
        playerModel.Destroy();
        playModel.Destroy();
    }

    /// <summary>
    /// 未知的 configType 不做处理
    /// </summary>
    public void SetConfig(int configType, string configFun, object[] args)
    {
        // For example, SetConfig(EFFECT, "SetEffectData", new object[] { doc }) matches case 11
        // and calls effect.SetConfig. That call finds the public SetEffectData by reflection and
        // invokes it with doc. configFun must name a public method of the selected table, and args
        // must fit its parameters.
        switch (configType)
        {
            case LANGUAGE: language.SetConfig(configFun, args); break;
            case COLOR: color.SetConfig(configFun, args); break;
            case SKILL: skill.SetConfig(configFun, args); break;
            case COMPOSE: compose.SetConfig(configFun, args); break;
            case SHOP: shop.SetConfig(configFun, args); break;
            case CHAPTER: chapter.SetConfig(configFun, args); break;
            case EQUIP: equip.SetConfig(configFun, args); break;
            case GOODS: goods.SetConfig(configFun, args); break;
            case GLOBAL: global.SetConfig(configFun, args); break;
            case FIGHT_MODEL: fightModel.SetConfig(configFun, args); break;
            case BATTLE_DROP: battleDrop.SetConfig(configFun, args); break;
            case EFFECT: effect.SetConfig(configFun, args); break;
            case GEM: gem.SetConfig(configFun, args); break;
            case CHINESE_WORDS: chineseWords.SetConfig(configFun, args); break;
            case SIGN: sign.SetConfig(configFun, args); break;
            case TASK: task.SetConfig(configFun, args); break;
            case PLAYER_MODEL: playerModel.SetConfig(configFun, args); break;
            // PLAY_MODEL, which is 18, targets playModel, the ConfigPVEPlayModel field, not
            // playerModel.
            case PLAY_MODEL: playModel.SetConfig(configFun, args); break;
        }
    }
}
