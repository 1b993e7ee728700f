/// <summary>
/// 宝珠开端配置数据
/// </summary>
public class DefGem
{
    /// <summary>
    /// One preset cell; ConfigGem stores a list of these for each layout ID.
    /// </summary>
    public struct GemStartData
    {
        public int col;
        public int row;
        public int type;
    }
}
