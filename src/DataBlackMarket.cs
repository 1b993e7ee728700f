/// <summary>
/// 黑市
/// </summary>
public class DataBlackMarket
{
}
