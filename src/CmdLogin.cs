/*
 * Builds login-group requests and handles their replies. Every login path goes through _login,
 * which keeps the request in lastLogin so ReLogin can resend it unchanged. isReconnect is set by
 * Reconnect and cleared by CheckVersion or the next login reply. It decides whether that reply
 * only restarts the heartbeat or reports to the login scene.
 */
using ProtocolClient;
using VALBEZA;

/// <summary>
/// 版本、注册、各种登录、心跳与重连
/// </summary>
public class CmdLogin
{
    /// <summary>
    /// 心跳已发出还没有回复
    /// </summary>
    public bool HBState;

    /// <summary>
    /// Only _login sets this field. ReLogin and the non-reconnect LOGIN reply read it, so a login
    /// must have been sent first.
    /// </summary>
    private CS_Login lastLogin;
    private bool isReconnect;

    public void CheckVersion()
    {
        // A fresh version check clears any pending reconnect, so the next login reply goes to the
        // login scene.
        isReconnect = false;
        Main.net.Send(CmdId.CHECK_VERSION, new CS_Request { text = Main.version.GetVersion() });
    }

    public void QuickNewAccount(string account, string password)
    {
        Main.net.Send(CmdId.REGISTER, new CS_Login { account = account, password = password });
    }

    public void Login(string account, string password)
    {
        // Only the account-and-password path saves the credentials in Main.data.account.
        Main.data.account.account = account;
        Main.data.account.password = password;
        _login(DefLogin.SDKChannel.Normal, account, password, null);
    }

    public void QuickLogin(string macAddress)
    {
        _login(DefLogin.SDKChannel.QuickLoginSGXX, macAddress, null, null);
    }

    public void XiaomiLogin(string macAddress, string sessionId)
    {
        _login(DefLogin.SDKChannel.XiaoMi, macAddress, null, sessionId);
    }

    public void UCLogin(string sid)
    {
        _login(DefLogin.SDKChannel.UC, null, null, sid);
    }

    public void WXLogin(string unionid)
    {
        _login(DefLogin.SDKChannel.WX, null, null, unionid);
    }

    public void LoginWithFB(string fbUserId)
    {
        _login(DefLogin.SDKChannel.Facebook, null, null, fbUserId);
    }

    private void _login(DefLogin.SDKChannel channel, string account, string password, string session)
    {
        // Fields the channel does not use stay null; for example, WXLogin fills only channel and
        // session.
        lastLogin = new CS_Login { channel = (int)channel, account = account, password = password, session = session };
        Main.net.Send(CmdId.LOGIN, lastLogin);
    }

    public void HBTest()
    {
        HBState = true;
        Main.net.Send(CmdId.HEARTBEAT, null);
    }

    /// <summary>
    /// 重新连接, 连上后 (NetService) 用上次的登录请求再登录, 成功后重新开始心跳
    /// </summary>
    public void Reconnect()
    {
        isReconnect = true;
        Main.net.Connect();
    }

    public void ReLogin()
    {
        Main.net.Send(CmdId.LOGIN, lastLogin);
    }

    public void Receive(int cmd, byte[] frame)
    {
        switch (cmd)
        {
            case CmdId.CHECK_VERSION:
                Main.scene.login.CheckVersionComplete(true);
                break;
            case CmdId.REGISTER:
                Main.scene.login.RegisterSuccess();
                break;
            case CmdId.LOGIN:
                SC_Login data = NetSocket.Read<SC_Login>(frame);
                Main.data.account.accountID = data.accountId;
                // A reconnect login only restarts the heartbeat. Otherwise a quick login passes
                // the reply's account to the login scene, and every other channel just reports
                // completion.
                if (isReconnect)
                {
                    isReconnect = false;
                    Main.monoTool.StartHB();
                }
                else if (lastLogin.channel == (int)DefLogin.SDKChannel.QuickLoginSGXX)
                {
                    Main.scene.login.QuickLoginComplete(data.account);
                }
                else
                {
                    Main.scene.login.LoginComplete();
                }
                break;
            case CmdId.HEARTBEAT:
                HBState = false;
                break;
        }
    }
}
