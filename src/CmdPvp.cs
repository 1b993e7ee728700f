/*
 * Sends a PvP match request with no body. Each 6xx reply is parsed to its own message type and
 * passed to the matching step on Main.data.readyFight; other commands are ignored.
 */
using ProtocolClient;
using VALBEZA;

/// <summary>
/// PVP匹配: 服务器依次回复匹配到对手、比赛开始、开局
/// </summary>
public class CmdPvp
{
    public void PvPMatch()
    {
        Main.net.Send(CmdId.PVP_MATCH, null);
    }

    public void Receive(int cmd, byte[] frame)
    {
        DataReadyFight readyFight = Main.data.readyFight;
        switch (cmd)
        {
            case CmdId.PVP_MATCH:
                readyFight.MatchComplete(NetSocket.Read<SC_PvPMatch>(frame));
                break;
            case CmdId.PVP_MATCH_START:
                readyFight.MatchStart(NetSocket.Read<SC_PvPMatchStart>(frame));
                break;
            case CmdId.PVP_GAME_START:
                readyFight.PvpStart(NetSocket.Read<SC_GameStart>(frame));
                break;
        }
    }
}
