/*
 * Runs turn order and the clear-and-refill loop for a PVE fight. Start prepares the spawn points
 * and gives the computer the first turn, and Run counts the computer's delay down before it acts.
 * Every action ends in Delete, which cycles with DeleteGemFinish and DeleteFindPathFinish through
 * the gem board until nothing clears or spawns. Delete then ends the fight or passes the turn.
 */
using UnityEngine;

/// <summary>
/// 战斗流程。电脑方先手；电脑回合等 NPC_WAIT 秒后由 AI 放技能或换珠；我方回合点两颗相邻的珠子交换，或点技能。
/// 消除：DeleteGem -> DeleteFindPath -> 出生点补珠再落下 -> 再找可消的，直到盘面不动，然后换另一方；
/// 盘面不动时有一方没血了就结束，结果送服务器
/// </summary>
public class PVEController
{
    private const float NPC_WAIT = 1f;

    private PVEBirth birth = new PVEBirth();
    /// <summary>
    /// Above 0 only during the computer's wait. Run calls NpcAction on the frame it reaches 0 or
    /// below.
    /// </summary>
    private float npcWait;
    /// <summary>
    /// Set once the result is sent. After that, IsPlayerTurn refuses further taps and skills.
    /// </summary>
    private bool isEnd;
    /// <summary>
    /// First gem of a pending swap, or null when none is selected.
    /// </summary>
    private PVEGemItem selectGem;
    // 我方技能放在最后点的珠子上，没点过就是左下角
    private Vector2 tapPos = Vector2.zero;

    public void Start()
    {
        birth.InitBirth();
        birth.Start();
        TurnStart(PVEDef.Controller.NPC);
    }

    public void Run(float _time)
    {
        if (npcWait > 0f)
        {
            npcWait -= _time;
            if (npcWait <= 0f)
            {
                NpcAction();
            }
        }
    }

    private void TurnStart(PVEDef.Controller _side)
    {
        SceneFightPVE scene = Main.scene.fightPVE;
        scene.player.SetCurrentPlayer(_side);
        // Cooldowns tick before buffs add energy, and the UI refreshes after both.
        scene.data.TurnStart(_side);
        scene.buff.TurnStart(_side);
        scene.ui.UpdateUi();
        if (_side == PVEDef.Controller.NPC)
        {
            npcWait = NPC_WAIT;
        }
    }

    private void NpcAction()
    {
        SceneFightPVE scene = Main.scene.fightPVE;
        int skillId = scene.ai.GetSkillId();
        if (skillId != 0)
        {
            DefSkill.SkillData skillData = Main.config.skill.GetSkillData(skillId);
            Vector2 pos = scene.ai.GetSkillGemPos();
            Debug.Log("PVE NPC skill " + skillId + " " + pos.x + "," + pos.y);
            scene.data.UseSkill(PVEDef.Controller.NPC, skillData);
            scene.skill.Casting(PVEDef.Controller.NPC, skillData, pos);
        }
        else
        {
            scene.ai.MoveGem();
        }
        // Runs even when MoveGem finds no swap, so Delete still ends the fight or passes the turn.
        Delete();
    }

    private bool IsPlayerTurn()
    {
        return !isEnd && Main.scene.fightPVE.player.GetCurrentPlayer() == PVEDef.Controller.PLAYER;
    }

    /// <summary>
    /// 我方回合点珠子：再点相邻的一颗就交换，连不成线就换回来，回合不变
    /// </summary>
    public void GemClick(PVEGemItem _gem)
    {
        if (!IsPlayerTurn())
        {
            return;
        }
        tapPos = new Vector2(_gem.col, _gem.row);
        PVEGemItem first = selectGem;
        selectGem = _gem;
        // Manhattan distance 1 means orthogonal neighbours. (2,3) and (2,4) swap, while (2,3) and
        // (3,4) give 2, so the second tap just becomes the new selection.
        if (first == null || Mathf.Abs(first.col - _gem.col) + Mathf.Abs(first.row - _gem.row) != 1)
        {
            return;
        }
        selectGem = null;
        SwapGem(first.col, first.row, _gem.col, _gem.row);
        if (Main.scene.fightPVE.delete.Find())
        {
            Delete();
        }
        else
        {
            SwapGem(first.col, first.row, _gem.col, _gem.row);
        }
    }

    /// <summary>
    /// 两颗珠子交换类型 (电脑换珠也用这个)
    /// </summary>
    public void SwapGem(int _col0, int _row0, int _col1, int _row1)
    {
        PVEGem gem = Main.scene.fightPVE.gem;
        // The first type is saved before any change is queued. Both changes are queued, then
        // applied together by ChangeType.
        int type0 = gem.GetGem(_col0, _row0).type;
        gem.AddChangeData(_col0, _row0, gem.GetGem(_col1, _row1).type);
        gem.AddChangeData(_col1, _row1, type0);
        gem.ChangeType();
    }

    /// <summary>
    /// 我方回合放技能栏里的技能：冷却完、能量够才放，和电脑方一样施放后走消除
    /// </summary>
    public void PlayerSkill(int _skillId)
    {
        SceneFightPVE scene = Main.scene.fightPVE;
        DefSkill.SkillData skillData = Main.config.skill.GetSkillData(_skillId);
        if (!IsPlayerTurn() || !scene.data.IsSkillEnable(PVEDef.Controller.PLAYER, skillData))
        {
            return;
        }
        Debug.Log("PVE player skill " + _skillId + " " + tapPos.x + "," + tapPos.y);
        scene.data.UseSkill(PVEDef.Controller.PLAYER, skillData);
        scene.skill.Casting(PVEDef.Controller.PLAYER, skillData, tapPos);
        Delete();
    }

    /// <summary>
    /// 有要消的珠子 (或盘面上找得到) 就消除，否则盘面已定
    /// </summary>
    public void Delete()
    {
        SceneFightPVE scene = Main.scene.fightPVE;
        // Queued deletions are handled first. Find is tried only when none are queued.
        if (scene.delete.GetDeleteDataList().Count > 0 || scene.delete.Find())
        {
            scene.gem.DeleteGem();
        }
        else if (scene.playModel.TurnEnd())
        {
            Delete();
        }
        else if (scene.data.GetPlayerData(PVEDef.Controller.PLAYER).hp == 0 || scene.data.GetPlayerData(PVEDef.Controller.NPC).hp == 0)
        {
            isEnd = true;
            int hp = scene.data.GetPlayerData(PVEDef.Controller.PLAYER).hp;
            Debug.Log("PVE end, win: " + (hp > 0));
            // A win means the player still has HP, and the player's remaining HP goes with the
            // result. If both sides reach 0, it counts as a loss.
            Main.cmd.chapter.BattleResult(hp > 0, hp);
        }
        else
        {
            TurnStart(scene.player.GetCurrentPlayer() == PVEDef.Controller.PLAYER ? PVEDef.Controller.NPC : PVEDef.Controller.PLAYER);
        }
    }

    /// <summary>
    /// 消掉的珠子给当前方能量 (不在无魔状态时)，然后落下
    /// </summary>
    public void DeleteGemFinish()
    {
        SceneFightPVE scene = Main.scene.fightPVE;
        PVEDef.Controller side = scene.player.GetCurrentPlayer();
        if (!scene.buff.IsStateNoMagic(side))
        {
            // The current side gets one point per deleted gem, by type. Under a no-energy buff
            // nothing is added, but the deletions are still cleared.
            for (int i = 0; i < scene.delete.GetDeleteDataList().Count; i++)
            {
                scene.data.AddEnergy(side, scene.delete.GetDeleteDataList()[i].type);
            }
        }
        // Must be cleared before DeleteFindPath, or Delete would later see the same list and
        // repeat the clear.
        scene.delete.Clear();
        scene.ui.UpdateUi();
        scene.gem.DeleteFindPath();
    }

    /// <summary>
    /// 落定后空着的出生点各补一颗，再落；补不了就再找可消的
    /// </summary>
    public void DeleteFindPathFinish()
    {
        SceneFightPVE scene = Main.scene.fightPVE;
        bool isBirth = false;
        PVEBirthItem item;
        // Birth returns spawn points one at a time until it returns null, and each point gets a
        // random colour gem.
        while ((item = birth.Birth()) != null)
        {
            PVEGemItem.Create(item.GetData().x, item.GetData().y, scene.gem.GetRandomColorGemType());
            isBirth = true;
        }
        // 没有路径的关卡，每列最上面一格都是出生点
        for (int col = 0; Main.data.readyFight.GetBattleData().path == "0" && col < PVEGrid.COUNT; col++)
        {
            if (scene.gem.GetGem(col, PVEGrid.COUNT - 1) == null)
            {
                PVEGemItem.Create(col, PVEGrid.COUNT - 1, scene.gem.GetRandomColorGemType());
                isBirth = true;
            }
        }
        // New gems must fall before anything is matched. With none spawned, the board is settled
        // and Delete looks for matches.
        if (isBirth)
        {
            scene.gem.DeleteFindPath();
        }
        else
        {
            Delete();
        }
    }
}
