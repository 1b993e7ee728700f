/// <summary>
/// 卡组
/// </summary>
public class DataCardGroup
{
}
