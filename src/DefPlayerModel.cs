/// <summary>
/// 玩家头像配置数据
/// </summary>
public class DefPlayerModel
{
    /// <summary>
    /// Every field except IconId is a string, so GetCondition is kept as text.
    /// </summary>
    public struct IconInfo
    {
        public int IconId;
        public string IconResName;
        public string IconName;
        public string GetCondition;
        public string GetExplain;
    }
}
