/*
 * Popup telling the player how much of a resource is missing. Its buttons lead to the charge
 * screen or close the popup. ShowGoCharge puts the popup one panel depth above the caller and
 * shows the shortfall. Both buttons share one handler, which opens the shop's charge view only for
 * the button named "btnGoCharge".
 */
using UnityEngine;

/// <summary>
/// 资源不足提示: 显示还差多少, 前往充值
/// </summary>
public class UiGoLocation : MonoBehaviour
{
    public enum GoType
    {
        MONEY,
        EQUIP_SEGMENT,
        SKILL_SEGMENT
    }

    public UILabel labLackCount;
    public GameObject btnGoCharge;
    public GameObject btnCloseGo;

    void Start()
    {
        UIEventListener.Get(btnGoCharge).onClick = _objClick;
        UIEventListener.Get(btnCloseGo).onClick = _objClick;
    }

    /// <summary>
    /// 提示放在调用面板之上, 不挂在它下面(调用面板可能随即销毁); 缺少的都去充值
    /// </summary>
    public void ShowGoCharge(UIPanel parentPanel, GoType type, int lackCount)
    {
        // Only the depth is taken from the caller. The popup is not reparented, so it outlives a
        // caller that is destroyed right after.
        GetComponent<UIPanel>().depth = parentPanel.depth + 1;
        labLackCount.text = lackCount.ToString();
        gameObject.SetActive(true);
    }

    private void _objClick(GameObject obj)
    {
        Main.sound.PlayBtnAudio();
        gameObject.SetActive(false);
        // The buttons are told apart by GameObject name, so renaming that object in the scene
        // silently turns it into a close button.
        if (obj.name == "btnGoCharge")
        {
            Main.scene.ui.pageShop.ShowMeTheMoney();
        }
    }
}
