/*
 * After a reconnect, only the fight UI is refreshed, because the fight state is kept locally.
 */
using UnityEngine;

/// <summary>
/// PVE 战斗中断线重连：战斗在本地进行，重连后接着打
/// </summary>
public class PVENetController
{
    public void ReConnectComplete()
    {
        Debug.Log("PVE reconnect complete");
        Main.scene.fightPVE.ui.UpdateUi();
    }
}
