/*
 * Checks the game's configuration tables by loading them into a fresh `ConfigManager` and asking
 * for the values the screens and battles use. Each test gets new static state from the
 * constructor: `Main.monoTool`, the language type, and a `Main.config` that already holds the
 * language and colour tables. Tables come either from the files in `GameRun.DataDir` through
 * `File`, or from small XML documents that `Doc` builds out of `Row` strings. Text ids in rows
 * such as `name=50201` are looked up in the language table, so that table must be loaded before
 * the others.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;
using Xunit;

public class ConfigTests
{
    /// <summary>
    /// Default skill row; tests pass it to `Row` and override only the id, level and the fields
    /// under test.
    /// </summary>
    const string SkillRow = "ID=1 level=1 icon=i type=1 career=0 quality=2 name=50201 des=50211 des2=50212 skillTypeDes=50213 qualityDes=50214 cd=3 unlock=1"
        + " green=0 red=5 yellow=0 blue=0 purple=0 immediate=1 ifTactics=0 magic=1 effectID=1 round=0 point=10 goodsID=0 skillItemID=0 isCompose=0"
        + " skillSign=0 skillType=1 isShowSkillName=1 index=1 linkID=0 roundValue=0 casting=0 invalid=0 allowCondition=0 skillXYProcess=0";

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test and resets the
    /// shared static state that earlier tests changed.
    /// </summary>
    public ConfigTests()
    {
        EngineHost.Reset();
        // The start-table test checks stage icons against `NpcPosDic` on this component, so
        // `Main.monoTool` has to exist.
        Main.monoTool = EngineHost.CreateRoot("Main").AddComponent<MonoTool>();
        // The expected texts and prices are in this language;
        // `ShopPricesStringSkipsRepeatsAndFollowsLanguage` switches it, and the next constructor
        // sets it back.
        MonoTool.languageType = MonoTool.langType.CHINESE;
        Main.config = new ConfigManager();
        // The language table goes in first, because the other loaders turn numeric text ids into
        // strings through it.
        Main.config.SetConfig(ConfigManager.LANGUAGE, "SetLanguageData", new object[] { File("language_config0.xml") });
        // Skill names come back wrapped in colour tags by quality, so the colour table is needed
        // before any skill lookup.
        Main.config.SetConfig(ConfigManager.COLOR, "SetColorData", new object[] { File("color.xml") });
    }

    static XmlDocument File(string name)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(Path.Combine(GameRun.DataDir, name));
        return doc;
    }

    /// <summary>
    /// Wraps the given fragments in a single root element; they may be `Row` items or hand-written
    /// elements such as `&lt;info&gt;`.
    /// </summary>
    static XmlDocument Doc(params string[] rows)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml("<root>" + string.Concat(rows) + "</root>");
        return doc;
    }

    /// <summary>An item row from "key=value ..." defaults with some keys replaced.</summary>
    static string Row(string defaults, string over = "")
    {
        // Keys are attribute names and later pairs overwrite earlier ones, so overrides win. For
        // example, `Row("ID=1 type=1", "type=2")` gives `<item ID="1" type="2"/>`.
        Dictionary<string, string> d = new Dictionary<string, string>();
        // Pairs are split on spaces, so values cannot contain spaces; removing empty entries keeps
        // an empty override from adding a blank pair.
        foreach (string s in (defaults + " " + over).Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // The key is the text before the first '='; the rest is kept whole, so values such as
            // `x(f,1,2)-y(g,3)` reach the loader unchanged.
            d[s.Substring(0, s.IndexOf('='))] = s.Substring(s.IndexOf('=') + 1);
        }
        return "<item " + string.Join(" ", d.Select(p => p.Key + "=\"" + p.Value + "\"")) + "/>";
    }

    /// <summary>
    /// Loads every table in the loading list, then checks one lookup per table and the links
    /// between tables.
    /// </summary>
    [Fact]
    public void StartTablesOfDataXmlAnswerTheScreensLookups()
    {
        DefLoading.WEB_XML_ADDRESS = "http://127.0.0.1/xml/";
        LoadingConfig loading = new LoadingConfig();
        loading.Init();
        // The language file must come first in the list, for the same reason the constructor loads
        // it first.
        Assert.Equal("language_config0.xml", loading.GetLoadingList()[0].fileName);
        foreach (DefLoading.LoadingRes res in loading.GetLoadingList())
        {
            // Each list entry gives the manager's table type, the loader method's name and the
            // file name.
            Main.config.SetConfig(res.configType, res.configFun, new object[] { File(res.fileName) });
        }
        ConfigManager c = Main.config;
        Assert.Equal("gold_60:￥6|month_card:￥30|vip:￥68", c.shop.GetChargeDataStr());
        Assert.Equal("vip", c.shop.GetChargeDataByType(3)[0].payId);
        Assert.Equal("每日领取金币", c.shop.GetVipItemList()[0].itemDes);
        Assert.Equal("[0096ff]火攻[-]", c.skill.GetSkillData(1, 2).name);
        Assert.Equal(1, c.skill.GetSkillIdByItemId(610001));
        Assert.Equal(3, c.sign.GetSignDataByMonth(DateTime.Now.Month).Count);
        Assert.Equal("通关第一关", c.task.GetTaskGuidById(1).GuidInfo);
        Assert.Equal("初始头像", c.playerModel.GetIconInfoByName("1").IconName);
        Assert.Equal("请稍候", c.chineseWords.GetInfoByIndex(8).info);
        Assert.Equal("frame_2", c.fightModel.GetStageScoreInfo(1500).headFrame);
        Assert.Contains(1001, c.global.noTipsLevel);
        // For every stage: the second '_'-separated part of its icon id must be an NPC position
        // key, its star-reward drop must have items, and its boss must have five skills.
        foreach (DefChapter.BattleData stage in c.chapter.GetBattleDataList())
        {
            Assert.True(Main.monoTool.NpcPosDic.ContainsKey(stage.iconID.Split('_')[1]));
            Assert.NotEmpty(c.battleDrop.GetDropData(stage.maxStarReward).dropDetailList);
            Assert.Equal(5, c.chapter.GetMonsterData(stage.bossID).skillArray.Length);
        }
        // The stage whose star reward is a skill fragment: drop -> goods -> skill.
        int fragment = c.battleDrop.GetDropData(c.chapter.GetBattleData(c.global.GetSkillBattleID).maxStarReward).dropDetailList[0].dropItemId;
        Assert.Equal(1, c.skill.GetSkillData(c.goods.GetGoodsData(fragment).value).skillID);

        // Stage 1001's gem start, path and play-model tables are not in the start list, so lookups
        // come back null or false until they are loaded here.
        DefChapter.BattleData first = c.chapter.GetBattleData(1001);
        Assert.Null(c.gem.GetStartData(first.gemStart));
        Assert.Null(c.chapter.GetBattleBirthData(first.path));
        Assert.False(c.playModel.IsHaveData(first.playModelIDList[0], first.playModelTypeList[0]));
        c.SetConfig(ConfigManager.GEM, "SetGemStartData", new object[] { File(first.gemStart + ".xml") });
        c.SetConfig(ConfigManager.CHAPTER, "SetBattlePathData", new object[] { File(first.path + ".xml") });
        for (int i = 0; i < first.playModelIDList.Count; i++)
        {
            // Play-model files are named `pm_` plus the model id.
            c.SetConfig(ConfigManager.PLAY_MODEL, "SetModelData", new object[] { File("pm_" + first.playModelIDList[i] + ".xml") });
            Assert.True(c.playModel.IsHaveData(first.playModelIDList[i], first.playModelTypeList[i]));
        }
        Assert.NotEmpty(c.gem.GetStartData(first.gemStart));
        Assert.NotEmpty(c.chapter.GetBattlePathData(first.path));
        Assert.Equal(new[] { 1, 2 }, first.playModelTypeList);
    }

    /// <summary>
    /// Collects every literal text id the source passes to `GetInfoByIndex` and requires both
    /// language files to have text for each id.
    /// </summary>
    [Fact]
    public void BothLanguageFilesHoldEveryTextIdTheCodeAsksFor()
    {
        SortedSet<int> ids = new SortedSet<int>();
        // The source root is two folders above the data folder, and its `src` folder is scanned.
        string root = Path.GetFullPath(Path.Combine(GameRun.DataDir, "..", ".."));
        foreach (string f in Directory.GetFiles(Path.Combine(root, "src"), "*.cs", SearchOption.AllDirectories))
        {
            // The lookbehind skips calls on `chineseWords`, which has its own index and is not the
            // language table.
            foreach (Match m in Regex.Matches(System.IO.File.ReadAllText(f), @"(?<!chineseWords\.)GetInfoByIndex\s*\((\d+)\)"))
            {
                ids.Add(int.Parse(m.Groups[1].Value));
            }
        }
        // Guards against the regex finding nothing, in which case the loop below would pass
        // without checking anything.
        Assert.True(ids.Count > 30);
        for (int lang = 0; lang < 2; lang++)
        {
            ConfigLanguage language = new ConfigLanguage();
            language.SetLanguageData(File("language_config" + lang + ".xml"));
            // A missing id comes back as `string.Empty`, which is what marks a gap.
            Assert.DoesNotContain(ids, id => language.GetInfoByIndex(id) == string.Empty);
        }
        // Text 39095 must hold a number list whose first value is 100.
        Assert.Equal(100, SystemTools.GetNumList(Main.config.language.GetInfoByIndex(39095))[0]);
    }

    [Fact]
    public void ShopPricesStringSkipsRepeatsAndFollowsLanguage()
    {
        string charge = "ID=1 gold=60 type=1 first=0 price0=6 price3=30 pay_ID=p1 itemID=0 num=0 name=50111";
        ConfigShop shop = Main.config.shop;
        Assert.Empty(shop.GetVipItemList());
        // Row 2 repeats `pay_ID` p1, so the string below has one entry each for p1 and p2. Row 3's
        // type 3 keeps it out of the gold items.
        shop.SetChargeData(Doc(Row(charge), Row(charge, "ID=2 type=2"), Row(charge, "ID=3 type=3 pay_ID=p2 price0=12 price3=60")));
        // In Chinese the price comes from `price0` with the ￥ sign; in traditional Chinese, below,
        // it comes from `price3` with NT$.
        Assert.Equal("p1:￥6|p2:￥12", shop.GetChargeDataStr());
        Assert.Equal(new[] { 1, 2 }, shop.GetChargeGoldItem().Select(d => d.chargeId));
        // An unknown id gives an entry with `chargeId` -1 rather than null.
        Assert.Equal(-1, shop.GetChargeDataById(9).chargeId);
        Assert.Equal("60金币", shop.GetChargeDataById(1).title);

        // A repeat at the end leaves the separator of the entry before it, which is cut.
        shop.SetChargeData(Doc(Row(charge), Row(charge, "ID=2 pay_ID=p2 price3=60.5"), Row(charge, "ID=3")));
        // The language is switched after loading, and the string still follows it, so the price is
        // chosen when the string is built.
        MonoTool.languageType = MonoTool.langType.CHINESE_TRADITIONAL;
        Assert.Equal("p1:NT$30|p2:NT$60.5", shop.GetChargeDataStr());

        shop.SetShopData(Doc(Row("index=1 name=50101 des=50102 desSpeicial=50103 price=100 image=b itemID=1")));
        Assert.Equal("普通宝箱", shop.GetDataById(1).boxName);
        // An unknown index gives an entry with `boxId` -1.
        Assert.Equal(-1, shop.GetDataById(2).boxId);
    }

    [Fact]
    public void SkillLevelsTopLevelPlayerSkillsAndParsedLists()
    {
        ConfigSkill skill = Main.config.skill;
        // Skill 7 has levels 1, 2, 5 and 6; skill 9 is type 4 and has the parsed list fields.
        XmlDocument doc = Doc(Row(SkillRow, "ID=7"), Row(SkillRow, "ID=7 level=2 roundValue=0-3-0-0-2"), Row(SkillRow, "ID=7 level=5"),
            Row(SkillRow, "ID=7 level=6"), Row(SkillRow, "ID=9 type=4 invalid=x(f,1,2)-y(g,3) skillXYProcess=ClearRow(0)"));
        skill.SetSkillData(doc);
        // Level 0 gives the level-1 row, while level 3, which has no row, gives an empty entry
        // with `skillID` 0.
        Assert.Equal(1, skill.GetSkillData(7, 0).level);
        Assert.Equal(0, skill.GetSkillData(7, 3).skillID);
        // `roundValue` 0-3-0-0-2 is split on '-' into red, blue, yellow, green and purple, in that
        // order.
        DefSkill.SkillData two = skill.GetNextLevelSkillData(skill.GetSkillData(7, 1));
        Assert.Equal(new[] { 0, 3, 0, 0, 2 }, new[] { two.roundRed, two.roundBlue, two.roundYellow, two.roundGreen, two.roundPurple });
        // The test expects no next level after level 5, even though a level-6 row exists.
        Assert.Equal(0, skill.GetNextLevelSkillData(skill.GetSkillData(7, 5)).skillID);
        Assert.Equal("[00ff00]火攻[-]", two.name);

        // The one-argument lookup finds skill 9, while `GetSkillDataById` is expected to return an
        // empty entry for it.
        DefSkill.SkillData nine = skill.GetSkillData(9);
        Assert.Equal(0, skill.GetSkillDataById(9).skillID);
        // `x(f,1,2)-y(g,3)` gives one entry per '-' part: the name before the bracket, the first
        // argument as the target function, and the rest as parameters.
        Assert.Equal(new[] { "x f 1,2", "y g 3" }, nine.invalidList.Select(v => v.function + " " + v.targetFunction + " " + string.Join(",", v.parList)));
        Assert.Equal("ClearRow", nine.skillProcessList[0].function);
        Assert.Empty(nine.allowConditionList);

        // A second load replaces both lists; Destroy empties both.
        skill.SetSkillData(doc);
        // Five entries after the second load, not ten, because the lists are replaced rather than
        // appended.
        Assert.Equal(5, skill.GetSkillList().Count);
        Assert.Single(skill.GetPlayerSkillList(1));
        skill.Destroy();
        Assert.Equal(0, skill.GetSkillDataById(7).skillID);
    }

    [Fact]
    public void SignTaskAndIconTables()
    {
        string sign = "month=3 day=1 ID=210002 num=100 ifDouble=1 des=50131 quality=1";
        // Two March rows and one April row; `ifDouble` 1 means double, while 2 does not.
        XmlDocument doc = Doc(Row(sign), Row(sign, "day=2 ifDouble=2"), Row(sign, "month=4"));
        Main.config.sign.SetSignData(doc);
        List<DefSign.SignData> march = Main.config.sign.GetSignDataByMonth(3);
        Assert.Equal(new[] { true, false }, march.Select(d => d.isDouble));
        Assert.Equal("签到奖励", march[0].signWord);
        Assert.Empty(Main.config.sign.GetSignDataByMonth(5));
        // Unlike skills, loading the sign table again appends, so March then has four rows.
        Main.config.sign.SetSignData(doc);
        Assert.Equal(4, Main.config.sign.GetSignDataByMonth(3).Count);

        Main.config.task.SetTaskGuidData(Doc(Row("Id=1 TriType=2 TriCondition=3 InfoWords=50142 ConditionId=1 LinkInfo=50144 icon=t")));
        Assert.Equal("去挑战", Main.config.task.GetTaskGuidById(1).LinkInfo);
        // An unknown id gives an entry with `TaskId` 0.
        Assert.Equal(0, Main.config.task.GetTaskGuidById(2).TaskId);

        Main.config.playerModel.SetPlayerIcon(Doc(Row("index=2 name=2 des=50154 condesID=50155 expdesID=50153")));
        Assert.Equal("通关第一章", Main.config.playerModel.GetIconInfoByName("2").GetCondition);
        // An unknown name gives an entry with `IconId` 0.
        Assert.Equal(0, Main.config.playerModel.GetIconInfoByName("9").IconId);
    }

    [Fact]
    public void PlayModelsByTypeReplacedById()
    {
        ConfigPVEPlayModel pm = Main.config.playModel;
        // Two info elements: the test expects the data under the later one (id 7, type 1) and none
        // under id 5. The grid `1,2-3,4` becomes two `Vector2` positions.
        pm.SetModelData(Doc("<info id=\"5\" type=\"2\"/><info id=\"7\" type=\"1\"/>", Row("count=2 skill=1 index=1 grid=1,2-3,4")));
        Assert.False(pm.IsHaveData(5, 2));
        Assert.Equal(new[] { new Vector2(1, 2), new Vector2(3, 4) }, pm.GetZFData(7).infoList[0].posList);

        string ld = "index=1 target=1 type=1 startRound=2 continuedRound=1 intervalRound=3 castingType=1 castingList=hit(1,2)-heal(3) conditionList=0";
        pm.SetModelData(Doc("<info id=\"8\" type=\"2\"/>", Row(ld), Row(ld, "index=2")));
        // Loading id 8 again with one row replaces its two earlier rows.
        pm.SetModelData(Doc("<info id=\"8\" type=\"2\"/>", Row(ld)));
        DefPVEPlayModel.LDData data = pm.GetLDData(8);
        Assert.Single(data.infoList);
        Assert.Equal(new[] { "hit 1,2", "heal 3" }, data.infoList[0].castingList.Select(x => x.function + " " + string.Join(",", x.parList)));
        // `conditionList=0` gives an empty list.
        Assert.Empty(data.infoList[0].conditionList);

        // Type 3 is stored under neither type 1 nor type 2, and id 8 has only type-2 data.
        pm.SetModelData(Doc("<info id=\"9\" type=\"3\"/>", Row(ld)));
        Assert.False(pm.IsHaveData(9, 1) || pm.IsHaveData(9, 2));
        Assert.False(pm.IsHaveData(8, 1));
        Assert.Equal(0, pm.GetZFData(8).ID);
    }

    [Fact]
    public void ManagerRoutesByTypeIgnoresUnknownAndDestroysTwice()
    {
        ConfigManager c = Main.config;
        // An unknown table type (17) and an unknown loader name are both ignored without throwing,
        // so `powerGold` stays 0.
        c.SetConfig(17, "SetGlobalData", new object[] { File("global.xml") });
        c.SetConfig(ConfigManager.GLOBAL, "NoSuchLoader", new object[] { File("global.xml") });
        Assert.Equal(0, c.global.powerGold);
        c.SetConfig(ConfigManager.GLOBAL, "SetGlobalData", new object[] { File("global.xml") });
        Assert.Equal(new[] { 50, 100, 1001 }, new[] { c.global.alterNameInfo.nameChangPriFst, c.global.alterNameInfo.nameChangPriNor, c.global.unLockPvpInfo.unLockId });
        // A second `Destroy` must not throw; afterwards the language table is empty and lookups
        // give `string.Empty`.
        c.Destroy();
        c.Destroy();
        Assert.Equal(string.Empty, c.language.GetInfoByIndex(30137));
    }

    [Fact]
    public void NewTablesMissesTiersAndParsedValues()
    {
        ConfigManager c = Main.config;
        c.fightModel.SetPvpScoreData(Doc(Row("ID=1 point=0 headFrame=f1"), Row("ID=2 point=1000 headFrame=f2")));
        // Tier ids: -5 is below the lowest tier and gives 0, 999 gives tier 1, and 1000 reaches
        // tier 2.
        Assert.Equal(new[] { 0, 1, 2 }, new[] { -5, 999, 1000 }.Select(p => c.fightModel.GetStageScoreInfo(p).ID));
        // An unknown quality returns the text unchanged.
        Assert.Equal("abc", c.color.GetColorByQuality("abc", 9));

        c.equip.SetEquipData(Doc(Row("ID=6 level=1 name=剑 quality=1 buff=0"), Row("ID=6 level=2 name=剑 quality=2 buff=3,4")));
        // A buff value of 0 gives a null list, not an empty one.
        Assert.Null(c.equip.GetEquipData(6, 1).buffIDList);
        Assert.Equal(new[] { 3, 4 }, c.equip.GetEquipData(6, 2).buffIDList);
        Assert.Equal(0, c.equip.GetEquipData(6, 3).ID);

        // The casting `DelRow(eff_row,1.5,2)` splits into function, effect name and parameters; a
        // type 1 lookup of the same id finds nothing.
        c.effect.SetEffectData(Doc(Row("ID=1 type=2 myStartEffect=m enemyStartEffect=e casting=DelRow(eff_row,1.5,2) startCasting=0")));
        Assert.Equal(0, c.effect.GetEffectData(1, 1).ID);
        DefEffect.EffectCasting cast = c.effect.GetEffectData(1, 2).castingList[0];
        Assert.Equal("DelRow eff_row 1.5,2", cast.function + " " + cast.effectName + " " + string.Join(",", cast.parList));

        // The drop is split on '-' into entries and each entry on ',' into item id and count.
        c.battleDrop.SetDropData(Doc(Row("ID=3 drop=210002,200-601002,1")));
        Assert.Equal(new[] { 601002, 1 }, new[] { c.battleDrop.GetDropData(3).dropDetailList[1].dropItemId, c.battleDrop.GetDropData(3).dropDetailList[1].dropCount });

        c.chapter.SetBattleData(File("battle.xml"));
        c.chapter.SetMonsterData(Doc(Row("ID=5 res=r headRes=h desc=d type=1 atk=1 hp=30 skill=1,0,0,0 equip=0")));
        // Expected values: stage 9 has index 0 and 1001 has index 1; the stage before 1002 is
        // 1001; stage 1004 is in chapter 2.
        Assert.Equal(new[] { 0, 1, 1001, 2 }, new[] { c.chapter.GetBattleIndex(9), c.chapter.GetBattleIndex(1001), c.chapter.GetBattlePreData(1002).ID, c.chapter.GetChapterDataByBattleID(1004).chapterID });
        Assert.Null(c.chapter.GetMonsterData(5).equipArray);
        Assert.Equal(0, c.chapter.GetBattleData(9).ID);
        List<DefChapter.BattleData> list = c.chapter.GetBattleDataList();
        // Clearing the returned list leaves the table's four stages in place.
        list.Clear();
        Assert.Equal(4, c.chapter.GetBattleDataList().Count);
    }
}
