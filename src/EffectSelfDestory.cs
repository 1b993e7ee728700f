/*
 * Adds each frame's time and destroys its own object once LifeTime is reached. A LifeTime of 0 or
 * less destroys it on the first Update.
 */
using UnityEngine;

/// <summary>
/// 特效存活 LifeTime 秒后销毁自己
/// </summary>
public class EffectSelfDestory : MonoBehaviour
{
    public float LifeTime;
    private float time;

    void Update()
    {
        time += Time.deltaTime;
        if (time >= LifeTime)
        {
            Destroy(gameObject);
        }
    }
}
