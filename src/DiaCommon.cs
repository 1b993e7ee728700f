/*
 * Holds the dialog's label and its two buttons. SetCanotClick removes both click handlers and
 * gives both buttons the same sprite name.
 */
using UnityEngine;

/// <summary>
/// 对话框本体: 内容和确认、取消按钮
/// </summary>
public class DiaCommon : MonoBehaviour
{
    public UILabel labDesc;
    public GameObject btnConfirm;
    public GameObject btnCancel;

    /// <summary>
    /// 匹配成功后按钮不能再点
    /// </summary>
    public void SetCanotClick()
    {
        UIEventListener.Get(btnConfirm).onClick = null;
        UIEventListener.Get(btnCancel).onClick = null;
        btnConfirm.GetComponent<UISprite>().spriteName = "xiaobuthui";
        btnCancel.GetComponent<UISprite>().spriteName = "xiaobuthui";
    }
}
