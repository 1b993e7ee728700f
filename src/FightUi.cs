using UnityEngine;

/// <summary>
/// PVP 战斗界面
/// </summary>
public class FightUi : MonoBehaviour
{
    public FightHead head;
}
