public class DefCharacter
{
    /// <summary>
    /// 绑定账号的类型 (LinkWeiXin)
    /// </summary>
    public enum LoginType
    {
        NORMAL, WXCHAT, FACEBOOK
    }
}
