/*
 * A board cell with a fixed 74-unit square size, which PVEGrid uses to space the cells.
 */
using UnityEngine;

/// <summary>
/// 一个格子
/// </summary>
public class PVEGridItem : MonoBehaviour
{
    private const int SIZE = 74;

    public int GetWidth()
    {
        return SIZE;
    }

    public int GetHeight()
    {
        return SIZE;
    }
}
