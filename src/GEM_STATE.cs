/// <summary>
/// 珠子状态
/// </summary>
public static class GEM_STATE
{
    public const int NORMAL = 0;
}
