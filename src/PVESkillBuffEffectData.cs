/*
 * Collects skill and buff effect records in dataList until Clear runs. AddCol, AddRow and AddGem
 * fill a record's column, row and gem lists without repeats; the clear-effect methods of
 * PVESkillBuffEffectCasting read these lists.
 */
using System.Collections.Generic;

public class PVESkillBuffEffectData
{
	private List<DefEffect.SkillBuffEffectData> dataList = new List<DefEffect.SkillBuffEffectData>();
	
	// 構造
	public PVESkillBuffEffectData()
	{
		Init();
	}
	
	// 初始化
	private void Init()
	{
		
	}
	
	// 銷燬
	public void Destroy()
	{
		
	}
	
	// 存放技能BUFF特效基本資料
	public void SaveData(DefEffect.SkillBuffEffectData _data)
	{
		dataList.Add(_data);
	}
	
	// 存放技能BUFF特效消除列資料
	public DefEffect.SkillBuffEffectData AddCol(int _col, DefEffect.SkillBuffEffectData _data)
	{
		// Edits _data in place and returns the same object. A column already listed leaves it
		// unchanged.
		for(int i = 0; i < _data.colList.Count; i++)
		{
			if(_data.colList[i] == _col)
			{
				return _data;
			}
		}
		_data.colList.Add(_col);
		return _data;
	}
	
	// 存放技能BUFF特效消除行資料
	public DefEffect.SkillBuffEffectData AddRow(int _row, DefEffect.SkillBuffEffectData _data)
	{
		for(int i = 0; i < _data.rowList.Count; i++)
		{
			if(_data.rowList[i] == _row)
			{
				return _data;
			}
		}
		_data.rowList.Add(_row);
		return _data;
	}
	
	// 存放技能BUFF特效珠子資料
	public DefEffect.SkillBuffEffectData AddGem(int _col, int _row, DefEffect.SkillBuffEffectData _data)
	{
		// A gem counts as already listed only when both col and row match.
		for(int i = 0; i < _data.gemList.Count; i++)
		{
			if(_data.gemList[i].col == _col && _data.gemList[i].row == _row)
			{
				return _data;
			}
		}
		DefEffect.GemData data = new DefEffect.GemData();
		data.col = _col;
		data.row = _row;
		_data.gemList.Add(data);
		return _data;
	}
	
	// 清除存放的資料
	public void Clear()
	{
		dataList.Clear();
	}
	
	// 取得存放的資料
	public List<DefEffect.SkillBuffEffectData> GetDataList()
	{
		// Returns the live list, not a copy.
		return dataList;
	}
}
