/*
 * Works on a copy of the board held as a list of gem snapshots. It checks whether a gem is in a
 * line of three, or of the four-clear count, and which adjacent swap would make a line. It also
 * settles a column after a gem is removed. Neighbours come from PVEAiTools.GetMapGem, which
 * returns a list index or -1. ArrangeGem stores the removed gem and GetProduceMoreClearPos reports
 * it, so they must be called in that order on the same board.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 盘面判断：连线、消除后落下的盘面、换珠
/// </summary>
public class PVEMoveGemAi
{
    public enum MoveDirection
    {
        UP,
        DOWN,
        LEFT,
        RIGHT,
        NONE
    }

    /// <summary>
    /// Set by ArrangeGem and read by GetProduceMoreClearPos. Before any ArrangeGem call it holds
    /// the default struct.
    /// </summary>
    private PVEDef.GemSimpleData removedGem;

    /// <summary>
    /// index 的珠子横或竖连成一线的个数是否够 4 (isFourClear) 或 3
    /// </summary>
    public bool IsNeighborClear(List<PVEDef.GemSimpleData> list, int index, bool isFourClear)
    {
        int count = isFourClear ? PVETargetMagicAi.CHECK_FOUR_CLEAR : 3;
        return GetLineCount(list, index, MoveDirection.LEFT, MoveDirection.RIGHT) >= count
            || GetLineCount(list, index, MoveDirection.DOWN, MoveDirection.UP) >= count;
    }

    /// <summary>
    /// 从 index 往两个方向数相连的同色珠子 (钻石当任何颜色)
    /// </summary>
    private int GetLineCount(List<PVEDef.GemSimpleData> list, int index, MoveDirection dir0, MoveDirection dir1)
    {
        List<PVEDef.GemSimpleData> lineList = new List<PVEDef.GemSimpleData>();
        lineList.Add(list[index]);
        // The starting gem must pass both PVEAiTools checks on its own; otherwise the count is 0
        // and it never forms a line.
        if (!PVEAiTools.IsGemEnable(list[index]) || !PVEAiTools.IsAllColorGem(lineList))
        {
            return 0;
        }
        foreach (MoveDirection dir in new MoveDirection[] { dir0, dir1 })
        {
            PVEDef.GemSimpleData gem = list[index];
            int next;
            // Walks one direction until a gem breaks the rule, then walks the other. The start gem
            // is counted once, so same-type gems at cols 2, 3 and 4 give 3 from col 3.
            while ((next = PVEAiTools.GetMapGem(list, gem, dir)) != -1)
            {
                lineList.Add(list[next]);
                if (!PVEAiTools.IsGemTypeSame(lineList) || !PVEAiTools.IsAllColorGem(lineList))
                {
                    // The breaking gem is removed before stopping, so it is not counted.
                    lineList.RemoveAt(lineList.Count - 1);
                    break;
                }
                gem = list[next];
            }
        }
        return lineList.Count;
    }

    /// <summary>
    /// removedGem 已从列表移除：它上面同一列的珠子各落一格
    /// </summary>
    public void ArrangeGem(List<PVEDef.GemSimpleData> list, PVEDef.GemSimpleData removedGem)
    {
        // The parameter has the same name as the field, so this. is needed to store it.
        this.removedGem = removedGem;
        for (int i = 0; i < list.Count; i++)
        {
            PVEDef.GemSimpleData gem = list[i];
            // Only snapshots move. For example, removing the gem at row 2 shifts rows 3..7 of that
            // column to 2..6, leaving the top cell empty.
            if (gem.col == removedGem.col && gem.row > removedGem.row)
            {
                gem.row -= 1;
                list[i] = gem;
            }
        }
    }

    /// <summary>
    /// 整理后的盘面有四连以上，就回上次 ArrangeGem 移除的珠子位置，否则 (-1,-1)
    /// </summary>
    public Vector2 GetProduceMoreClearPos(List<PVEDef.GemSimpleData> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (IsNeighborClear(list, i, true))
            {
                // Returns the removed gem's position, not the position of the line that was found.
                return new Vector2(removedGem.col, removedGem.row);
            }
        }
        // Vector2.one * -1 gives (-1,-1) as the no-result value.
        return Vector2.one * -1;
    }

    /// <summary>
    /// 盘面上有 gemType 的三连以上
    /// </summary>
    public bool IsClearByType(List<PVEDef.GemSimpleData> list, int gemType)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].type == gemType && IsNeighborClear(list, i, false))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsContainGemByPos(List<PVEDef.GemSimpleData> list, Vector2 pos)
    {
        return PVEAiTools.GetGemIndexByPos(list, (int)pos.x, (int)pos.y) != -1;
    }

    /// <summary>
    /// 找一对相邻的珠子，交换后能消三个；由下往上、由左往右第一对
    /// </summary>
    public bool GetMove(List<PVEDef.GemSimpleData> list, out PVEDef.GemSimpleData gem0, out PVEDef.GemSimpleData gem1)
    {
        // Only right and up neighbours are tried, so each adjacent pair is examined once, from its
        // left or lower gem. The first success in list order is returned.
        for (int i = 0; i < list.Count; i++)
        {
            foreach (MoveDirection dir in new MoveDirection[] { MoveDirection.RIGHT, MoveDirection.UP })
            {
                int j = PVEAiTools.GetMapGem(list, list[i], dir);
                if (j == -1 || !PVEAiTools.IsGemEnable(list[i]))
                {
                    continue;
                }
                gem0 = list[i];
                gem1 = list[j];
                // gem0 and gem1 were copied before the swap, so they carry the original types. The
                // types are swapped back before the result is used, leaving the caller's list as
                // it was.
                SwapType(list, i, j);
                bool isClear = IsNeighborClear(list, i, false) || IsNeighborClear(list, j, false);
                SwapType(list, i, j);
                if (isClear)
                {
                    return true;
                }
            }
        }
        // Out parameters must be assigned on every path, so default snapshots are returned when no
        // move exists.
        gem0 = gem1 = new PVEDef.GemSimpleData();
        return false;
    }

    private void SwapType(List<PVEDef.GemSimpleData> list, int i, int j)
    {
        // Only type is exchanged; col, row and ID stay in each slot, so the positions stay
        // consistent.
        PVEDef.GemSimpleData gem0 = list[i];
        PVEDef.GemSimpleData gem1 = list[j];
        int type = gem0.type;
        gem0.type = gem1.type;
        gem1.type = type;
        list[i] = gem0;
        list[j] = gem1;
    }
}
