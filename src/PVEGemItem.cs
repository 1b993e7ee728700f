/*
 * Represents one board gem: a sprite placed on a grid cell, with a logical col/row, a type, a
 * unique ID and state flags. Create builds the object, registers it with the gem manager and
 * places it. IsFindPathSkip moves the gem down one cell when the cell below is on the board and
 * empty, so repeated calls make it fall. Clicks are passed on to the fight controller.
 */
using UnityEngine;

/// <summary>
/// 盘面上的一颗珠子，逻辑位置为 col/row
/// </summary>
public class PVEGemItem : MonoBehaviour
{
    /// <summary>
    /// This static counter is shared by all gems and pre-incremented, so the first ID is 1.
    /// </summary>
    private static int gemCount;

    public int col;
    public int row;
    public int type;
    public int state = GEM_STATE.NORMAL;
    public int ID;
    public bool isEnabled = true;
    public bool isDel;
    public bool isCasting;

    private UISprite sprite;

    /// <summary>
    /// 在格子上建立一颗珠子并加入珠子列表
    /// </summary>
    public static PVEGemItem Create(int _col, int _row, int _type)
    {
        GameObject go = new GameObject();
        // The gem is parented to the cell's parent (the Board) rather than the cell, so it can
        // copy the cell's localPosition directly.
        go.transform.parent = Main.scene.fightPVE.grid.GetGrid(_col, _row).transform.parent;
        PVEGemItem gem = go.AddComponent<PVEGemItem>();
        gem.sprite = go.AddComponent<UISprite>();
        gem.ID = ++gemCount;
        gem.ChangeType(_type);
        gem.SetPos(_col, _row);
        Main.scene.fightPVE.gem.AddGem(gem);
        return gem;
    }

    public void ChangeType(int _type)
    {
        type = _type;
        sprite.spriteName = "gem_" + _type;
    }

    public void DeleteAnimation()
    {
        TweenAlpha.Begin(gameObject, 0.2f, 0f);
    }

    public PVEDef.GemSimpleData GetSimpleData()
    {
        PVEDef.GemSimpleData data = new PVEDef.GemSimpleData();
        data.col = col;
        data.row = row;
        data.type = type;
        data.ID = ID;
        data.state = state;
        return data;
    }

    /// <summary>
    /// 下方格子空着就落一格
    /// </summary>
    public bool IsFindPathSkip()
    {
        // GetGrid returns null for row -1, so a gem on row 0 never falls.
        if (Main.scene.fightPVE.grid.GetGrid(col, row - 1) == null || Main.scene.fightPVE.gem.GetGem(col, row - 1) != null)
        {
            return false;
        }
        SetPos(col, row - 1);
        return true;
    }

    private void OnClick()
    {
        Main.scene.fightPVE.controller.GemClick(this);
    }

    private void SetPos(int _col, int _row)
    {
        col = _col;
        row = _row;
        // The name joins the digits with no separator; for example, col 1, row 2 gives Gem12.
        gameObject.name = "Gem" + _col + _row;
        transform.localPosition = Main.scene.fightPVE.grid.GetGrid(_col, _row).transform.localPosition;
    }
}
