/*
 * Owns one handler per command group and dispatches each received frame by the hundreds digit of
 * its command. Group 0 is the error frame, groups 1 to 8 go to login through lottery, and any
 * other group is ignored. Every frame, handled or not, increments Main.data.cmdCount. Error frames
 * name the refused command, and _refused uses it to choose a reaction.
 */
using ProtocolClient;
using VALBEZA;

/// <summary>
/// 各指令组; Receive 在主线程把收到的帧交给所属的组
/// </summary>
public class CmdManager
{
    public CmdLogin login = new CmdLogin();
    public CmdCharacter character = new CmdCharacter();
    public CmdChapter chapter = new CmdChapter();
    public CmdFriendChat friendChat = new CmdFriendChat();
    public CmdMail mail = new CmdMail();
    public CmdPvp pvp = new CmdPvp();
    public CmdInvite invite = new CmdInvite();
    public CmdLottery lottery = new CmdLottery();

    public void Receive(byte[] frame)
    {
        int cmd = NetSocket.GetCmd(frame);
        Main.data.cmdCount++;
        // For example, 403 / 100 = 4 sends MAIL_AWARD to mail, and ERROR (1) / 100 = 0.
        switch (cmd / 100)
        {
            case 0:
                _refused(NetSocket.Read<SC_Error>(frame));
                break;
            case 1:
                login.Receive(cmd, frame);
                break;
            case 2:
                character.Receive(cmd, frame);
                break;
            case 3:
                friendChat.Receive(cmd, frame);
                break;
            case 4:
                mail.Receive(cmd, frame);
                break;
            case 5:
                chapter.Receive(cmd, frame);
                break;
            case 6:
                pvp.Receive(cmd, frame);
                break;
            case 7:
                invite.Receive(cmd, frame);
                break;
            case 8:
                lottery.Receive(cmd, frame);
                break;
        }
    }

    /// <summary>
    /// 被拒的请求: 版本不对打开更新面板, 邀请码显示错误码, 其余弹出服务器的提示
    /// </summary>
    private void _refused(SC_Error error)
    {
        switch (error.cmd)
        {
            case CmdId.CHECK_VERSION:
                Main.scene.login.CheckVersionComplete(false);
                return;
            case CmdId.INVITE:
                invite.ShowError(error.code);
                return;
            // A refused battle re-enables stage entry. Unlike the two cases above, it then falls
            // through to show the server's message.
            case CmdId.PLAYER_BATTLE:
                Main.scene.ui.pagePve.SetEnterStage(true);
                break;
        }
        Main.tips.AlertTip(error.msg);
    }
}
