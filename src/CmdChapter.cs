/*
 * Sends stage-battle requests and applies their replies. PLAYER_BATTLE stores the stage data in
 * Main.data.readyFight as a non-PVP fight. BATTLE_RESULT writes the updated stages and earned
 * stars into Main.data.chapter and returns to the UI scene. BattleResult takes its instance id
 * from the same readyFight object.
 */
using ProtocolClient;
using VALBEZA;

/// <summary>
/// 关卡
/// </summary>
public class CmdChapter
{
    public void PlayerBattle(int battleId)
    {
        Main.net.Send(CmdId.PLAYER_BATTLE, new CS_Request { value = battleId });
    }

    public void BattleResult(bool isWin, int hp)
    {
        Main.net.Send(CmdId.BATTLE_RESULT, new CS_BattleResult { instanceId = Main.data.readyFight.GetInstanceId(), isWin = isWin, hp = hp });
    }

    public void Receive(int cmd, byte[] frame)
    {
        if (cmd == CmdId.PLAYER_BATTLE)
        {
            // The fight is marked as non-PVP before the stage data is stored.
            Main.data.readyFight.SetIsPVP(false);
            Main.data.readyFight.SetBattleData(NetSocket.Read<SC_PlayStage>(frame));
        }
        else if (cmd == CmdId.BATTLE_RESULT)
        {
            // 回主界面: 关卡页看到 isFromPve 就让星星飞入并显示下一关, 没有星就还是这一关
            SC_BattleResult result = NetSocket.Read<SC_BattleResult>(frame);
            DataChapter chapter = Main.data.chapter;
            chapter.SetStages(result.stages, result.currentStage);
            chapter.SetLastStageStarCount(result.star);
            chapter.isFromPve = true;
            Main.scene.ChangeSceneState(DefScene.SceneState.UI);
        }
    }
}
