using UnityEngine;

/// <summary>
/// 双方头像
/// </summary>
public class PVEHead : MonoBehaviour
{
    public GameObject playerIco;
    public GameObject npcIco;
}
