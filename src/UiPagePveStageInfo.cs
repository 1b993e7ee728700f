/*
 * A detail panel for one battle. SetInfo fills in the name, story text and boss head image, the
 * reward taken from the battle's maxStarReward drop, and up to four skill and four equipment icons
 * from the boss's monster data. The icons are cloned from the ObjSkill and ObjEquip templates once
 * and reused, and each one pops in with a two-step scale tween. The start button goes through the
 * page's GetEnterStage, so it does nothing while entry is disabled there. The check box writes the
 * SHOW_STAGE_PANEL preference that UiPagePve reads to skip this panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UiPagePveStageInfo : BaseUiPanel
{
	public UITexture texIcon;

	public UILabel labName;

	public UISprite sprGold;

	public UILabel labMaxReward;

	public GameObject btnClose;

	public UILabel LabStageName;

	public UILabel stageDesc;

	public GameObject ObjSkill;

	public GameObject ObjEquip;

	public UISprite SprIsCheck;

	private List<IcoSkill> m_SkillList = new List<IcoSkill>();

	private List<IcoEquip> m_EquipList = new List<IcoEquip>();

	public override void ClickEvent(GameObject obj)
	{
		// Clicks made during multi-touch are ignored, and buttons are matched by GameObject name.
		if (Input.touchCount < 2)
		{
			Main.sound.PlayBtnAudio();
			switch (obj.name)
			{
			case "BtnClose":
				this.Close();
				break;
			case "BtnStart":
				TaskInfo.ClickInfoDelegate enterStage = Main.scene.ui.pagePve.GetEnterStage();
				if (enterStage != null)
				{
					enterStage();
				}
				break;
			case "BtnCheck":
				// Flips the check mark. Checked stores 0, which makes UiPagePve enter battles
				// directly; unchecked stores 1, which shows this panel again.
				bool activeInHierarchy = this.SprIsCheck.gameObject.activeInHierarchy;
				this.SprIsCheck.gameObject.SetActive(!activeInHierarchy);
				activeInHierarchy = !activeInHierarchy;
				if (activeInHierarchy)
				{
					PlayerPrefs.SetInt("SHOW_STAGE_PANEL", 0);
				}
				else
				{
					PlayerPrefs.SetInt("SHOW_STAGE_PANEL", 1);
				}
				break;
			}
		}
	}

	public void Close()
	{
		base.gameObject.SetActive(false);
	}

	private void OnEnable()
	{
		base.OnEnable();
		// Each time the panel is shown, the check mark is synced with the stored preference. A
		// missing key counts as 1, which leaves it unchecked.
		if (this.SprIsCheck != null)
		{
			int showStagePanel = PlayerPrefs.GetInt("SHOW_STAGE_PANEL", 1);
			this.SprIsCheck.gameObject.SetActive(showStagePanel == 0);
		}
	}

	private void _setMaxStarReward(int rewardId, int battleId)
	{
		DefBattleDrop.BattleDropData dropData = Main.config.battleDrop.GetDropData(rewardId);
		// Only the first drop detail is used, so the drop must have at least one.
		int dropItemId = dropData.dropDetailList[0].dropItemId;
		if (dropItemId == DataBag.GOLD_ID)
		{
			// For gold, the amount is shown and the name is cleared. Every other branch clears the
			// amount and shows a name instead.
			this.labMaxReward.text = dropData.dropDetailList[0].dropCount.ToString();
			this.labName.text = string.Empty;
			this.sprGold.spriteName = "jiesuanjingbi";
		}
		else
		{
			DefGoods.GoodsData goodsData = Main.config.goods.GetGoodsData(dropData.dropDetailList[0].dropItemId);
			this.labMaxReward.text = string.Empty;
			if (DataBag.KEYS_List_ID.Contains(dropItemId))
			{
				this.labName.text = string.Format("[f316b7]{0}[-]", SystemTools.GetStr(goodsData.name));
				this.sprGold.spriteName = "jiesuanyaoshi";
			}
			else
			{
				// The battle set as GetSkillBattleID always uses language entry 39055. Otherwise
				// the goods name is used when the goods ID is non-zero, and if not, the name from
				// GetEquipData.
				if (battleId == Main.config.global.GetSkillBattleID)
				{
					this.labName.text = Main.config.language.GetInfoByIndex(39055);
				}
				else if (goodsData.ID != 0)
				{
					this.labName.text = goodsData.name;
				}
				else
				{
					DefEquip.EquipData equipData = Main.config.equip.GetEquipData(dropItemId, 1);
					this.labName.text = equipData.name;
				}
				this.sprGold.spriteName = "jiesuanjineng";
			}
		}
		this.sprGold.MakePixelPerfect();
	}

	private void _initIcoList()
	{
		// Runs only while the skill list is empty, so the clones are made once and reused. Each
		// pass adds one skill and one equipment icon, which keeps both lists at four.
		if (this.m_SkillList.Count == 0)
		{
			for (int i = 0; i < 4; i++)
			{
				GameObject item = NGUITools.AddChild(this.ObjSkill.transform.parent.gameObject, this.ObjSkill);
				this.m_SkillList.Add(item.GetComponent<IcoSkill>());
				item.transform.localScale = Vector3.one * 0.9f;
				// x = -192 + 128 * i places the four icons at -192, -64, 64 and 192. The templates
				// themselves stay where they are.
				item.transform.localPosition = new Vector3(-192 + 128 * i, 0f, 0f);
				item = NGUITools.AddChild(this.ObjEquip.transform.parent.gameObject, this.ObjEquip);
				this.m_EquipList.Add(item.GetComponent<IcoEquip>());
				item.transform.localScale = Vector3.one * 0.9f;
				item.transform.localPosition = new Vector3(-192 + 128 * i, 0f, 0f);
			}
		}
	}

	public void SetInfo(int battleId)
	{
		this._initIcoList();
		DefChapter.BattleData battleData = Main.config.chapter.GetBattleData(battleId);
		this._setMaxStarReward(battleData.maxStarReward, battleId);
		this.LabStageName.text = battleData.name;
		this.stageDesc.text = string.Format("[b]{0}[-]", battleData.storyDes);
		DefMonster.MonsterData monsterData = Main.config.chapter.GetMonsterData(battleData.bossID);
		this.texIcon.mainTexture = Main.netResource.GetImageFromAB(monsterData.headRes);
		this.texIcon.MakePixelPerfect();
		for (int i = 0; i < this.m_SkillList.Count; i++)
		{
			// A slot shows only when the array reaches that index and the id there is above 0. Any
			// other slot is hidden, so icons left from an earlier battle do not stay on screen.
			if (monsterData.skillArray.Length > i)
			{
				if (monsterData.skillArray[i] > 0)
				{
					this._addItemTween(this.m_SkillList[i].gameObject);
					this.m_SkillList[i].gameObject.SetActive(true);
					this.m_SkillList[i].SetInfo(Main.config.skill.GetSkillDataById(monsterData.skillArray[i], 1));
					this.m_SkillList[i].clickFun = this._itemCellClick;
					Main.monoTool.AddBtnSound(this.m_SkillList[i].gameObject, "Sound/ButtonDown");
				}
				else
				{
					this.m_SkillList[i].gameObject.SetActive(false);
				}
			}
			else
			{
				this.m_SkillList[i].gameObject.SetActive(false);
			}
		}
		for (int j = 0; j < this.m_EquipList.Count; j++)
		{
			// A null equipment array is treated as empty, which hides all four slots.
			if (monsterData.equipArray != null && monsterData.equipArray.Length > j)
			{
				if (monsterData.equipArray[j] > 0)
				{
					this._addItemTween(this.m_EquipList[j].gameObject);
					this.m_EquipList[j].gameObject.SetActive(true);
					this.m_EquipList[j].SetInfo(Main.config.equip.GetEquipData(monsterData.equipArray[j], 1));
					this.m_EquipList[j].clickFun = this._itemCellClick;
					Main.monoTool.AddBtnSound(this.m_EquipList[j].gameObject, "Sound/ButtonDown");
				}
				else
				{
					this.m_EquipList[j].gameObject.SetActive(false);
				}
			}
			else
			{
				this.m_EquipList[j].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Both overloads open the info tip for the clicked icon's data. Skills pass false as the first
	/// flag and equipment passes true.
	/// </summary>
	private void _itemCellClick(IcoSkill icoSkill)
	{
		Main.sound.PlayBtnAudio();
		Main.scene.ui.SkillInfoTip.SetInfo(icoSkill.GetData(), false, false, false);
	}

	private void _itemCellClick(IcoEquip icoEquip)
	{
		Main.sound.PlayBtnAudio();
		Main.scene.ui.EquipInfoTip.SetInfo(icoEquip.GetData(), true, false, false);
	}

	private void _addItemTween(GameObject itemObj)
	{
		// Scales from 0.8 to 1.05 in 0.15 s, then _backToStart settles to 1 in 0.1 s. Any existing
		// TweenScale is removed first so repeated SetInfo calls do not stack tweens.
		itemObj.transform.localScale = Vector3.one * 0.8f;
		TweenScale tweenScale = itemObj.GetComponent<TweenScale>();
		if (tweenScale != null)
		{
			UnityEngine.Object.Destroy(tweenScale);
		}
		tweenScale = itemObj.AddComponent<TweenScale>();
		tweenScale.from = itemObj.transform.localScale;
		tweenScale.to = Vector3.one * 1.05f;
		tweenScale.duration = 0.15f;
		tweenScale.enabled = true;
		EventDelegate onFinished = new EventDelegate();
		onFinished.target = this;
		// Bound by name, so _backToStart must keep that name and its single GameObject parameter.
		onFinished.methodName = "_backToStart";
		onFinished.parameters[0] = new EventDelegate.Parameter(itemObj);
		tweenScale.SetOnFinished(onFinished);
	}

	private void _backToStart(GameObject itemObj)
	{
		TweenScale tweenScale = itemObj.GetComponent<TweenScale>();
		UnityEngine.Object.Destroy(tweenScale);
		tweenScale = itemObj.AddComponent<TweenScale>();
		// Starts from wherever the first tween ended, about 1.05.
		tweenScale.from = itemObj.transform.localScale;
		tweenScale.to = Vector3.one;
		tweenScale.duration = 0.1f;
		tweenScale.enabled = true;
	}
}
