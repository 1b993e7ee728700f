/// <summary>
/// 技能
/// </summary>
public class DataSkill
{
}
