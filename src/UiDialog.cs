/*
 * Reusable message box with one or two buttons. Both show methods go through _show, which stores
 * the callback, sets the text, binds both buttons to _btnClick and activates the box. Any button
 * hides the box and passes the clicked button to the callback, so the caller tells confirm from
 * cancel by which GameObject it gets back. Only the latest callback is kept.
 */
using UnityEngine;

/// <summary>
/// 提示框: 一个或两个按钮, 金币框显示花费; 点任一按钮关闭并把按钮交给回调
/// </summary>
public class UiDialog : MonoBehaviour
{
    public delegate void DialogDelegate(GameObject clickedBtn);

    public UILabel labTitle;
    public UILabel labGold;
    public DiaCommon dia;

    private DialogDelegate dealMethod;

    public void ShowDialogOneBtn(string desc, DialogDelegate dealMethod, string title, string goldText, bool isEnough)
    {
        _show(desc, dealMethod);
        labTitle.text = title;
        labGold.text = goldText;
        // An empty goldText hides the cost label entirely.
        labGold.gameObject.SetActive(goldText != string.Empty);
        // 金币不够时确认键变灰, 仍可点, 由回调去充值
        dia.btnConfirm.GetComponent<UISprite>().spriteName = isEnough ? "xiaobut" : "xiaobuthui";
        dia.btnCancel.SetActive(false);
    }

    public void ShowDialogTwoBtn(string info, DialogDelegate dealMethod)
    {
        _show(info, dealMethod);
        // The one-button form may have left the confirm sprite grayed, so it is reset here.
        dia.btnConfirm.GetComponent<UISprite>().spriteName = "xiaobut";
        dia.btnCancel.SetActive(true);
    }

    private void _show(string desc, DialogDelegate dealMethod)
    {
        this.dealMethod = dealMethod;
        dia.labDesc.text = desc;
        // Assigning onClick replaces any earlier handler, so reopening the box does not stack
        // handlers.
        UIEventListener.Get(dia.btnConfirm).onClick = _btnClick;
        UIEventListener.Get(dia.btnCancel).onClick = _btnClick;
        gameObject.SetActive(true);
    }

    private void _btnClick(GameObject btn)
    {
        Main.sound.PlayBtnAudio();
        // The box is hidden before the callback runs, so the callback can open it again with new
        // content.
        gameObject.SetActive(false);
        if (dealMethod != null)
        {
            dealMethod(btn);
        }
    }
}
