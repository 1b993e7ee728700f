/// <summary>
/// Month and day are held already raised by one over the server values, as the field notes show.
/// </summary>
public class DataSign
{
    /// <summary>
    /// 月份{PB+1}
    /// </summary>
    private int signMonth;
    /// <summary>
    /// 本月签到的天数 {PB+1}
    /// </summary>
    private int signDay;
    /// <summary>
    /// 今天是否签到
    /// </summary>
    private bool isSignToday;

    public DataSign()
    {

    }

    /// <summary>
    /// 保存登录时的月份、本月签到天数、是否签到
    /// </summary>
    /// <param name="month"></param>
    /// <param name="day"></param>
    /// <param name="signType"></param>
    public void SaveSignData(int month, int day, int signType)
    {
        signMonth = month;
        signDay = day;
        isSignToday = signType == 1;
    }

    /// <summary>
    /// 获取上次签到的月份
    /// </summary>
    /// <returns></returns>
    public int GetCurSignMonth()
    {
        return signMonth;
    }

    /// <summary>
    /// 获取已签到的天数
    /// 3月6号数据库签到天数5，客户端签到天数+1 =6；
    /// </summary>
    /// <returns></returns>
    public int GetCurSignCount()
    {
        return signDay;
    }

    /// <summary>
    /// 增加签到天数
    /// </summary>
    public void AddSignCount()
    {
        signDay++;
    }

    /// <summary>
    /// 拿到今天签到的标志
    /// </summary>
    /// <returns></returns>
    public bool IsTodaySign()
    {
        return isSignToday;
    }

    public void Destroy()
    {

    }
}
