/// <summary>
/// 珠子被消除时自己的施放；五色珠和 8 号珠都没有，所以不会连锁
/// </summary>
public class PVEGemCasting
{
    public void Casting(PVEDef.DeleteGemData _data)
    {
    }

    public void Destroy()
    {
    }
}
