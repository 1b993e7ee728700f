/*
 * Notice popup. An automatic showing increments the saved NOTICE_COUNT preference, and opening
 * from settings does not. Closing destroys the popup, so each showing needs a new instance.
 */
using UnityEngine;

/// <summary>
/// 公告: 自动弹出时计数, 设置里的公告按钮在计数不为0时才显示; 关闭即销毁
/// </summary>
public class UiNotice : MonoBehaviour
{
    public GameObject btnCloseNotice;

    void Start()
    {
        UIEventListener.Get(btnCloseNotice).onClick = _close;
    }

    public void ShowNotice(bool fromSetting)
    {
        if (!fromSetting)
        {
            // The count persists in PlayerPrefs across sessions and starts from 0 when the key is
            // missing.
            PlayerPrefs.SetInt("NOTICE_COUNT", PlayerPrefs.GetInt("NOTICE_COUNT", 0) + 1);
        }
        gameObject.SetActive(true);
    }

    private void _close(GameObject obj)
    {
        Main.sound.PlayBtnAudio();
        Destroy(gameObject);
    }
}
