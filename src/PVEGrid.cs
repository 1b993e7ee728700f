/*
 * Builds the 8 x 8 board of cell objects, centred on a Board object, and gives bounds-checked
 * access to them. Cells are spaced at the cell width plus a 2-unit gap. GetGrid returns null off
 * the board, which is how falling gems stop at row 0.
 */
using UnityEngine;

/// <summary>
/// 8 x 8 的格子，col 0-7 由左到右，row 0-7 由下到上
/// </summary>
public class PVEGrid
{
    public const int COUNT = 8;
    private const int SPACE = 2;

    private PVEGridItem[,] gridArray = new PVEGridItem[COUNT, COUNT];

    /// <summary>
    /// 在 _parent 下建立盘面 "Board" 和 64 个格子
    /// </summary>
    public PVEGrid(Transform _parent)
    {
        GameObject board = new GameObject("Board");
        board.transform.parent = _parent;
        for (int col = 0; col < COUNT; col++)
        {
            for (int row = 0; row < COUNT; row++)
            {
                GameObject go = new GameObject("Grid" + col + row);
                go.transform.parent = board.transform;
                PVEGridItem item = go.AddComponent<PVEGridItem>();
                int step = item.GetWidth() + SPACE;
                // Subtracting 3.5 centres the board. With a step of 76, col 0 sits at -266 and col
                // 7 at 266.
                go.transform.localPosition = new Vector3((col - 3.5f) * step, (row - 3.5f) * step, 0f);
                gridArray[col, row] = item;
            }
        }
    }

    /// <summary>
    /// 盘面外为 null
    /// </summary>
    public PVEGridItem GetGrid(int _col, int _row)
    {
        if (_col < 0 || _col >= COUNT || _row < 0 || _row >= COUNT)
        {
            return null;
        }
        return gridArray[_col, _row];
    }

    public int GetGridSpace()
    {
        return SPACE;
    }
}
