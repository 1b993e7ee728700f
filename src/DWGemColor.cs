/// <summary>
/// 珠子颜色，值与珠子类型相同；DIAMOND 可当任何颜色
/// </summary>
public class DWGemColor
{
    public enum GemType
    {
        RED = 0,
        BLUE = 1,
        YELLOW = 2,
        GREEN = 3,
        /// <summary>
        /// Values 4 to 8 are unused, so the colors are not contiguous.
        /// </summary>
        WHITE = 9,
        DIAMOND = 10
    }
}
