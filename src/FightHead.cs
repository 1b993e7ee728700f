/*
 * Holds the labels for both sides' names and HP and for the first mover, plus a network warning
 * object that the two methods show and hide.
 */
using UnityEngine;

/// <summary>
/// PVP 双方头像栏和网络警告
/// </summary>
public class FightHead : MonoBehaviour
{
    public UILabel selfName;
    public UILabel selfHp;
    public UILabel enemyName;
    public UILabel enemyHp;
    public UILabel first;
    public GameObject netWarning;

    public void ShowNetWarning()
    {
        netWarning.SetActive(true);
    }

    public void CloseNetWarning()
    {
        netWarning.SetActive(false);
    }
}
