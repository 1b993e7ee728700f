/// <summary>
/// 装备背包
/// </summary>
public class DataEquipBag
{
    public void Destroy()
    {
    }
}
