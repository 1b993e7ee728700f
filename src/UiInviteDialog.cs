using UnityEngine;

/// <summary>
/// 好友对战邀请框, 对话框本体带 DiaCommon
/// </summary>
public class UiInviteDialog : MonoBehaviour
{
    public GameObject ObjDiaCommon;
}
