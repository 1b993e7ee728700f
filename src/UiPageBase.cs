using UnityEngine;

/// <summary>
/// 主界面页面基类, 由 SceneUi 每帧驱动
/// </summary>
public class UiPageBase : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    public virtual void Run(float _time)
    {
    }
}
