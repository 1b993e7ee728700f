/*
 * A scrolling list of stages that opens scrolled to a given battle. The first call builds one item
 * for each configured battle whose type is at most 1, using the itemStage template as the first
 * item and cloning it for the rest. Later calls only refresh the stars and scroll again. Picking a
 * stage goes through SetBattleId, which updates the page and closes the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UiPagePveStageList : MonoBehaviour
{
	public GameObject ObjBgCollider;

	public UiPagePve uiPagePve;

	public GameObject btnClose;

	public Transform itemParent;

	public UiStageItem itemStage;

	private int itemLength;

	private void OnEnable()
	{
		// Keeps the background collider active for 0.3 s after each opening, then turns it off.
		this.ObjBgCollider.SetActive(true);
		base.Invoke("_enableBgCollider", 0.3f);
	}

	private void _enableBgCollider()
	{
		this.ObjBgCollider.SetActive(false);
	}

	private void Start()
	{
		UIEventListener.Get(this.btnClose).onClick = this._close;
		Main.monoTool.AddBtnSound(this.btnClose, "Sound/ButtonDown");
	}

	private void _close(GameObject go)
	{
		// Disabling the SpringPanel stops any scroll still running before the list hides.
		this.itemParent.GetComponent<SpringPanel>().enabled = false;
		Main.sound.PlayBtnAudio();
		Main.scene.ui.topBar.SetStarInfo(true);
		base.gameObject.SetActive(false);
	}

	public void InstanceStageListInfo(int battleId)
	{
		// A non-zero itemLength means the items exist. Child index i must still follow build order
		// for the scroll target to match.
		if (this.itemLength != 0)
		{
			for (int i = 0; i < this.itemLength; i++)
			{
				UiStageItem stageItem = this.itemParent.GetChild(i).GetComponent<UiStageItem>();
				stageItem.SetStarInfo();
				if (stageItem.battleInfo.ID == battleId)
				{
					SpringPanel springPanel = this.itemParent.gameObject.GetComponent<SpringPanel>();
					if (springPanel == null)
					{
						springPanel = this.itemParent.gameObject.AddComponent<SpringPanel>();
					}
					// The last item scrolls 264 less than the others. With 5 items, the last one
					// (i = 4) targets 760 * 4 - 264 = 2776.
					if (i != this.itemLength - 1)
					{
						springPanel.target = new Vector3(0f, 760 * i, 0f);
					}
					else
					{
						springPanel.target = new Vector3(0f, 760 * i - 264, 0f);
					}
					springPanel.enabled = true;
				}
			}
		}
		else
		{
			List<DefChapter.BattleData> battleDataList = Main.config.chapter.GetBattleDataList();
			// Walks backwards so that RemoveAt does not shift entries the loop has not checked
			// yet.
			for (int j = battleDataList.Count - 1; j >= 0; j--)
			{
				if (battleDataList[j].type > 1)
				{
					battleDataList.RemoveAt(j);
				}
			}
			this.itemLength = battleDataList.Count;
			for (int k = 0; k < this.itemLength; k++)
			{
				if (k == 0)
				{
					this.itemStage.SetInfo(battleDataList[0], this);
				}
				else
				{
					GameObject item = UnityEngine.Object.Instantiate<GameObject>(this.itemStage.gameObject);
					item.transform.parent = this.itemParent;
					item.GetComponent<UiStageItem>().SetInfo(battleDataList[k], this);
					item.transform.localScale = Vector3.one;
					// Item k sits at y = -760k + 100 and its scroll target is 760k, so k = 2 gives
					// -1420 and a target of 1520.
					item.transform.localPosition = new Vector3(0f, -760 * k + 100, 0f);
				}
				if (battleDataList[k].ID == battleId)
				{
					SpringPanel springPanel = this.itemParent.gameObject.GetComponent<SpringPanel>();
					if (springPanel == null)
					{
						springPanel = this.itemParent.gameObject.AddComponent<SpringPanel>();
					}
					springPanel.target = new Vector3(0f, 760 * k, 0f);
					springPanel.enabled = true;
				}
			}
		}
		base.gameObject.SetActive(true);
	}

	public void SetBattleId(int battleId)
	{
		this.uiPagePve.SetCurrentStageID(battleId);
		this._close(null);
	}
}
