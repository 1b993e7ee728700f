/// <summary>
/// Holds static login settings: a mutable server address starting empty, a login URL template, a
/// bundle identifier, and an SDK channel list.
/// </summary>
public class DefLogin
{
    public static string CHARGESERVER = string.Empty;
    /// <summary>
    /// A format template: {0} fills the p query value and {1} fills v.
    /// </summary>
    public const string PROTALSERVER = "http://login.game.example:8080/login?p={0}&v={1}";
	public const string BUNDLEIDENTIFIER = "com.online.tdsg.ad1";
    public const sbyte SDKTYPE = 0;

    public enum SDKChannel
    {
        Normal, XiaoMi, UC, WX, Facebook, W360, Lenovo, Huawei, MM, YsdkQQ, AnZhi,
        DownJoy, Baidu, QuickLoginSGXX, WXSGXX, QuickLoginSXWSW, WXSXWSW
    }
}
