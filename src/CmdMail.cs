/*
 * Sends mail requests by id and updates Main.data.mail from each 4xx reply. After every reply,
 * including one with an unhandled command, the unread count is recounted from all stored mail. The
 * top bar's mail flag is then refreshed when the UI scene exists.
 */
using ProtocolClient;
using VALBEZA;

/// <summary>
/// 邮件; 登录后服务器推送邮件列表
/// </summary>
public class CmdMail
{
    public void ReadMail(int mailId)
    {
        Main.net.Send(CmdId.READ_MAIL, new CS_Request { value = mailId });
    }

    public void GetAward(int[] ids)
    {
        Main.net.Send(CmdId.MAIL_AWARD, new CS_Request { ids = ids });
    }

    public void DeleteMail(int[] ids)
    {
        Main.net.Send(CmdId.MAIL_DELETE, new CS_Request { ids = ids });
    }

    public void Receive(int cmd, byte[] frame)
    {
        DataMail mail = Main.data.mail;
        SceneUi ui = Main.scene.ui;
        switch (cmd)
        {
            case CmdId.MAIL_LIST:
                SC_MailList list = NetSocket.Read<SC_MailList>(frame);
                mail.loadCount = list.total;
                mail.SaveMail(list.list);
                break;
            case CmdId.READ_MAIL:
                SC_ReadMail read = NetSocket.Read<SC_ReadMail>(frame);
                mail.MailRead(read.head);
                ui.PersonalInfo.ReadMail(read.content);
                break;
            case CmdId.MAIL_AWARD:
                // Award and delete replies carry the affected mail ids back in a CS_Request.
                mail.GetAward(NetSocket.Read<CS_Request>(frame).ids);
                break;
            case CmdId.MAIL_DELETE:
                mail.DeleteMail(NetSocket.Read<CS_Request>(frame).ids);
                break;
        }
        _countNew(mail);
        if (ui != null)
        {
            ui.topBar.SetMailFlag();
        }
    }

    /// <summary>
    /// 未读 (status 0) 的邮件数
    /// </summary>
    private void _countNew(DataMail mail)
    {
        // The count restarts from zero on each call; for example, three mails with status 0, 1 and
        // 0 give 2.
        mail.newMailCount = 0;
        foreach (MailHead head in mail.GetAllMail())
        {
            if (head.status == 0)
            {
                mail.newMailCount++;
            }
        }
    }
}
