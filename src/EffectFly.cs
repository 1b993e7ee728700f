/*
 * Moves its object in a straight line between two points over a set time. MoveStart arms the move,
 * Update advances it each frame, and the finish callback runs once on arrival.
 */
using UnityEngine;

/// <summary>
/// 让物体在给定时间内从起点飞到终点, 到达后执行回调(回调负责销毁物体)
/// </summary>
public class EffectFly : MonoBehaviour
{
    private Vector3 from;
    private Vector3 to;
    private float duration;
    private float time;
    private EventDelegate onFinished;
    private bool isLocal;
    private bool isMoving = false;

    /// <summary>
    /// isLocal: 坐标是本地坐标, 否则是世界坐标
    /// </summary>
    public void MoveStart(Vector3 from, Vector3 to, float duration, EventDelegate onFinished, bool isLocal)
    {
        this.from = from;
        this.to = to;
        this.duration = duration;
        this.onFinished = onFinished;
        this.isLocal = isLocal;
        time = 0f;
        isMoving = true;
    }

    void Update()
    {
        if (isMoving)
        {
            time += Time.deltaTime;
            // On the last frame time / duration passes 1 and Lerp clamps it, so the object lands
            // exactly on to. For example, duration 0.5 and time 0.52 give t = 1.04, clamped to 1.
            Vector3 pos = Vector3.Lerp(from, to, time / duration);
            if (isLocal)
            {
                transform.localPosition = pos;
            }
            else
            {
                transform.position = pos;
            }
            if (time >= duration)
            {
                // This is cleared before the callback runs, so a callback that calls MoveStart
                // again keeps its new move instead of having it switched off.
                isMoving = false;
                onFinished.Execute();
            }
        }
    }
}
