/*
 * Sends an invite code with an option and shows the answer in the friends page's invite panel. An
 * INPUT reply shows the inviter's name and icon for confirmation, and any other option hides the
 * panel. CmdManager passes refusals to ShowError.
 */
using NetLib;

/// <summary>
/// 邀请码: 输入后回复邀请人, 确认后记下邀请关系并关闭面板; 错误码见 Invitation.Error
/// </summary>
public class CmdInvite
{
    public void InputInviteCode(string code, int option)
    {
        Main.net.Send(CmdId.INVITE, new Invitation { code = code, option = option });
    }

    public void Receive(int cmd, byte[] frame)
    {
        Invitation data = VALBEZA.NetSocket.Read<Invitation>(frame);
        UIInviteInfo panel = Main.scene.ui.pageFriends.inviteInfo;
        if (data.option == (int)Invitation.InviteOption.INPUT)
        {
            panel.ShowConfirmPlayer(data.name, data.iconId);
        }
        else
        {
            panel.gameObject.SetActive(false);
        }
    }

    public void ShowError(int code)
    {
        Main.scene.ui.pageFriends.inviteInfo.ShowErrorInfo(code);
    }
}
