/// <summary>
/// 合成配置数据
/// </summary>
public class DefCompose
{
    public struct ComposeData
    {
        /// <summary>
        /// 合成得到的物品ID
        /// </summary>
        public int ID;
        public int composeID;
    }
}
