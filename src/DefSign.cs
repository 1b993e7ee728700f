/// <summary>
/// 签到奖励配置数据
/// </summary>
public class DefSign
{
    /// <summary>
    /// One sign-in reward row, keyed by month and day, granting itemCount of itemId.
    /// </summary>
    public struct SignData
    {
        public int month;
        public int day;
        public int itemId;
        public int itemCount;
        public bool isDouble;
        public string signWord;
        public int quality;
    }
}
