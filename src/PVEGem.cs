/*
 * Owns the list of gem items on the PVE board and the steps that change it. InitGem fills the
 * board from the stage's start layout. DeleteGem works through the delete list kept by the fight's
 * delete logic, casts each gem's effect once and removes the flagged gems. DeleteFindPath lets the
 * remaining gems move until none can, and each of these last two reports to the fight controller
 * when it is done. Type changes are queued with AddChangeData and applied together by ChangeType,
 * while the other methods scan gemList and return counts, gems or GemSimpleData snapshots.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVEGem
{
	public PVEGemReset			reset;					// 珠子復原功能	
	
	private PVEGemCasting		casting;				// 珠子施放
	
	/// <summary>
	/// Every lookup in this class scans this list. Gems enter it only through AddGem and leave
	/// through Delete or DeleteAllGem.
	/// </summary>
	private List<PVEGemItem>		gemList = new List<PVEGemItem>();						// 珠子列表
	/// <summary>
	/// Pending type changes. AddChangeData fills it and ChangeType() empties it.
	/// </summary>
	private List<PVEDef.GemSimpleData> changeDataList = new List<PVEDef.GemSimpleData>();	// 珠子改變清單
	
	// 構造
	public PVEGem()
	{
		Init();
	}
	
	// 初始化
	private void Init()			
	{
		casting			= new PVEGemCasting();
		reset			= new PVEGemReset();
	}
	
	// 銷燬
	public void Destroy()
	{
		casting.Destroy();
		casting = null;
		
		reset.Destroy();
		reset = null;
	}
	
	// 執行中
	public void Run(float _time)
	{

	}
	
	// 初始化珠子
	public void InitGem()
	{
		// The stage's gem-start cells are kept (stored as type + 1); other cells get random colours that make no line of three.
		int[,] typeArray = new int[PVEGrid.COUNT, PVEGrid.COUNT];
		List<DefGem.GemStartData> startList = Main.config.gem.GetStartData(Main.data.readyFight.GetBattleData().gemStart);
		for(int i = 0; startList != null && i < startList.Count; i++)
		{
			typeArray[startList[i].col, startList[i].row] = startList[i].type + 1;
		}
		for(int row = 0; row < PVEGrid.COUNT; row++)
		{
			for(int col = 0; col < PVEGrid.COUNT; col++)
			{
				int type = typeArray[col, row];
				// A preset cell enters with a non-zero type and skips the loop, even if it forms a
				// line. A free cell redraws until its colour makes no run of three with cells
				// already set, including preset cells further ahead. Example: (0,0) and (1,0) hold
				// 3, so drawing 3 at (2,0) counts 3 and is redrawn.
				while(type == 0 || (typeArray[col, row] == 0 && IsLineThree(typeArray, col, row, type)))
				{
					type = GetRandomColorGemType() + 1;
				}
				typeArray[col, row] = type;
				// The offset is removed again before the gem is created.
				PVEGemItem.Create(col, row, type - 1);
			}
		}
	}
	
	// 放在這格會不會和橫或直的鄰居連成三個
	private bool IsLineThree(int[,] _typeArray, int _col, int _row, int _type)
	{
		// dir 0 walks along the column index (horizontally) and dir 1 along the row index
		// (vertically). Each direction is judged on its own, so two in a row plus two in a column
		// still return false.
		for(int dir = 0; dir < 2; dir++)
		{
			// Starts at 1 for the tested cell, which need not hold _type yet. Each side then adds
			// matching neighbours until it meets a different type or the board edge. Example: one
			// match on the left and one on the right gives 3, so the result is true.
			int count = 1;
			for(int sign = -1; sign <= 1; sign += 2)
			{
				int c = _col + sign * (1 - dir), r = _row + sign * dir;
				for(; c >= 0 && c < PVEGrid.COUNT && r >= 0 && r < PVEGrid.COUNT && _typeArray[c, r] == _type; c += sign * (1 - dir), r += sign * dir)
				{
					count++;
				}
			}
			if(count >= 3)
			{
				return true;
			}
		}
		return false;
	}
	
	// 刪除珠子
	public void DeleteGem()
	{
		int deleteGemFinishCount = 0;
		// The delete list is read again after each pass, so entries added while a pass runs are
		// handled by a later pass. The loop stops when a pass ends with the same count as the pass
		// before. An empty list stops it at once, because the count starts at 0.
		while(true)
		{
			List<PVEDef.DeleteGemData> deleteDataList = Main.scene.fightPVE.delete.GetDeleteDataList();
		
			if(deleteGemFinishCount == deleteDataList.Count)
			{
				break;
			}
			deleteGemFinishCount = deleteDataList.Count;
		
			if(deleteDataList != null)
			{
				for(int i = 0; i < deleteDataList.Count; i++)
				{
					PVEGemItem gem = GetGem(deleteDataList[i].col, deleteDataList[i].row);
					gem.isEnabled = false;
					gem.isDel = true;
					// Earlier entries are revisited on every pass. This flag keeps the casting,
					// model update and effects of each gem to once.
					if(!gem.isCasting)
					{
						gem.isCasting = true;
						// Type 8 gems are still disabled, marked for removal and shown deleting,
						// but cast no effect.
						if(gem.type != 8)
						{
							casting.Casting(deleteDataList[i]);
						}
						Main.scene.fightPVE.playModel.GemDelete(gem);
						Main.scene.fightPVE.effect.AddGemDeleteEffect(gem.type, gem.transform.localPosition);
					
						PVEDef.Controller currentController = Main.scene.fightPVE.player.GetCurrentPlayer();
						// The energy-fly effect plays only on the player's turn, and not while the
						// player is under the no-magic state.
						if(currentController == PVEDef.Controller.PLAYER)
						{
							if(!Main.scene.fightPVE.buff.IsStateNoMagic(currentController))
							{
								Main.scene.fightPVE.effect.AddGemEnergyFlyEffect(gem.type, PVEDef.Controller.PLAYER, gem.transform.position);
							}
						}
					}
				}
			}
		}
		
		// Removal waits until the list stops growing, so the position lookups above still find
		// every gem.
		Delete();
		Main.scene.fightPVE.controller.DeleteGemFinish();
	}
	
	// 刪除珠子內
	private void Delete()
	{
		// Walks backwards so that RemoveAt does not shift entries not yet visited. Null entries
		// are dropped as well.
		for(int i = gemList.Count-1; i >= 0; i--)
		{
			if(gemList[i] != null)
			{
				if(gemList[i].isDel)
				{
					if(gemList[i].gameObject != null)
					{
						Object.Destroy(gemList[i].gameObject);	
					}
					gemList.RemoveAt(i);
				}
			}
			else
			{
				gemList.RemoveAt(i);
			}
		}
	}
	
	// 刪除珠子尋路 由上往下
	public void DeleteFindPath()
	{
		// Sorting by ascending row fixes the order in which gems try to move within a pass.
		gemList.Sort(delegate(PVEGemItem _item0, PVEGemItem _item1)
		{
			return _item0.row.CompareTo(_item1.row);
		});
		
		// IsFindPathSkip returning true counts as a move. Passes repeat until one full pass moves
		// nothing, so a gem blocked in one pass can move once others have moved.
		while(true)
		{
			bool isAnyMoved = false;
			for(int i = 0; i < gemList.Count; i++)
			{
				if(gemList[i].IsFindPathSkip())
				{
					isAnyMoved = true;
				}
			}
			
			if(isAnyMoved == false)
			{
				break;
			}
		}
		
		Main.scene.fightPVE.controller.DeleteFindPathFinish();
	}
	
	// 新增珠子資料
	public void AddGem(PVEGemItem _gem)
	{
		gemList.Add(_gem);
	}
	
	// 刪除所有珠子
	public void DeleteAllGem()
	{
		for(int i = gemList.Count-1; i >= 0; i--)
		{
			if(gemList[i] != null)
			{
				if(gemList[i].gameObject != null)
				{
					Object.Destroy(gemList[i].gameObject);
				}
			}
		}
		
		// The list is cleared in one step, null entries included.
		gemList.Clear();
	}
	
	// 珠子類別改變
	public void ChangeType()
	{
		// Changes are applied in the order they were queued. Cells with no gem are skipped by the
		// overload below.
		for(int i = 0; i < changeDataList.Count; i++)
		{
			ChangeType(changeDataList[i].col, changeDataList[i].row, changeDataList[i].type);
		}
		changeDataList.Clear();
	}
	
	// 珠子類別改變
	public void ChangeType(int _col, int _row, int _type)
	{
		PVEGemItem gem = GetGem(_col, _row);
		if(gem != null)
		{
			gem.ChangeType(_type);
		}		
	}
	
	// 珠子類別改變資料
	public void AddChangeData(int _col, int _row, int _type)
	{
		PVEDef.GemSimpleData data = new PVEDef.GemSimpleData();
		data.col = _col;
		data.row = _row;
		data.type = _type;
		// Only queued here; the board changes when ChangeType() runs.
		changeDataList.Add(data);
	}
	
	// 播放要刪除動畫
	public void DeleteAnimation()
	{
		List<PVEDef.DeleteGemData> deleteDataList = Main.scene.fightPVE.delete.GetDeleteDataList();
		for(int i = 0; i < deleteDataList.Count; i++)
		{
			PVEGemItem gem = GetGem(deleteDataList[i].col, deleteDataList[i].row);
			gem.DeleteAnimation();
		}
	}
	
	// 判斷是否為一般珠子
	public bool IsColorGem(int _type)
	{
		// Must list the same types as GetColorGemTypeList.
		if(_type == 0 ||
				 _type == 1 ||
				  _type == 2 ||
				   _type == 3 ||
					 _type == 9)
		{
			return true;
		}
		return false;
	}
	
	// 取得一般珠子類型列表
	public List<int> GetColorGemTypeList()
	{
		List<int> typeList = new List<int>();
		typeList.Add(0);
		typeList.Add(1);
		typeList.Add(2);
		typeList.Add(3);
		typeList.Add(9);
		return typeList;
	}
	
	// 取得一隨機一般珠子類型
	public int GetRandomColorGemType()
	{
		List<int> typeList = GetColorGemTypeList();
		// Random.Range with int bounds excludes the upper bound, so each of the five types has the
		// same chance.
		return typeList[Random.Range(0, typeList.Count)];
	}
	
	// 取得某種元素珠子個數
	public int GetGemCountByType(int _type, bool _isEnabled = true)
	{
		// By default only enabled gems are counted. Passing false counts disabled ones instead,
		// such as gems DeleteGem has marked.
		int count = 0;
		for(int i = 0; i < gemList.Count; i++)
		{
			if(gemList[i].isEnabled == _isEnabled && gemList[i].type == _type)
			{
				count++;
			}
		}
		return count;
	}
	
	// 取得某種元素珠子總共個數 (不分消除)
	public int GetGemAllCountByType(int _type)
	{
		int count = 0;
		for(int i = 0; i < gemList.Count; i++)
		{
			if(gemList[i].type == _type)
			{
				count++;
			}
		}
		return count;
	}
	
	// 取得某種狀態珠子個數
	public int GetGemCountByState(int _state)
	{
		int count = 0;
		for(int i = 0; i < gemList.Count; i++)
		{
			if(gemList[i].state == _state)
			{
				count++;
			}
		}
		return count;
	}
	
	// 取得珠子列表
	public List<PVEGemItem> GetGemList()
	{
		// Returns the live list, not a copy, so a caller's changes alter the state this class
		// keeps.
		return gemList;
	}
	
	// 取得珠子
	public PVEGemItem GetGem(int _col, int _row)
	{
		// A linear scan that returns the first gem at that cell, or null if there is none.
		for(int i = 0; i < gemList.Count; i++)
		{
			if(gemList[i].col == _col && gemList[i].row == _row)
			{
				return gemList[i];
			}
		}
		return null;
	}
	
	// 找出任意一個指定元素珠子
	public PVEGemItem GetRandomGemByType(int _type)
	{
		// Disabled gems are included. Returns null when no gem has the type.
		List<PVEGemItem> findList = new List<PVEGemItem>();
		for(int i = 0; i < gemList.Count; i++)
		{
			if(gemList[i].type == _type)
			{
				findList.Add(gemList[i]);
			}
		}
		
		if(findList.Count > 0)
		{
			return findList[Random.Range(0, findList.Count)];
		}
		return null;
	}
	
	// 取得珠子簡易資料的列表
	public List<PVEDef.GemSimpleData> GetGemSimpleDataList()
	{
		List<PVEDef.GemSimpleData> dataList = new List<PVEDef.GemSimpleData>();
		for(int i = 0; i < gemList.Count; i++)
		{
			dataList.Add(gemList[i].GetSimpleData());
		}
		return dataList;
	}
	
	// 取得指定元素珠子簡易資料的列表
	public List<PVEDef.GemSimpleData> GetGemSimpleDataListByType(int _type)
	{
		List<PVEDef.GemSimpleData> dataList = new List<PVEDef.GemSimpleData>();
		for(int i = 0; i < gemList.Count; i++)
		{
			if(gemList[i].type == _type)
			{
				dataList.Add(gemList[i].GetSimpleData());
			}
		}
		return dataList;
	}
	
	// 取得指定多種元素珠子簡易資料的列表
	public List<PVEDef.GemSimpleData> GetGemSimpleDataListByTypeList(List<int> _typeList)
	{
		List<PVEDef.GemSimpleData> dataList = new List<PVEDef.GemSimpleData>();
		if(_typeList != null)
		{
			for(int i = 0; i < gemList.Count; i++)
			{
				// The break keeps a gem from being added twice when _typeList repeats a type. A
				// null _typeList gives an empty result.
				for(int j = 0; j < _typeList.Count; j++)
				{
					if(gemList[i].type == _typeList[j])
					{
						dataList.Add(gemList[i].GetSimpleData());
						break;
					}
				}
			}
		}
		return dataList;
	}
	
	// 取得指定元素珠子簡易資料的列表 某一行
	public List<PVEDef.GemSimpleData> GetGemSimpleDataListByCol(int _col)
	{
		List<PVEDef.GemSimpleData> dataList = new List<PVEDef.GemSimpleData>();
		for(int i = 0; i < gemList.Count; i++)
		{
			if(gemList[i].col == _col)
			{
				dataList.Add(gemList[i].GetSimpleData());
			}
		}
		
		// Sorted by ascending row.
		dataList.Sort(delegate(PVEDef.GemSimpleData _gem0, PVEDef.GemSimpleData _gem1)
		{
			return _gem0.row.CompareTo(_gem1.row);
		});
		
		return dataList;
	}
	
	// 取得指定元素珠子簡易資料的列表 某一列 會依照距離順序
	public List<PVEDef.GemSimpleData> GetGemSimpleDataListByRow(int _row)
	{
		List<PVEDef.GemSimpleData> dataList = new List<PVEDef.GemSimpleData>();
		for(int i = 0; i < gemList.Count; i++)
		{
			if(gemList[i].row == _row)
			{
				dataList.Add(gemList[i].GetSimpleData());
			}
		}
		
		// Sorted by ascending column only.
		dataList.Sort(delegate(PVEDef.GemSimpleData _gem0, PVEDef.GemSimpleData _gem1)
		{
			return _gem0.col.CompareTo(_gem1.col);
		});
		
		return dataList;
	}
	
	// 取得指定元素珠子簡易資料的列表 某一個位置附近
	public List<PVEDef.GemSimpleData> GetGemSimpleDataListNear(int _col, int _row)
	{
		List<PVEDef.GemSimpleData> dataList = new List<PVEDef.GemSimpleData>();
		for(int i = 0; i < gemList.Count; i++)
		{
			// Matches the 3x3 block around the cell, the cell itself included. At the board edge
			// fewer gems match.
			if(Mathf.Abs(gemList[i].row - _row) <= 1 && Mathf.Abs(gemList[i].col - _col) <= 1)
			{
				dataList.Add(gemList[i].GetSimpleData());
			}
		}
		return dataList;
	}
}
