/*
 * Lets the player pick a new head icon and send it to the server. Each head item's GameObject name
 * is the icon key, so a click passes obj.name straight to _select. SetInfo opens the panel with
 * the character's current icon preselected. _select looks up the name and condition in config and
 * loads the texture. Confirming sends the last selected key and hides the panel, while closing
 * only hides it.
 */
using UnityEngine;

/// <summary>
/// 换头像面板: 头像项以头像名命名, 选中后显示名字和获得条件, 确认后发给服务器
/// </summary>
public class UiAlterHead : MonoBehaviour
{
    public UIEventListener[] headListeners;
    public UITexture texHead;
    public UILabel labHeadName;
    public UILabel labCondition;
    public GameObject btnAlterHead;
    public GameObject btnCloseHead;

    /// <summary>
    /// Last selected icon key; SetInfo must run before confirming so it is set.
    /// </summary>
    private string headIcon;

    void Start()
    {
        for (int i = 0; i < headListeners.Length; i++)
        {
            headListeners[i].onClick = _headClick;
        }
        UIEventListener.Get(btnAlterHead).onClick = _alterHead;
        UIEventListener.Get(btnCloseHead).onClick = _close;
    }

    public void SetInfo()
    {
        gameObject.SetActive(true);
        _select(Main.data.character.headicon);
    }

    private void _headClick(GameObject obj)
    {
        Main.sound.PlayBtnAudio();
        _select(obj.name);
    }

    private void _select(string icon)
    {
        headIcon = icon;
        // The icon key must exist in the player model config, since info is used without a null
        // check.
        DefPlayerModel.IconInfo info = Main.config.playerModel.GetIconInfoByName(icon);
        texHead.mainTexture = Main.monoTool.CheckHeadIcon(icon);
        labHeadName.text = info.IconName;
        labCondition.text = info.GetCondition;
    }

    private void _alterHead(GameObject obj)
    {
        Main.sound.PlayBtnAudio();
        Main.cmd.character.AlterHead(headIcon);
        gameObject.SetActive(false);
    }

    private void _close(GameObject obj)
    {
        Main.sound.PlayBtnAudio();
        gameObject.SetActive(false);
    }
}
