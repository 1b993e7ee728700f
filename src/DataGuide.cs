/// <summary>
/// Holds a guide step and a first-time flag that starts true.
/// </summary>
public class DataGuide
{
    public int step;
    public bool isFirst = true;

    public DataGuide()
    {
        Init();
    }

    void Init()
    {

    }

    public void Destroy()
    {

    }
}
