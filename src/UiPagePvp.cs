/*
 * PVP page. Start wires the match and WeChat bind buttons. The lock shows until the configured
 * unlock battle is finished, and the bind button shows only in Chinese for non-WeChat users.
 * Matching clears the opponent name, shows the matching view and sends a match request. Later
 * calls fill in the opponent, unlock the page or hide the bind button.
 */
using UnityEngine;

/// <summary>
/// PVP页面: 通关解锁关卡后可匹配, 匹配到对手后显示对手
/// </summary>
public class UiPagePvp : UiPageBase
{
    public GameObject btnPvp;
    public GameObject objLock;
    public GameObject ObjBindWeChat;
    public GameObject objMatch;
    public UITexture texEnemyIcon;
    public UILabel labEnemyName;

    protected override void Start()
    {
        base.Start();
        UIEventListener.Get(btnPvp).onClick = _enterClick;
        UIEventListener.Get(ObjBindWeChat).onClick = _bindClick;
        Main.monoTool.AddBtnSound(btnPvp, "Sound/ButtonDown");
        // The unlock battle id comes from global config; its progress must exist in chapter data,
        // since isFinish is read without a null check.
        objLock.SetActive(!Main.data.chapter.GetBattleData(Main.config.global.unLockPvpInfo.unLockId).isFinish);
        ObjBindWeChat.SetActive(MonoTool.languageType == MonoTool.langType.CHINESE && !Main.data.character.isWXUser);
        objMatch.SetActive(false);
    }

    private void _enterClick(GameObject obj)
    {
        // Taps with two or more fingers touching are ignored.
        if (Input.touchCount < 2)
        {
            Main.sound.PlayBtnAudio();
            TaskInfo.ClickInfoDelegate enterPvp = GetEnterPvp();
            if (enterPvp != null)
            {
                enterPvp();
            }
        }
    }

    private void _bindClick(GameObject obj)
    {
        Main.sound.PlayBtnAudio();
        Main.monoTool.WXLink();
    }

    /// <summary>
    /// 未解锁或正在匹配时为 null
    /// </summary>
    public TaskInfo.ClickInfoDelegate GetEnterPvp()
    {
        // Returns null when locked or already matching, so callers such as task hints can check
        // before acting and a second match is not started.
        if (objLock.activeSelf || objMatch.activeSelf)
        {
            return null;
        }
        return EnterPvp;
    }

    public void EnterPvp()
    {
        // The opponent name is cleared so a previous opponent does not show while the new match is
        // pending.
        labEnemyName.text = string.Empty;
        objMatch.SetActive(true);
        Main.cmd.pvp.PvPMatch();
    }

    public void PvpDontCancel(int iconId, string name)
    {
        texEnemyIcon.mainTexture = Main.netResource.GetImageFromAB(iconId);
        labEnemyName.text = name;
    }

    public void UnlockPvp()
    {
        objLock.SetActive(false);
    }

    public void HideBindWeChat()
    {
        ObjBindWeChat.SetActive(false);
    }
}
