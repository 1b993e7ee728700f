/*
 * Collects what the next battle needs and then moves the client into it. The PvE overload of
 * SetBattleData fills monster data from the server reply and the stage from local config. It then
 * loads any missing gem start, map path and play model files one at a time; each completion
 * callback checks the remaining steps, and the last step switches to the PVE scene. PvP follows a
 * call order: MatchComplete stores the opponent, MatchStart stores the instance, the opponent and
 * the player's own hp, and PvpStart sets the PvP flag and calls the PvP overload. That overload
 * loads gem start data if needed and then enters the fight.
 */
using VALBEZA;

using ProtocolClient;

using System;
using System.Collections.Generic;

/// <summary>
/// 战斗准备界面的数据
/// </summary>
public class DataReadyFight
{
    /// <summary>
    /// 当前关卡的关卡信息
    /// </summary>
    private DefChapter.BattleData battleData;
    
    /// <summary>
    /// pve玩法类型
    /// </summary>
    public List<int> playModelTypeList;

    /// <summary>
    /// pve玩法ID
    /// </summary>
    public List<int> playModelIDList;
    
    /// <summary>
    /// 实时ID
    /// </summary>
    private long instanceId;

    /// <summary>
    /// 怪物AI
    /// </summary>
    private AIFactorInfo aiInfo;

    /// <summary>
    /// 怪物数据
    /// </summary>
    private DefMonster.MonsterData monsterData;

    /// <summary>
    /// pvp数据
    /// </summary>
    private DefFight.FightPlayerData pvpSelfData;

    /// <summary>
    /// 宝珠开端信息列表
    /// </summary>
    private List<DefGem.GemStartData> gemStartData;

    /// <summary>
    /// 关卡路径数据
    /// </summary>
    private List<DefChapter.BattlePathData> pathData;

    /// <summary>
    /// 出生点列表
    /// </summary>
    private List<DefChapter.BattleBirthData> birthData;

    /// <summary>
    /// 是否是PVP战斗
    /// </summary>
    private bool isPVP;

    /// <summary>
    /// pvp宝珠开端信息
    /// </summary>
    private Cell[] pvpGemStartArray;

    /// <summary>
    /// pvp先手类型
    /// </summary>
    private int pvpFirstActive;

    /// <summary>
    /// pvp战斗倒计时时间
    /// </summary>
    public int pvpCountDownTime;

    /// <summary>
    /// pvp对方玩家的基本数据
    /// </summary>
    private Role player2BasicData;

    /// <summary>
    /// pvp对方玩家卡牌数据
    /// </summary>
    private PlayerInfo player2Properties;

    /// <summary>
    /// pvp实例数据
    /// </summary>
    private Instance instanceData;

    public DataReadyFight()
    {
        Init();
    }

    void Init()
    {

    }

    public void Destroy()
    {

    }

    /// <summary>
    /// pve
    /// </summary>
    /// <param name="_data"></param>
    public void SetBattleData(SC_PlayStage _data)
    {
        // PvE entry point. instanceId, the AI and most monster fields come straight from the
        // server reply, while res and headRes come from the local monster config for the same id.
        instanceId = _data.instanceId;
        aiInfo = _data.monsterInfo.ai;
        monsterData.ID = _data.monsterInfo.id;
        monsterData.des = _data.monsterInfo.desc;
        monsterData.type = _data.monsterInfo.type;
        monsterData.atk = _data.monsterInfo.atk;
        monsterData.hp = _data.monsterInfo.hp;
        monsterData.skillArray = _data.monsterInfo.skills;
        monsterData.equipArray = _data.monsterInfo.items;
        monsterData.res = Main.config.chapter.GetMonsterData(_data.monsterInfo.id).res;
        monsterData.headRes = Main.config.chapter.GetMonsterData(_data.monsterInfo.id).headRes;

        if (Main.config != null)
        {
            battleData = Main.config.chapter.GetBattleData(_data.stageId);

            // Copies are taken because IsLoadPVEPlayModel removes entries from the front of these
            // lists as it walks them. Working on battleData's own lists would empty them for later
            // battles on the same stage.
            playModelTypeList = new List<int>();
            for (int i = 0; i < battleData.playModelTypeList.Count; i++)
            {
                playModelTypeList.Add(battleData.playModelTypeList[i]);
            }
            playModelIDList = new List<int>();
            for (int i = 0; i < battleData.playModelIDList.Count; i++)
            {
                playModelIDList.Add(battleData.playModelIDList[i]);
            }
        }
        // Loads run one at a time in a fixed order: gem start, then map path, then play models.
        // Each completion callback checks the later steps. Example: if gem data is cached but path
        // data is missing, the path load starts, and LoadMapPathComplete then moves on to play
        // models or to the PVE scene.
        if (IsLoadConfig())
        {
            // The file name is the gemStart number plus ".xml". Once loading finishes,
            // LoadComplete re-reads gemStartData from the config.
            Main.monoTool.LoadingConfig(Main.loading.CreateConfigRes(DefLoading.WEB_XML_ADDRESS, battleData.gemStart.ToString() + ".xml", DefLoading.LoadingType.WEB, DefLoading.ReadType.XML, ConfigManager.GEM, "SetGemStartData"), LoadComplete);
        }
        else if (IsLoadMapPathConfig())
        {
            Main.monoTool.LoadingConfig(Main.loading.CreateConfigRes(DefLoading.WEB_XML_ADDRESS, battleData.path + ".xml", DefLoading.LoadingType.WEB, DefLoading.ReadType.XML, ConfigManager.CHAPTER, "SetBattlePathData"), LoadMapPathComplete);
        }
        else if (IsLoadPVEPlayModel())
        {
            // Index 0 holds the first missing play model, which IsLoadPVEPlayModel leaves at the
            // front of the list.
            Main.monoTool.LoadingConfig(Main.loading.CreateConfigRes(DefLoading.WEB_XML_ADDRESS, "pm_" + playModelIDList[0] + ".xml", DefLoading.LoadingType.WEB, DefLoading.ReadType.XML, ConfigManager.PLAY_MODEL, "SetModelData"), LoadPVEPlayModelComplete);
        }
        else
        {
            Main.scene.ChangeSceneState(DefScene.SceneState.PVE);
        }
    }

    /// <summary>
    /// pvp
    /// </summary>
    /// <param name="_data"></param>
    /// <param name="_roleData"></param>
    /// <param name="_player2Info"></param>
    /// <param name="_gemStartArray"></param>
    /// <param name="_firstActive"></param>
    public void SetBattleData(VALBEZA.Instance _data, Role _roleData, PlayerInfo _player2Info, Cell[] _gemStartArray, int _firstActive)
    {
        // PvP entry point, reached from PvpStart. The opponent is stored as monsterData, built
        // fresh so that no field from an earlier battle carries over.
        instanceId = _data.id;
        monsterData = new DefMonster.MonsterData();
        monsterData.ID =_roleData.id;
        monsterData.pvpPoint = _roleData.pvpPoint;
        monsterData.des = _roleData.name;
        monsterData.atk = _player2Info.properties.atk;
        monsterData.doubleHit = _player2Info.properties.doubleAtk;
        monsterData.morale = _player2Info.properties.morale;
        monsterData.hp = _player2Info.properties.hp;
        monsterData.headRes = _roleData.iconId.ToString();

        // An empty skill array leaves skillArray and skillLevelArray unset. A null slot is written
        // as id 0 and level 0, so both arrays stay aligned with the opponent's slots.
        if (_player2Info.skills.Length > 0)
        {
            int[] skillIdArray = new int[_player2Info.skills.Length];
            int[] skillLevelArray = new int[_player2Info.skills.Length];
            for (int i = 0; i < _player2Info.skills.Length; ++i)
            {
                if (null != _player2Info.skills[i].skill)
                {
                    skillIdArray[i] = _player2Info.skills[i].skill.skillId;
                    skillLevelArray[i] = _player2Info.skills[i].skill.skillLevel;
                }
                else
                {
                    skillIdArray[i] = 0;
                    skillLevelArray[i] = 0;
                }
            }
            monsterData.skillArray = skillIdArray;
            monsterData.skillLevelArray = skillLevelArray;
        }

        // A fashionId of 0 falls back to 1001. Example: gender 1 with fashionId 0 gives "71/1001",
        // and fashionId 2005 gives "71/2005".
        int fashionId = (_player2Info.fashionId == 0) ? 1001 : _player2Info.fashionId;
        monsterData.res = "7" + _roleData.gender + "/" + fashionId;

        // Stored for GetPVPGemStartArray and GetFirstActive.
        pvpGemStartArray = _gemStartArray;
        pvpFirstActive = _firstActive;

        if (Main.config != null)
        {
            // The instance's mapId selects the stage config here, in place of the PvE stageId.
            battleData = Main.config.chapter.GetBattleData(_data.mapId);
        }
        // PvP loads only missing gem-start data; LoadComplete then enters FIGHT.
        if (IsLoadConfig())
        {
            Main.monoTool.LoadingConfig(Main.loading.CreateConfigRes(DefLoading.WEB_XML_ADDRESS, battleData.gemStart.ToString() + ".xml", DefLoading.LoadingType.WEB, DefLoading.ReadType.XML, ConfigManager.GEM, "SetGemStartData"), LoadComplete);
        }
        else
        {
            // With no fight scene yet, the state changes to FIGHT. Otherwise the existing fight
            // scene is kept and its pvpController is told to start.
            if (null == Main.scene.fight)
            {
                Main.scene.ChangeSceneState(DefScene.SceneState.FIGHT);
            }
            else
            {
                Main.scene.fight.pvpController.ConnectStart();
            }
        }
    }

    /// <summary>
    /// 获取当前关卡信息
    /// </summary>
    /// <returns></returns>
    public DefChapter.BattleData GetBattleData()
    {
        return battleData;
    }

    /// <summary>
    /// 获取关卡路径信息
    /// </summary>
    /// <returns></returns>
    public List<DefChapter.BattlePathData> GetBattlePathData()
    {
        return pathData;
    }

    /// <summary>
    /// 获取关卡出生点列表
    /// </summary>
    /// <returns></returns>
    public List<DefChapter.BattleBirthData> GetBattleBirthData()
    {
        return birthData;
    }

    /// <summary>
    /// 获取实时ID
    /// </summary>
    /// <returns></returns>
    public long GetInstanceId()
    {
        return instanceId;
    }

    /// <summary>
    /// 获取怪物AI
    /// </summary>
    /// <returns></returns>
    public AIFactorInfo GetAI()
    {
        return aiInfo;
    }

    /// <summary>
    /// 获取怪物数据
    /// </summary>
    /// <returns></returns>
    public DefMonster.MonsterData GetMonsterData()
    {
        return monsterData;
    }

    /// <summary>
    /// 获取pvp数据
    /// </summary>
    /// <returns></returns>
    public DefFight.FightPlayerData GetPvpSelfData()
    {
        return pvpSelfData;
    }

    /// <summary>
    /// 获取宝珠开端信息列表
    /// </summary>
    /// <returns></returns>
    public List<DefGem.GemStartData> GetGemStartData()
    {
        return gemStartData;
    }

    /// <summary>
    /// 获取pvp宝珠开端信息
    /// </summary>
    /// <returns></returns>
    public Cell[] GetPVPGemStartArray()
    {
        return pvpGemStartArray;
    }

    /// <summary>
    /// 获取pvp先手类型
    /// </summary>
    /// <returns></returns>
    public int GetFirstActive()
    {
        return pvpFirstActive;
    }

    /// <summary>
    /// Also caches gemStartData from the config as a side effect. Returns true only when the stage
    /// has a nonzero gemStart and the config has no data for it yet. A gemStart of 0 leaves
    /// gemStartData as it was.
    /// </summary>
    private bool IsLoadConfig()
    {
        bool isLoad = false;
        if (battleData.gemStart != 0)
        {
            gemStartData = Main.config.gem.GetStartData(battleData.gemStart);
            if (gemStartData == null)
            {
                isLoad = true;
            }
        }
        return isLoad;
    }

    private bool IsLoadMapPathConfig()
    {
        bool isLoad = false;
        // A path of "0" means the stage has no path file. Both path data and birth data are cached
        // here, and either one missing from the config triggers a load.
        if (battleData.path != "0")
        {
            pathData = Main.config.chapter.GetBattlePathData(battleData.path);
            birthData = Main.config.chapter.GetBattleBirthData(battleData.path);
            if (pathData == null || birthData == null)
            {
                isLoad = true;
            }
        }
        return isLoad;
    }

    private bool IsLoadPVEPlayModel()
    {
        bool isLoad = false;
        // Both lists must be present, non-empty and of equal length. Otherwise nothing is loaded
        // and the chain goes straight on to the PVE scene.
        if (playModelIDList != null
          && playModelTypeList != null
          && playModelIDList.Count > 0
          && playModelTypeList.Count > 0
          && playModelIDList.Count == playModelTypeList.Count)
        {
            // Consumes the lists from the front: entries with ID 0, or already in the config, are
            // removed, and the first missing entry is left at index 0 for the caller to load.
            // Example: IDs [0, 5, 7], with 5 loaded and 7 missing, remove 0 and 5 and return true.
            // After pm_7.xml loads, 7 is removed and the now-empty list returns false.
            while (true)
            {
                if (playModelIDList.Count == 0)
                {
                    return false;
                }
                if (playModelIDList[0] != 0 && !Main.config.playModel.IsHaveData(playModelIDList[0], playModelTypeList[0]))
                {
                    return true;
                }
                playModelTypeList.RemoveAt(0);
                playModelIDList.RemoveAt(0);
            }
        }
        return isLoad;
    }

    private void LoadComplete()
    {
        // Re-reads the gem start data now that the file is in the config.
        gemStartData = Main.config.gem.GetStartData(battleData.gemStart);
        // isPVP decides whether this callback finishes a PvP setup or continues the PvE chain, so
        // it must match the battle being set up.
        if (isPVP)
        {
            Main.scene.ChangeSceneState(DefScene.SceneState.FIGHT);
            return;
        }
        if (IsLoadMapPathConfig())
        {
            Main.monoTool.LoadingConfig(Main.loading.CreateConfigRes(DefLoading.WEB_XML_ADDRESS, battleData.path + ".xml", DefLoading.LoadingType.WEB, DefLoading.ReadType.XML, ConfigManager.CHAPTER, "SetBattlePathData"), LoadMapPathComplete);
        }
        else if (IsLoadPVEPlayModel())
        {
            Main.monoTool.LoadingConfig(Main.loading.CreateConfigRes(DefLoading.WEB_XML_ADDRESS, "pm_" + playModelIDList[0] + ".xml", DefLoading.LoadingType.WEB, DefLoading.ReadType.XML, ConfigManager.PLAY_MODEL, "SetModelData"), LoadPVEPlayModelComplete);
        }
        else
        {
            Main.scene.ChangeSceneState(DefScene.SceneState.PVE);
        }
    }

    private void LoadMapPathComplete()
    {
        // Path and birth data are re-read now that their file has loaded. The gem start step has
        // already passed by this point, so it is not checked again.
        pathData = Main.config.chapter.GetBattlePathData(battleData.path);
        birthData = Main.config.chapter.GetBattleBirthData(battleData.path);
        if (IsLoadPVEPlayModel())
        {
            Main.monoTool.LoadingConfig(Main.loading.CreateConfigRes(DefLoading.WEB_XML_ADDRESS, "pm_" + playModelIDList[0] + ".xml", DefLoading.LoadingType.WEB, DefLoading.ReadType.XML, ConfigManager.PLAY_MODEL, "SetModelData"), LoadPVEPlayModelComplete);
        }
        else
        {
            Main.scene.ChangeSceneState(DefScene.SceneState.PVE);
        }
    }

    private void LoadPVEPlayModelComplete()
    {
        // Calls back into itself, so play model files load one per round until IsLoadPVEPlayModel
        // finds none missing.
        if (IsLoadPVEPlayModel())
        {
            Main.monoTool.LoadingConfig(Main.loading.CreateConfigRes(DefLoading.WEB_XML_ADDRESS, "pm_" + playModelIDList[0] + ".xml", DefLoading.LoadingType.WEB, DefLoading.ReadType.XML, ConfigManager.PLAY_MODEL, "SetModelData"), LoadPVEPlayModelComplete);
        }
        else
        {
            Main.scene.ChangeSceneState(DefScene.SceneState.PVE);
        }
    }

    public void SetIsPVP(bool _isPVP)
    {
        // PvpStart is the only place in this class that sets the flag, and nothing in this class
        // clears it.
        isPVP = _isPVP;
    }

    public bool IsPVP()
    {
        return isPVP;
    }

    public void MatchComplete(SC_PvPMatch _data)
    {
        // A null reply keeps the opponent stored earlier. With the main UI present, the friends
        // page invite dialog is locked and the PvP page shows the opponent's icon and name.
        // Otherwise, the invite dialog in the PvE fight scene is locked.
        if (_data != null)
        {
            player2BasicData = _data.target;
        }
        if (Main.scene.ui != null)
        {
            Main.scene.ui.pageFriends.InviteDialog.ObjDiaCommon.GetComponent<DiaCommon>().SetCanotClick();

            Main.scene.ui.pagePvp.PvpDontCancel(player2BasicData.iconId, player2BasicData.name);
        }
        else
        {
            Main.scene.fightPVE.inviteDia.ObjDiaCommon.GetComponent<DiaCommon>().SetCanotClick();
        }
    }

    public void MatchStart(SC_PvPMatchStart _data)
    {
        // Stores the instance, the opponent's role and data, and the player's own hp for PvpStart
        // to use. It has to run before PvpStart, or that call passes stale or null values.
        if (_data != null)
        {
            instanceData = _data.instance;
            player2BasicData = _data.target.role;
            player2Properties = _data.target;
            pvpSelfData = new DefFight.FightPlayerData();
            pvpSelfData.hp = _data.self.properties.hp;
        }
    }

    public void PvpStart(SC_GameStart _data)
    {
        if (_data != null)
        {
            SetIsPVP(true);
            // The server's cell list becomes the PvP gem start, and nextPlayer becomes the first
            // mover.
            SetBattleData(instanceData, player2BasicData, player2Properties, _data.list, _data.nextPlayer);
        }
    }
}
