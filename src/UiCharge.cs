using UnityEngine;

/// <summary>
/// 充值界面
/// </summary>
public class UiCharge : MonoBehaviour
{
    public UiBuyVip uiBuyVip;
}
