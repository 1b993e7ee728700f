/*
 * Spawns the visual effects of skills and buffs under the scene's EffectLayer object. Casting and
 * SkillStartCasting look up an effect config and, for each entry in its casting list, call the
 * public method of this class whose name the entry gives. The config therefore chooses among
 * Normal, DelCol, DelRow, DelGem, ChangeGem, MyIco, EnemyIco and SelectGem, or among the
 * SkillStart methods. Each spawn method loads a prefab by name, parents it to the effect layer,
 * places it at the layer origin, a board cell, a row or column line or a head icon, and passes
 * _parList[0] to its self-destroy component as lifetime.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class PVESkillBuffEffectCasting
{
	/// <summary>
	/// Fixed local y for column-clear effects; the x comes from the column's cell.
	/// </summary>
	private const float DEL_COL_Y = 38f;
	/// <summary>
	/// Fixed local x for row-clear effects; the y comes from the row's cell.
	/// </summary>
	private const float DEL_ROW_X = 0f;
	
	/// <summary>
	/// Found by name once, when the object is built. If it is not found, every spawn method returns
	/// without spawning anything.
	/// </summary>
	private GameObject effectLayer; // 特效層
	
	// 構造
	public PVESkillBuffEffectCasting()
	{
		Init();
	}
	
	// 初始化
	private void Init()
	{
		effectLayer = GameObject.Find("EffectLayer");
	}
	
	// 銷燬
	public void Destroy()
	{
		
	}
	
	// 施放某個特效
	public void Casting(DefEffect.SkillBuffEffectData _effectData)
	{
		DefEffect.EffectData effectData = Main.config.effect.GetEffectData(_effectData.ID, _effectData.type);
		// An ID of 0 is taken as no effect, and nothing is cast.
		if(effectData.ID != 0)
		{
			for(int i = 0; i < effectData.castingList.Count; i++)
			{
				// 找出執行方法
				MethodInfo MI = GetType().GetMethod(effectData.castingList[i].function);
				if(MI != null)
				{
					// 執行方法
					object[] parameters = new object[] { _effectData, effectData.castingList[i].effectName, effectData.castingList[i].parList };
					MI.Invoke(this, parameters);
				}
			}
		}
	}
	
	// 施放技能開始某個特效
	public void SkillStartCasting(DefEffect.SkillBuffEffectData _effectData)
	{
		// Start effects are always looked up with type 1, whatever type _effectData carries.
		DefEffect.EffectData effectData = Main.config.effect.GetEffectData(_effectData.ID, 1);
		if(effectData.ID != 0)
		{
			for(int i = 0; i < effectData.startCastingList.Count; i++)
			{
				// 找出執行方法
				MethodInfo MI = GetType().GetMethod(effectData.startCastingList[i].function);
				if(MI != null)
				{
					// 執行方法
					object[] parameters = new object[] { effectData, _effectData, effectData.startCastingList[i].parList };
					MI.Invoke(this, parameters);
				}
			}
		}
	}
	
	// 技能開始特效 共同
	public void SkillStartNormal(DefEffect.EffectData _config, DefEffect.SkillBuffEffectData _effectData, List<float> _parList)
	{
		// Uses myStartEffect whichever side cast the skill.
		string effectName = _config.myStartEffect;
		GameObject effectPrefab = Main.netResource.GetPrefab(effectName);
		// _parList[0] is the effect's lifetime. An empty list spawns nothing.
		if(effectPrefab != null && effectLayer != null && _parList.Count >= 1)
		{
			float life_time = _parList[0];
			// The same spawn steps repeat in every method below. Each parents the object to the
			// effect layer, sets its local position and unit scale, puts it on layer 9, and sets
			// LifeTime only if the prefab carries an EffectSelfDestory component.
			GameObject effectObj = Main.monoTool.InstantiateObj(effectPrefab);
			effectObj.transform.parent = effectLayer.transform;
			effectObj.transform.localPosition = Vector3.zero;
			effectObj.transform.localScale = Vector3.one;
			effectObj.layer = 9;
			EffectSelfDestory effectSelfDestory = effectObj.GetComponent<EffectSelfDestory>();
			if(effectSelfDestory != null)
			{
				effectSelfDestory.LifeTime = life_time;
			}
		}
	}
	
	// 技能開始特效 我方頭像
	public void SkillStartMyIco(DefEffect.EffectData _config, DefEffect.SkillBuffEffectData _effectData, List<float> _parList)
	{
		string effectName = string.Empty;
		// Chooses by the casting side: a player cast uses myStartEffect and an NPC cast uses
		// enemyStartEffect. SkillStartEnemyIco does the reverse.
		if(_effectData.player == DefEffect.TARGET.PLAYER)
		{
			effectName = _config.myStartEffect;
		}
		else if(_effectData.player == DefEffect.TARGET.NPC)
		{
			effectName = _config.enemyStartEffect;
		}
		GameObject effectPrefab = Main.netResource.GetPrefab(effectName);
		if(effectPrefab != null && effectLayer != null && _parList.Count >= 1)
		{
			float life_time = _parList[0];
			GameObject effectObj = Main.monoTool.InstantiateObj(effectPrefab);
			effectObj.transform.parent = effectLayer.transform;
			effectObj.transform.localPosition = Vector3.zero;
			effectObj.transform.localScale = Vector3.one;
			effectObj.layer = 9;
			EffectSelfDestory effectSelfDestory = effectObj.GetComponent<EffectSelfDestory>();
			if(effectSelfDestory != null)
			{
				effectSelfDestory.LifeTime = life_time;
			}
		}
	}
	
	// 技能開始特效 敵方頭像
	public void SkillStartEnemyIco(DefEffect.EffectData _config, DefEffect.SkillBuffEffectData _effectData, List<float> _parList)
	{
		string effectName = string.Empty;
		if(_effectData.player == DefEffect.TARGET.PLAYER)
		{
			effectName = _config.enemyStartEffect;
		}
		else if(_effectData.player == DefEffect.TARGET.NPC)
		{
			effectName = _config.myStartEffect;
		}
		GameObject effectPrefab = Main.netResource.GetPrefab(effectName);
		if(effectPrefab != null && effectLayer != null && _parList.Count >= 1)
		{
			float life_time = _parList[0];
			GameObject effectObj = Main.monoTool.InstantiateObj(effectPrefab);
			effectObj.transform.parent = effectLayer.transform;
			effectObj.transform.localPosition = Vector3.zero;
			effectObj.transform.localScale = Vector3.one;
			effectObj.layer = 9;
			EffectSelfDestory effectSelfDestory = effectObj.GetComponent<EffectSelfDestory>();
			if(effectSelfDestory != null)
			{
				effectSelfDestory.LifeTime = life_time;
			}
		}
	}
	
	// 共同的特效生成
	public void Normal(DefEffect.SkillBuffEffectData _effectData, string _effectName, List<float> _parList)
	{
		// Placed at the effect layer's origin; _effectData is not read.
		GameObject effectPrefab = Main.netResource.GetPrefab(_effectName);
		if(effectPrefab != null && effectLayer != null && _parList.Count >= 1)
		{
			float life_time = _parList[0];
			GameObject effectObj = Main.monoTool.InstantiateObj(effectPrefab);
			effectObj.transform.parent = effectLayer.transform;
			effectObj.transform.localPosition = Vector3.zero;
			effectObj.transform.localScale = Vector3.one;
			effectObj.layer = 9;
			EffectSelfDestory effectSelfDestory = effectObj.GetComponent<EffectSelfDestory>();
			if(effectSelfDestory != null)
			{
				effectSelfDestory.LifeTime = life_time;
			}
		}
	}
	
	// 共同的消除特效生成 直的
	public void DelCol(DefEffect.SkillBuffEffectData _effectData, string _effectName, List<float> _parList)
	{
		GameObject effectPrefab = Main.netResource.GetPrefab(_effectName);
		if(effectPrefab != null && effectLayer != null && _parList.Count >= 1)
		{
			float life_time = _parList[0];
			// One effect per entry in colList, at the x of that column's row-0 cell. A column
			// listed twice would spawn twice; AddCol in PVESkillBuffEffectData keeps the list free
			// of repeats.
			for(int i = 0; i < _effectData.colList.Count; i++)
			{
				PVEGridItem grid = Main.scene.fightPVE.grid.GetGrid(_effectData.colList[i], 0);
				GameObject effectObj = Main.monoTool.InstantiateObj(effectPrefab);
				effectObj.transform.parent = effectLayer.transform;
				effectObj.transform.localPosition = new Vector3(grid.transform.localPosition.x, DEL_COL_Y, 0f);
				effectObj.transform.localScale = Vector3.one;
				effectObj.layer = 9;
				EffectSelfDestory effectSelfDestory = effectObj.GetComponent<EffectSelfDestory>();
				if(effectSelfDestory != null)
				{
					effectSelfDestory.LifeTime = life_time;
				}
			}
		}
	}
	
	// 共同的消除特效生成 橫的
	public void DelRow(DefEffect.SkillBuffEffectData _effectData, string _effectName, List<float> _parList)
	{
		GameObject effectPrefab = Main.netResource.GetPrefab(_effectName);
		if(effectPrefab != null && effectLayer != null && _parList.Count >= 1)
		{
			float life_time = _parList[0];
			for(int i = 0; i < _effectData.rowList.Count; i++)
			{
				// The row's column-0 cell supplies only the y; x stays at DEL_ROW_X.
				PVEGridItem grid = Main.scene.fightPVE.grid.GetGrid(0, _effectData.rowList[i]);
				GameObject effectObj = Main.monoTool.InstantiateObj(effectPrefab);
				effectObj.transform.parent = effectLayer.transform;
				effectObj.transform.localPosition = new Vector3(DEL_ROW_X, grid.transform.localPosition.y, 0f);
				effectObj.transform.localScale = Vector3.one;
				effectObj.layer = 9;
				EffectSelfDestory effectSelfDestory = effectObj.GetComponent<EffectSelfDestory>();
				if(effectSelfDestory != null)
				{
					effectSelfDestory.LifeTime = life_time;
				}
			}
		}
	}
	
	// 共同的消除特效生成 珠子
	public void DelGem(DefEffect.SkillBuffEffectData _effectData, string _effectName, List<float> _parList)
	{
		GameObject effectPrefab = Main.netResource.GetPrefab(_effectName);
		if(effectPrefab != null && effectLayer != null && _parList.Count >= 1)
		{
			float life_time = _parList[0];
			// One effect per listed gem. Its position comes from the grid cell at that col and
			// row, not from a gem object.
			for(int i = 0; i < _effectData.gemList.Count; i++)
			{
				PVEGridItem grid = Main.scene.fightPVE.grid.GetGrid(_effectData.gemList[i].col, _effectData.gemList[i].row);
				GameObject effectObj = Main.monoTool.InstantiateObj(effectPrefab);
				effectObj.transform.parent = effectLayer.transform;
				effectObj.transform.localPosition = new Vector3(grid.transform.localPosition.x, grid.transform.localPosition.y, 0f);
				effectObj.transform.localScale = Vector3.one;
				effectObj.layer = 9;
				EffectSelfDestory effectSelfDestory = effectObj.GetComponent<EffectSelfDestory>();
				if(effectSelfDestory != null)
				{
					effectSelfDestory.LifeTime = life_time;
				}
			}
		}
	}
	
	// 共同的替換特效生成
	public void ChangeGem(DefEffect.SkillBuffEffectData _effectData, string _effectName, List<float> _parList)
	{
		GameObject effectPrefab = Main.netResource.GetPrefab(_effectName);
		if(effectPrefab != null && effectLayer != null && _parList.Count >= 1)
		{
			float life_time = _parList[0];
			// Places effects exactly as DelGem does; the config decides which of the two names an
			// entry uses.
			for(int i = 0; i < _effectData.gemList.Count; i++)
			{
				PVEGridItem grid = Main.scene.fightPVE.grid.GetGrid(_effectData.gemList[i].col, _effectData.gemList[i].row);
				GameObject effectObj = Main.monoTool.InstantiateObj(effectPrefab);
				effectObj.transform.parent = effectLayer.transform;
				effectObj.transform.localPosition = new Vector3(grid.transform.localPosition.x, grid.transform.localPosition.y, 0f);
				effectObj.transform.localScale = Vector3.one;
				effectObj.layer = 9;
				EffectSelfDestory effectSelfDestory = effectObj.GetComponent<EffectSelfDestory>();
				if(effectSelfDestory != null)
				{
					effectSelfDestory.LifeTime = life_time;
				}
			}
		}
	}
	
	// 頭像特效生成
	public void MyIco(DefEffect.SkillBuffEffectData _effectData, string _effectName, List<float> _parList)
	{
		GameObject effectPrefab = Main.netResource.GetPrefab(_effectName);
		if(effectPrefab != null && effectLayer != null && _parList.Count >= 1)
		{
			float life_time = _parList[0];
			GameObject effectObj = Main.monoTool.InstantiateObj(effectPrefab);
			effectObj.transform.parent = effectLayer.transform;
			// The head icon's world position is converted through the UI camera and the main
			// camera into a point local to uiRoot. That point is then used as the local position
			// under the effect layer.
			effectObj.transform.localPosition = NGUIMath.WorldToLocalPoint(GetMyIcoPos(_effectData.player), 
				UICamera.mainCamera, 
				Camera.main, 
				Main.scene.fightPVE.res.uiRoot.transform);
			effectObj.transform.localScale = Vector3.one;
			effectObj.layer = 9;
			EffectSelfDestory effectSelfDestory = effectObj.GetComponent<EffectSelfDestory>();
			if(effectSelfDestory != null)
			{
				effectSelfDestory.LifeTime = life_time;
			}
		}
	}
	
	// 對方頭像特效生成
	public void EnemyIco(DefEffect.SkillBuffEffectData _effectData, string _effectName, List<float> _parList)
	{
		GameObject effectPrefab = Main.netResource.GetPrefab(_effectName);
		if(effectPrefab != null && effectLayer != null && _parList.Count >= 1)
		{
			float life_time = _parList[0];
			GameObject effectObj = Main.monoTool.InstantiateObj(effectPrefab);
			effectObj.transform.parent = effectLayer.transform;
			// Same conversion as MyIco, but starting from the opposing side's icon.
			effectObj.transform.localPosition = NGUIMath.WorldToLocalPoint(GetEnemyIcoPos(_effectData.player), 
				UICamera.mainCamera, 
				Camera.main, 
				Main.scene.fightPVE.res.uiRoot.transform);
			effectObj.transform.localScale = Vector3.one;
			effectObj.layer = 9;
			EffectSelfDestory effectSelfDestory = effectObj.GetComponent<EffectSelfDestory>();
			if(effectSelfDestory != null)
			{
				effectSelfDestory.LifeTime = life_time;
			}
		}
	}
	
	// 取得技能選中的珠子特效生成
	public void SelectGem(DefEffect.SkillBuffEffectData _effectData, string _effectName, List<float> _parList)
	{
		GameObject effectPrefab = Main.netResource.GetPrefab(_effectName);
		if(effectPrefab != null && effectLayer != null && _parList.Count >= 1)
		{
			float life_time = _parList[0];
			// The selected cell comes back as a Vector2 and is truncated to ints. A -1 on either
			// axis means no gem is selected, and nothing spawns.
			Vector2 selectGemPos = Main.scene.fightPVE.skill.GetSelectGemPos();
			int col = (int)selectGemPos.x;
			int row = (int)selectGemPos.y;
			if(col != -1 && row != -1)
			{
				PVEGridItem grid = Main.scene.fightPVE.grid.GetGrid(col, row);
				GameObject effectObj = Main.monoTool.InstantiateObj(effectPrefab);
				effectObj.transform.parent = effectLayer.transform;
				effectObj.transform.localPosition = new Vector3(grid.transform.localPosition.x, grid.transform.localPosition.y, 0f);
				effectObj.transform.localScale = Vector3.one;
				effectObj.layer = 9;
				EffectSelfDestory effectSelfDestory = effectObj.GetComponent<EffectSelfDestory>();
				if(effectSelfDestory != null)
				{
					effectSelfDestory.LifeTime = life_time;
				}
			}
		}
	}
	
	// 取得我方ICO位置
	private Vector3 GetMyIcoPos(DefEffect.TARGET _target)
	{
		// For a PLAYER target the own icon is the player's, and for an NPC target it is the NPC's.
		// Any other target gives the zero vector.
		if(_target == DefEffect.TARGET.PLAYER)
		{
			return Main.scene.fightPVE.res.head.playerIco.transform.position;
		}
		else if(_target == DefEffect.TARGET.NPC)
		{
			return Main.scene.fightPVE.res.head.npcIco.transform.position;
		}
		return new Vector3();
	}
	
	// 取得對方ICO位置
	private Vector3 GetEnemyIcoPos(DefEffect.TARGET _target)
	{
		// Mirror of GetMyIcoPos: each side maps to its opponent's icon.
		if(_target == DefEffect.TARGET.PLAYER)
		{
			return Main.scene.fightPVE.res.head.npcIco.transform.position;
		}
		else if(_target == DefEffect.TARGET.NPC)
		{
			return Main.scene.fightPVE.res.head.playerIco.transform.position;
		}
		return new Vector3();
	}
}
