/// <summary>
/// 珠子复原
/// </summary>
public class PVEGemReset
{
    public void Destroy()
    {
    }
}
