/*
 * Collects the cells to clear in this step, one entry per cell, and records each gem's type at the
 * moment it is added. Find fills the list from a full board scan for lines of three, and PVESkill
 * adds cells one at a time. The list only grows, so Clear must run between steps or earlier cells
 * stay queued.
 */
using System.Collections.Generic;

/// <summary>
/// 这一次要消除的珠子
/// </summary>
public class PVEDelete
{
    private List<PVEDef.DeleteGemData> deleteDataList = new List<PVEDef.DeleteGemData>();

    public List<PVEDef.DeleteGemData> GetDeleteDataList()
    {
        return deleteDataList;
    }

    /// <summary>
    /// 加入一颗珠子，同一格只记一次
    /// </summary>
    public void Add(int _col, int _row)
    {
        for (int i = 0; i < deleteDataList.Count; i++)
        {
            if (deleteDataList[i].col == _col && deleteDataList[i].row == _row)
            {
                return;
            }
        }
        PVEDef.DeleteGemData data = new PVEDef.DeleteGemData();
        data.col = _col;
        data.row = _row;
        // The type is read from the live gem at this moment, so Add needs a gem at the cell.
        // PVESkill.Delete checks this before calling.
        data.type = Main.scene.fightPVE.gem.GetGem(_col, _row).type;
        deleteDataList.Add(data);
    }

    public void Clear()
    {
        deleteDataList.Clear();
    }

    /// <summary>
    /// 找出盘面上横或竖三个以上连成一线的珠子，有就回 true
    /// </summary>
    public bool Find()
    {
        List<PVEDef.GemSimpleData> gemList = Main.scene.fightPVE.gem.GetGemSimpleDataList();
        for (int i = 0; i < gemList.Count; i++)
        {
            if (Main.scene.fightPVE.ai.moveGemAi.IsNeighborClear(gemList, i, false))
            {
                Add(gemList[i].col, gemList[i].row);
            }
        }
        // Cells added before this call also count, so a list that was not cleared can make this
        // true with no line on the board.
        return deleteDataList.Count > 0;
    }
}
