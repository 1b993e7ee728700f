using UnityEngine;

/// <summary>
/// 新手引导, 进度在 Main.data.guide
/// </summary>
public class GuideManager
{
    /// <summary>
    /// 版本效验通过后才开始引导
    /// </summary>
    public bool isConnect;

    /// <summary>
    /// 引导中的按钮被点后进入下一步
    /// </summary>
    public void Next(string objName, bool flag)
    {
        DataGuide guide = Main.data.guide;
        if (isConnect && flag && guide.isFirst)
        {
            guide.step++;
            Debug.Log("guide " + objName + " : " + guide.step);
        }
    }
}
