/*
 * Backdrop placed one depth below a given panel. It is removed by destroying its GameObject, so
 * each use needs a fresh instance.
 */
using UnityEngine;

/// <summary>
/// 面板后面的遮罩, 每次打开新建, 关闭时销毁
/// </summary>
public class UiMask : MonoBehaviour
{
    public void ShowMaskPanel(UIPanel panel)
    {
        GetComponent<UIPanel>().depth = panel.depth - 1;
        gameObject.SetActive(true);
    }

    public void HideMaskPanel()
    {
        NGUITools.Destroy(gameObject);
    }
}
