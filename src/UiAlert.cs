/*
 * Holds the close and confirm buttons, description label and button label used by alert panels.
 */
using UnityEngine;

/// <summary>
/// 网络错误、通知和警告面板的控件
/// </summary>
public class UiAlert : MonoBehaviour
{
    public GameObject CloseBtn;
    public GameObject ConfirmBtn;
    public UILabel DescLabel;
    public UILabel labBtn;
}
