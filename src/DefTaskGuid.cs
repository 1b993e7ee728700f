/// <summary>
/// 新手指引任务配置数据
/// </summary>
public class DefTaskGuid
{
    public struct TaskGuid
    {
        public int TaskId;
        /// <summary>
        /// 1 关卡完成, 2 星数, 3 PVP积分
        /// </summary>
        public int TriType;
        public int TriCondition;
        public string GuidInfo;
        public int ConditionId;
        public string LinkInfo;
        public string IconStr;
    }
}
