/*
 * Runs the PVE stage page. It shows the current stage's name, icon, stand image and stand effect,
 * opens the detail panel or the stage list for that stage, and starts a battle once the
 * confirmation, skill-carry and power checks pass. Start reads the current stage from chapter
 * data; when isFromPve is set and stars were earned, it shows the previous stage and a star-fly
 * animation, and the last star's arrival switches the page to the current stage. The task tip
 * walks a task index kept in PlayerPrefs, moving past each entry whose trigger is already met.
 * While an entry is under way the btn_pve click handler is removed, and it is put back on each
 * path that stops short of sending the battle command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UiPagePve : UiPageBase
{
	public TaskInfo taskInfo;

	public GameObject objStageInfo;

	public UILabel labStageInfo;

	public GameObject objBG;

	public GameObject objFlyTo;

	public GameObject objStar;

	public UIEventListener[] clickListeners;

	public UILabel labStageName;

	public UiPowerHandler powerHandler;

	public GameObject btnPve;

	public GameObject btnShowStage;

	public UITexture Stand;

	public UiPagePveStageList StageList;

	public int battleId;

	public GameObject StageEffect;

	public GameObject StageImgEffect;

	public GameObject StageTitleEffect;

	public UITexture StageImgEffectTexture;

	/// <summary>
	/// Effect instance placed over the stand image. _setStandEffect destroys the previous instance
	/// before it creates the next one.
	/// </summary>
	private GameObject objStandEffect;

	private UiPagePveStageInfo stageInfo;

	private UiPagePveStageInfo stageInfoUi;

	/// <summary>
	/// Start positions of the flying stars, indexed by star number in _starFly, so the star count
	/// must not exceed three.
	/// </summary>
	private Vector3[] starPos = new Vector3[]
	{
		new Vector3(-60f, -210f, 0f),
		new Vector3(0f, -190f, 0f),
		new Vector3(60f, -210f, 0f)
	};

	/// <summary>
	/// On first read, instantiates the "StageInfo" prefab under the UI root and caches its
	/// component. Setting null destroys the cached panel's GameObject, so the next read builds a
	/// new one.
	/// </summary>
	public UiPagePveStageInfo StageInfo
	{
		get
		{
			if (this.stageInfo == null)
			{
				GameObject original = Main.netResource.GetPrefab("StageInfo");
				original = NGUITools.AddChild(Main.scene.ui.uiRoot.gameObject, original);
				this.stageInfo = original.GetComponent<UiPagePveStageInfo>();
			}
			return this.stageInfo;
		}
		set
		{
			if (value == null)
			{
				NGUITools.Destroy(this.stageInfo.gameObject);
			}
			this.stageInfo = value;
		}
	}

	/// <summary>
	/// Same lazy create-and-cache pattern as StageInfo, using the "StageInfoUI" prefab and its own
	/// cache field.
	/// </summary>
	public UiPagePveStageInfo StageInfoUi
	{
		get
		{
			if (this.stageInfoUi == null)
			{
				GameObject original = Main.netResource.GetPrefab("StageInfoUI");
				original = NGUITools.AddChild(Main.scene.ui.uiRoot.gameObject, original);
				this.stageInfoUi = original.GetComponent<UiPagePveStageInfo>();
			}
			return this.stageInfoUi;
		}
		set
		{
			if (value == null)
			{
				NGUITools.Destroy(this.stageInfoUi.gameObject);
			}
			this.stageInfoUi = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		// Every listener in clickListeners gets the button sound and _objClick, which dispatches
		// by object name.
		base.Start();
		int i = 0;
		int count = this.clickListeners.Length;
		while (i < count)
		{
			Main.monoTool.AddBtnSound(this.clickListeners[i].gameObject, "Sound/ButtonDown");
			this.clickListeners[i].onClick = this._objClick;
			i++;
		}
		DataChapter chapter = Main.data.chapter;
		this.battleId = chapter.GetcurrentStageId();
		// Sends a power request for the current character ID.
		Main.cmd.character.PlayerPower(Main.data.character.ID);
		if (chapter.isFromPve)
		{
			// With stars earned, the page first shows the battle named by battleData.pre.
			// _moveFinished switches to the current stage and clears isFromPve when the last star
			// arrives.
			if (chapter.GetLastStageStarCount() > 0)
			{
				DefChapter.BattleData battleData = Main.config.chapter.GetBattleData(this.battleId);
				this._setStageBaseInfo(battleData.pre);
			}
			else
			{
				// With no stars there is nothing to animate, so the page refreshes at once and
				// clears the flag here.
				this._setStageInfo(true);
				Main.data.chapter.isFromPve = false;
			}
			// GetInt returns 0 both for a stored 0 and for a missing key, so either case starts
			// the stars here. Otherwise they start only through WaitTimeStartFly.
			if (PlayerPrefs.GetInt("PVE_GET_GOLD_COUNT") == 0)
			{
				this._startFly();
			}
		}
		else
		{
			this._setStageInfo(false);
		}
		// btnShowStage gets its handler 0.2 seconds after Start, through Invoke, rather than
		// immediately.
		base.Invoke("BindBtnClick", 0.2f);
	}

	public void BindBtnClick()
	{
		UIEventListener.Get(this.btnShowStage).onClick = this._objClick;
	}

	public void WaitTimeStartFly()
	{
		base.Invoke("_startFly", 0.2f);
	}

	private void _startFly()
	{
		base.StartCoroutine(this._starFly(Main.data.chapter.GetLastStageStarCount()));
	}

	private void _objClick(GameObject obj)
	{
		// Clicks made while two or more touches are down are ignored. Buttons are matched by
		// GameObject name, so renaming one in the scene cuts it off from its action.
		if (Input.touchCount < 2)
		{
			Main.sound.PlayBtnAudio();
			switch (obj.name)
			{
			case "btn_pve":
				this._enterPve();
				break;
			case "btnShowStage":
				this._showStage();
				break;
			case "btnDesc":
				this.ShowDesc();
				break;
			}
		}
	}

	public override void Run(float _time)
	{
		base.Run(_time);
	}

	public void ChangeStageAnimationStart()
	{
		// Fades the stage button to 0.02 alpha and the name label to 0 over 0.4 s. The Invoke
		// delay matches that 0.4 s, so the refresh happens once both fades have finished.
		TweenAlpha.Begin(this.btnShowStage, 0.4f, 0.02f);
		TweenAlpha.Begin(this.labStageName.gameObject, 0.4f, 0f);
		base.Invoke("ChangeStageAnimationEnd", 0.4f);
	}

	public void ChangeStageAnimationEnd()
	{
		// Rebuilds the page for battleId, fades the name back in over 0.2 s and hides the
		// transition effect.
		this._setStageInfo(true);
		TweenAlpha.Begin(this.labStageName.gameObject, 0.2f, 1f);
		this.StageEffect.SetActive(false);
	}

	/// <summary>
	/// Called from the stage list when a stage is picked. It refreshes the whole page and rechecks
	/// the task tip.
	/// </summary>
	public void SetCurrentStageID(int _ID)
	{
		this.battleId = _ID;
		this._setStageInfo(true);
	}

	private void _setStageInfo(string stageInfo)
	{
		// A null or empty text hides the extra-info box instead of showing an empty one.
		if (string.IsNullOrEmpty(stageInfo))
		{
			this.objStageInfo.SetActive(false);
		}
		else
		{
			this.labStageInfo.text = stageInfo;
			this.objStageInfo.SetActive(true);
		}
	}

	/// <summary>
	/// Used after the star fly. The effect texture and its position come from GetBattlePreData,
	/// while _setStageBaseInfo loads battleId's own icon onto the button. The page then crossfades,
	/// and ChangeStageAnimationEnd redraws for battleId 0.4 s later.
	/// </summary>
	private void _setCurrentStageInfo()
	{
		ConfigChapter chapter = Main.config.chapter;
		DefChapter.BattleData battlePreData = chapter.GetBattlePreData(this.battleId);
		this._setStageBaseInfo(this.battleId);
		this.StageImgEffectTexture.mainTexture = Main.netResource.GetImageFromAB(battlePreData.iconID);
		this.StageImgEffectTexture.MakePixelPerfect();
		// iconID must contain '_'. The second part is the NpcPosDic key, so "x_y_z" looks up "y".
		string[] iconParts = battlePreData.iconID.Split('_');
		this.StageImgEffectTexture.transform.localPosition = Main.monoTool.NpcPosDic[iconParts[1]];
		this.StageEffect.SetActive(true);
		this.ChangeStageAnimationStart();
		// This addInfo, from the battle returned by GetBattlePreData, replaces the one
		// _setStageBaseInfo just set.
		this._setStageInfo(battlePreData.addInfo);
	}

	public void WaitTimeShowTaskTip()
	{
		// Cancelling first means several calls within 0.5 s run ShowTaskTipInfo only once.
		base.CancelInvoke("ShowTaskTipInfo");
		base.Invoke("ShowTaskTipInfo", 0.5f);
	}

	public void ShowTaskTipInfo()
	{
		// Nothing happens until the battle set as showTaskWithBattleId is finished. After that the
		// tip shows only on the first unpassed stage, or when GetNotPassStageId returns 0; on any
		// other stage its parent is hidden.
		if (Main.data.chapter.GetBattleData(Main.config.global.showTaskWithBattleId).isFinish)
		{
			int notPassStageId = Main.data.chapter.GetNotPassStageId();
			if (this.battleId == notPassStageId || notPassStageId == 0)
			{
				this._showTaskInfo();
			}
			else
			{
				this.HideTaskTipInfo(true);
			}
		}
	}

	/// <summary>
	/// hideParent hides the tip's parent instead of the tip itself. In both cases the scale tween
	/// is reset, so the next showing plays from its start.
	/// </summary>
	public void HideTaskTipInfo(bool hideParent)
	{
		if (hideParent)
		{
			this.taskInfo.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			this.taskInfo.gameObject.SetActive(false);
		}
		this.taskInfo.GetComponent<TweenScale>().ResetToBeginning();
	}

	/// <summary>
	/// Full refresh for battleId. The task tip runs first when requested, and the button starts
	/// nearly transparent, at 0.02 alpha, behind the effect image.
	/// </summary>
	private void _setStageInfo(bool isShowTask = true)
	{
		if (isShowTask)
		{
			this.ShowTaskTipInfo();
		}
		ConfigChapter chapter = Main.config.chapter;
		DefChapter.BattleData battleData = chapter.GetBattleData(this.battleId);
		this._setStageBaseInfo(this.battleId);
		this.StageImgEffectTexture.mainTexture = Main.netResource.GetImageFromAB(battleData.iconID);
		this.StageImgEffectTexture.MakePixelPerfect();
		string[] iconParts = battleData.iconID.Split('_');
		this.StageImgEffectTexture.transform.localPosition = Main.monoTool.NpcPosDic[iconParts[1]];
		this.btnShowStage.GetComponent<UITexture>().alpha = 0.02f;
		this._setStageInfo(battleData.addInfo);
		this.labStageName.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		this.labStageName.gameObject.GetComponent<TweenScale>().PlayForward();
		// Turning these effects off and then on again restarts whatever they run when enabled, on
		// every refresh.
		this.StageImgEffect.SetActive(false);
		this.StageImgEffect.SetActive(true);
		this.StageTitleEffect.SetActive(false);
		this.StageTitleEffect.SetActive(true);
	}

	private void _setStageBaseInfo(int battleId)
	{
		ConfigChapter chapter = Main.config.chapter;
		DefChapter.BattleData battleData = chapter.GetBattleData(battleId);
		int battleIndex = chapter.GetBattleIndex(battleId);
		// The label shows the battle's index, a dot, then its name: index 3 with name "Forest"
		// gives "3.Forest".
		this.labStageName.text = string.Format("{0}.{1}", battleIndex, battleData.name);
		UITexture stageTexture = this.btnShowStage.GetComponent<UITexture>();
		stageTexture.mainTexture = Main.netResource.GetImageFromAB(battleData.iconID);
		stageTexture.MakePixelPerfect();
		this.Stand.mainTexture = Main.netResource.GetImageFromAB(battleData.standRes);
		// standRes names both the stand texture and the effect prefab, "effect_" + standRes.
		this._setStandEffect(battleData.standRes);
		string[] iconParts = battleData.iconID.Split('_');
		this.btnShowStage.transform.localPosition = Main.monoTool.NpcPosDic[iconParts[1]];
		this._setStageInfo(battleData.addInfo);
	}

	private void _setStandEffect(string effectName)
	{
		if (this.objStandEffect != null)
		{
			NGUITools.Destroy(this.objStandEffect);
		}
		GameObject prefab = Main.netResource.GetPrefab("effect_" + effectName);
		// When no such prefab exists, no effect is shown for this stand.
		if (prefab != null)
		{
			this.objStandEffect = NGUITools.AddChild(base.gameObject, prefab);
			// The effect sits 25 units above the page origin.
			this.objStandEffect.transform.localPosition = new Vector3(0f, 25f, 0f);
			this.objStandEffect.SetActive(true);
		}
	}

	public TaskInfo.ClickInfoDelegate GetEnterStage()
	{
		// Returns EnterStage only while btn_pve has a click handler. This lets the detail panel's
		// start button honour the disabled state set by SetEnterStage(false).
		if (UIEventListener.Get(this.btnPve).onClick != null)
		{
			return this.EnterStage;
		}
		return null;
	}

	private void _enterPve()
	{
		// Battles listed in noTipsLevel always skip the detail panel.
		if (Main.config.global.noTipsLevel.Contains(this.battleId))
		{
			this.EnterStage();
			return;
		}
		// A missing key counts as 1, which shows the panel. The detail panel's check box stores 0,
		// and then the battle is entered directly.
		int showStagePanel = PlayerPrefs.GetInt("SHOW_STAGE_PANEL", 1);
		if (showStagePanel == 0)
		{
			this.EnterStage();
		}
		else
		{
			this.ShowDesc();
		}
	}

	public void EnterStage()
	{
		// Advances the guide, then removes the button handler so repeated taps cannot start a
		// second entry.
		Main.guide.Next("btn_pve", true);
		this.SetEnterStage(false);
		UiSkillCarryTip skillCarryTip = Main.scene.ui.SkillCarryTip;
		if (skillCarryTip.IsShowTip() && Main.data.chapter.IsSkillCarryUnlock(this.battleId))
		{
			// The skill-carry tip takes over instead of the battle, and the button is re-enabled
			// so the player can try again afterwards.
			skillCarryTip.EnableByPve();
			this.SetEnterStage(true);
		}
		else
		{
			this.EnterPveStage();
		}
	}

	public void EnterPveStage()
	{
		// With zero power the purchase dialog opens and the button comes back. Otherwise the
		// battle command is sent and the button stays disabled.
		if (this.powerHandler.CurPowerCount == 0)
		{
			this.powerHandler.EnterPveBuyPower();
			this.SetEnterStage(true);
		}
		else
		{
			Main.cmd.chapter.PlayerBattle(this.battleId);
		}
	}

	public void SetEnterStage(bool isEnable)
	{
		if (isEnable)
		{
			UIEventListener.Get(this.btnPve).onClick = this._objClick;
		}
		else
		{
			UIEventListener.Get(this.btnPve).onClick = null;
		}
	}

	private void _showStage()
	{
		// Hides the top bar's star display, which the stage list's close handler restores.
		Main.scene.ui.topBar.SetBeatStarEnable(false);
		this.StageList.InstanceStageListInfo(this.battleId);
	}

	public void ShowDesc()
	{
		this.StageInfo.gameObject.SetActive(true);
		this.StageInfo.SetInfo(this.battleId);
	}

	public void SetPower()
	{
		DataCharacter character = Main.data.character;
		long powerRemainTime = character.power.remainTime;
		this.powerHandler.InitPowerItemSpr(character.power.total, character.power.power);
		this.powerHandler.SetPower(powerRemainTime);
	}

	private IEnumerator _starFly(int starCount)
	{
		// The background shows only when at least one star will fly, and _moveFinished hides it
		// when the first star arrives.
		if (starCount > 0)
		{
			this.objBG.SetActive(true);
		}
		int i = 0;
		while (i < starCount)
		{
			GameObject obj = NGUITools.AddChild(base.gameObject, this.objStar);
			obj.transform.localPosition = this.starPos[i];
			// Converts the fly-to target's world position into the new star's local space, so the
			// move runs in local coordinates.
			Vector3 to = NGUIMath.WorldToLocalPoint(this.objFlyTo.transform.position, UICamera.mainCamera, UICamera.mainCamera, obj.transform);
			EffectFly effectFly = obj.AddComponent<EffectFly>();
			obj.SetActive(true);
			// NGUI binds this delegate by method name, so _moveFinished must stay public and keep
			// its two parameters.
			EventDelegate ev = new EventDelegate(this, "_moveFinished");
			ev.parameters[0] = new EventDelegate.Parameter(obj);
			ev.parameters[1] = new EventDelegate.Parameter(i == starCount - 1);
			// Each star appears, waits 0.3 s and then moves. With 2 stars the first leaves at 0.3
			// s and the second, flagged last, at 0.6 s.
			yield return new WaitForSeconds(0.3f);
			effectFly.MoveStart(obj.transform.localPosition, to, 0.3f, ev, true);
			i++;
		}
		// The count is cleared once the last star has started moving, not when it arrives, so the
		// animation is not replayed.
		Main.data.chapter.SetLastStageStarCount(0);
		yield break;
	}

	/// <summary>
	/// Every arriving star is destroyed. Only the last one unlocks PVP, when this battle's pre
	/// entry matches the unlock id, restores the top bar stars, switches to the current stage and
	/// clears isFromPve.
	/// </summary>
	public void _moveFinished(GameObject obj, bool isLast)
	{
		if (this.objBG.activeInHierarchy)
		{
			this.objBG.SetActive(false);
		}
		if (isLast)
		{
			if (Main.config.chapter.GetBattlePreData(this.battleId).ID == Main.config.global.unLockPvpInfo.unLockId)
			{
				Main.scene.ui.pagePvp.UnlockPvp();
			}
			Main.scene.ui.topBar.SetStarInfo(false);
			this._setCurrentStageInfo();
			Main.data.chapter.isFromPve = false;
		}
		NGUITools.Destroy(obj);
	}

	private void _showTaskInfo()
	{
		TaskInfo.ClickInfoDelegate onClickCall = null;
		// A missing key counts as 0, so the first lookup is entry 1. A TaskId of 0 means no entry
		// was found, and nothing is shown.
		int taskId = PlayerPrefs.GetInt("TASK_ID", 0);
		ConfigTask task = Main.config.task;
		DefTaskGuid.TaskGuid taskGuidById = task.GetTaskGuidById(taskId + 1);
		if (taskGuidById.TaskId != 0)
		{
			if (taskGuidById.TriType == 1)
			{
				// Trigger types: 1 means battle TriCondition is finished, 2 means the total stars
				// reach TriCondition, 3 means pvpPoint reaches TriCondition. A met trigger moves
				// on to the next entry, recursively.
				if (Main.data.chapter.GetBattleData(taskGuidById.TriCondition).isFinish)
				{
					this._showNexTaskInfo(taskGuidById.TaskId);
					return;
				}
			}
			else if (taskGuidById.TriType == 2)
			{
				int battleStarCount = Main.data.chapter.GetBattleStarCount();
				if (battleStarCount >= taskGuidById.TriCondition)
				{
					this._showNexTaskInfo(taskGuidById.TaskId);
					return;
				}
			}
			else if (taskGuidById.TriType == 3 && Main.data.character.pvpPoint >= taskGuidById.TriCondition)
			{
				this._showNexTaskInfo(taskGuidById.TaskId);
				return;
			}
			if (taskGuidById.ConditionId == 1)
			{
				onClickCall = this._enterPve;
			}
			else if (taskGuidById.ConditionId == 2)
			{
				onClickCall = Main.scene.ui.pagePvp.GetEnterPvp();
			}
			// Storing TaskId - 1 makes the next call look up TaskId again and recheck it. A met
			// entry instead stores TaskId, so the next lookup is TaskId + 1.
			PlayerPrefs.SetInt("TASK_ID", taskGuidById.TaskId - 1);
			this.taskInfo.SetBaseInfo(taskGuidById, onClickCall);
		}
	}

	private void _showNexTaskInfo(int curTaskId)
	{
		PlayerPrefs.SetInt("TASK_ID", curTaskId);
		this._showTaskInfo();
	}
}
