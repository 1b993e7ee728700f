/*
 * Reminder shown before a PvE stage. IsShowTip stays true until EnableByPve first shows the panel,
 * and either button hides it again.
 */
using UnityEngine;

/// <summary>
/// 进入关卡前提醒携带已解锁的技能, 每次进入主界面提醒一次; 继续则进入关卡
/// </summary>
public class UiSkillCarryTip : MonoBehaviour
{
    public GameObject btnContinue;
    public GameObject btnCloseCarry;

    private bool isShown = false;

    void Start()
    {
        UIEventListener.Get(btnContinue).onClick = _objClick;
        UIEventListener.Get(btnCloseCarry).onClick = _objClick;
    }

    public bool IsShowTip()
    {
        return !isShown;
    }

    public void EnableByPve()
    {
        isShown = true;
        gameObject.SetActive(true);
    }

    private void _objClick(GameObject obj)
    {
        Main.sound.PlayBtnAudio();
        gameObject.SetActive(false);
        // Buttons are told apart by GameObject name, so only an object named btnContinue enters
        // the stage.
        if (obj.name == "btnContinue")
        {
            Main.scene.ui.pagePve.EnterPveStage();
        }
    }
}
