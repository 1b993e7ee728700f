/*
 * Shows a task hint on the PVE page with text, a link label and an icon. Start wires the link
 * label's click and button sound. SetBaseInfo fills the hint from a task guide entry, stores the
 * action to run, shows the hint and plays its scale tween. Clicking the link plays a sound and
 * invokes the stored action if one was given.
 */
using UnityEngine;

/// <summary>
/// PVE页面上的任务提示: 说明、链接和图标, 点链接执行提示给的操作
/// </summary>
public class TaskInfo : MonoBehaviour
{
    public delegate void ClickInfoDelegate();

    public UILabel labInfo;
    public UILabel labLink;
    public UISprite sprIcon;

    private ClickInfoDelegate onClick;

    void Start()
    {
        UIEventListener.Get(labLink.gameObject).onClick = _linkClick;
        Main.monoTool.AddBtnSound(labLink.gameObject, "Sound/ButtonDown");
    }

    /// <summary>
    /// The parent is activated as well as the hint itself, since a hidden parent would keep the
    /// hint invisible. The tween plays only after both are active.
    /// </summary>
    public void SetBaseInfo(DefTaskGuid.TaskGuid guid, ClickInfoDelegate onClick)
    {
        this.onClick = onClick;
        labInfo.text = guid.GuidInfo;
        labLink.text = guid.LinkInfo;
        sprIcon.spriteName = guid.IconStr;
        transform.parent.gameObject.SetActive(true);
        gameObject.SetActive(true);
        GetComponent<TweenScale>().PlayForward();
    }

    private void _linkClick(GameObject obj)
    {
        Main.sound.PlayBtnAudio();
        // The action may be null, for example when UiPagePvp.GetEnterPvp returns null while PVP is
        // locked or matching.
        if (onClick != null)
        {
            onClick();
        }
    }
}
