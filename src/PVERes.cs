using UnityEngine;

/// <summary>
/// 战斗场景里特效要用到的物体
/// </summary>
public class PVERes : MonoBehaviour
{
    public GameObject uiRoot;
    public PVEHead head;
}
