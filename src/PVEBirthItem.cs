/*
 * Describes one birth point. SetInfo reads its grid cell and places a spawn position one cell step
 * beyond that cell, on the side given by the direction flags. Offset pushes the current position
 * one more step outward on each use, and Reset returns it to the base. IsCanBirth reports whether
 * the point's own cell is free of gems.
 */
using UnityEngine;

public class PVEBirthItem
{
    private DefChapter.BattleBirthData birthData;

    private int gridWidth;
    private int gridHeight;
    private Vector3 birthPos;
    private Vector3 currentBirthPos;
    private Vector3 firstPathPos;

	public PVEBirthItem()
	{
		this.Init();
	}
	
	private void Init()
	{

	}
	public void Destroy()
	{
	}

    public void SetInfo(DefChapter.BattleBirthData _data)
    {
        birthData = _data;
        birthPos = new Vector3();
        // When no grid cell exists at these coordinates, birthPos stays zero, while the size
        // fields and firstPathPos keep their earlier values.
        var grid = Main.scene.fightPVE.grid.GetGrid(_data.x, _data.y);
        if (grid != null)
        {
            gridWidth = grid.GetWidth();
            gridHeight = grid.GetHeight();
            var space = Main.scene.fightPVE.grid.GetGridSpace();
            this.firstPathPos = grid.transform.localPosition;
            // Direction is tested as bit flags in this order, and only the first match is applied.
            // One step is cell size plus grid spacing; for example, height 80 and space 4 put the
            // UP position 84 lower in y than the cell.
            if ((_data.direction & (int)PVEDef.GuaiBirthDirection.UP) > 0)
            {
                birthPos = new Vector3(this.firstPathPos.x, this.firstPathPos.y - grid.GetHeight() - space, 0);
                currentBirthPos = new Vector3(birthPos.x, birthPos.y, birthPos.x);
            }
            else if ((_data.direction & (int)PVEDef.GuaiBirthDirection.LEFT_UP) > 0)
            {
            }
            else if ((_data.direction & (int)PVEDef.GuaiBirthDirection.LEFT) > 0)
            {
                birthPos = new Vector3(this.firstPathPos.x - grid.GetWidth() - space, this.firstPathPos.y, 0);
                currentBirthPos = new Vector3(birthPos.x, birthPos.y, birthPos.x);
            }
            else if ((_data.direction & (int)PVEDef.GuaiBirthDirection.LEFT_DOWN) > 0)
            {

            }
            else if ((_data.direction & (int)PVEDef.GuaiBirthDirection.DOWN) > 0)
            {
                birthPos = new Vector3(this.firstPathPos.x, this.firstPathPos.y + grid.GetHeight() + space, 0);
                currentBirthPos = new Vector3(birthPos.x, birthPos.y, birthPos.x);
            }
            else if ((_data.direction & (int)PVEDef.GuaiBirthDirection.RIGHT_DOWN) > 0)
            {

            }
            else if ((_data.direction & (int)PVEDef.GuaiBirthDirection.RIGHT) > 0)
            {
                birthPos = new Vector3(this.firstPathPos.x + grid.GetWidth() + space, this.firstPathPos.y, 0);
                currentBirthPos = new Vector3(birthPos.x, birthPos.y, birthPos.x);
            }
            else if ((_data.direction & (int)PVEDef.GuaiBirthDirection.RIGHT_UP) > 0)
            {

            }
        }
    }

    public DefChapter.BattleBirthData GetData()
    {
        return birthData;
    }

    public Vector3 GetBirthPos()
    {
        return currentBirthPos;
    }

    public Vector3 GetFirstPathPos()
    {
        return this.firstPathPos;
    }

    /// <summary>
    /// Moves the current spawn position one step further out in the same direction, so repeated
    /// calls line spawns up away from the cell until Reset.
    /// </summary>
    public void Offset()
    {
        var space = Main.scene.fightPVE.grid.GetGridSpace();
        int offset_width = 0;
        int offset_height = 0;
        // Example: space 4 and width 80 give a step of 84, so with LEFT two calls move x by -168
        // from the base.
        offset_width += space + gridWidth;
        offset_height += space + gridHeight;
        if ((birthData.direction & (int)PVEDef.GuaiBirthDirection.UP) > 0)
        {
            currentBirthPos.y -= offset_height;
        }
        else if ((birthData.direction & (int)PVEDef.GuaiBirthDirection.LEFT_UP) > 0)
        {
        }
        else if ((birthData.direction & (int)PVEDef.GuaiBirthDirection.LEFT) > 0)
        {
            currentBirthPos.x -= offset_width;
        }
        else if ((birthData.direction & (int)PVEDef.GuaiBirthDirection.LEFT_DOWN) > 0)
        {

        }
        else if ((birthData.direction & (int)PVEDef.GuaiBirthDirection.DOWN) > 0)
        {
            currentBirthPos.y += offset_height;
        }
        else if ((birthData.direction & (int)PVEDef.GuaiBirthDirection.RIGHT_DOWN) > 0)
        {

        }
        else if ((birthData.direction & (int)PVEDef.GuaiBirthDirection.RIGHT) > 0)
        {
            currentBirthPos.x += offset_width;
        }
        else if ((birthData.direction & (int)PVEDef.GuaiBirthDirection.RIGHT_UP) > 0)
        {

        }
    }

    /// <summary>
    /// Restores the spawn position from birthPos; PVEBirth.Start calls this on every item.
    /// </summary>
    public void Reset()
    {
        currentBirthPos = new Vector3(birthPos.x, birthPos.y, birthPos.z);
    }

    public bool IsCanBirth()
    {
        // The point can be used only when no gem occupies its cell (x, y).
        var curGem = Main.scene.fightPVE.gem.GetGem(birthData.x, birthData.y);
        if (curGem != null)
        {
            return false;
        }

        return true;
    }
}
