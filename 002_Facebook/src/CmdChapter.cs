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

    public void Receive(int cmd, byte[] frame)
    {
        if (cmd == CmdId.PLAYER_BATTLE)
        {
            Main.data.readyFight.SetIsPVP(false);
            Main.data.readyFight.SetBattleData(NetSocket.Read<SC_PlayStage>(frame));
        }
    }
}
