/*
 * Shows power as current/total with a per-second countdown to the next regeneration, and runs the
 * gold purchase dialog. SetPower starts a single Invoke chain. Each tick takes a second off the
 * remaining time and, at zero, adds one power and requests fresh power data unless power is full.
 */
using UnityEngine;

public class UiPowerHandler : MonoBehaviour
{
	public GameObject btnBuyPower;

	private long powerRemainTime;

	public UILabel labRemainTime;

	public UILabel LabPowerInfo;

	public UISprite sprPower;

	private int curPowerCount;

	private int totalPowerCount;

	public int CurPowerCount
	{
		get
		{
			return this.curPowerCount;
		}
		set
		{
			// The label uses totalPowerCount, so the total must be set before this setter runs, as
			// InitPowerItemSpr does.
			this.LabPowerInfo.text = string.Format("[b]{0}/{1}[-]", value, this.totalPowerCount);
			this.curPowerCount = value;
		}
	}

	private void Start()
	{
		UIEventListener.Get(this.btnBuyPower).onClick = this.BuyPower;
		Main.monoTool.AddBtnSound(this.btnBuyPower, "Sound/ButtonDown");
	}

	public void BuyPower(GameObject obj)
	{
		Main.sound.PlayBtnAudio();
		this.EnterPveBuyPower();
	}

	public void EnterPveBuyPower()
	{
		string info = Main.config.chineseWords.GetInfoByIndex(1).info;
		info = string.Format("[b]{0}[-]", info);
		Main.tips.ShowGoldDialog(info, Main.config.global.powerGold, this._confirmBuyPower);
	}

	private void _confirmBuyPower(GameObject obj)
	{
		if (obj.name == "btnConfirm")
		{
			// A shortfall opens the charge page with the missing amount: with powerGold 50 and 30
			// gold in the bag, it asks for 20.
			int lackGold = Main.config.global.powerGold - Main.data.bag.GetGoldCount();
			if (lackGold > 0)
			{
				GameObject dialog = obj.transform.parent.parent.gameObject;
				Main.scene.ui.GoCharge.ShowGoCharge(dialog.GetComponent<UIPanel>(), UiGoLocation.GoType.MONEY, lackGold);
			}
			else
			{
				Main.cmd.character.BuyPower();
			}
		}
		// The dialog is the clicked button's grandparent. It is destroyed after any button click,
		// confirmed or not.
		NGUITools.Destroy(obj.transform.parent.parent.gameObject);
	}

	public void InitPowerItemSpr(short totalPower, short powerCount)
	{
		this.totalPowerCount = totalPower;
		this.CurPowerCount = powerCount;
		// The buy button shows only at zero power.
		if (powerCount == 0)
		{
			this.btnBuyPower.SetActive(true);
		}
		else
		{
			this.btnBuyPower.SetActive(false);
		}
	}

	public void SetPower(long powerRemainTime)
	{
		DataCharacter character = Main.data.character;
		this.powerRemainTime = powerRemainTime;
		// Cancelling first keeps two countdown chains from ever running together.
		if (base.IsInvoking("_remainTimeCountDown"))
		{
			base.CancelInvoke("_remainTimeCountDown");
		}
		// Zero remaining time clears the label and starts no countdown.
		if (powerRemainTime != 0L)
		{
			this.labRemainTime.text = string.Format("[b]{0}[-]", SystemTools.FormatTime((short)powerRemainTime));
			base.Invoke("_remainTimeCountDown", 1f);
		}
		else
		{
			this.labRemainTime.text = string.Empty;
		}
		this.InitPowerItemSpr(character.power.total, character.power.power);
	}

	private void _remainTimeCountDown()
	{
		this.powerRemainTime -= 1L;
		if (this.powerRemainTime <= 0L)
		{
			this.CurPowerCount++;
			// Reaching the total ends the chain and clears the label. Below the total, the next
			// tick is scheduled and new power data is requested.
			if (this.curPowerCount != this.totalPowerCount)
			{
				base.Invoke("_remainTimeCountDown", 1f);
				Main.cmd.character.PlayerPower(Main.data.character.ID);
			}
			else
			{
				this.labRemainTime.text = string.Empty;
			}
		}
		else
		{
			this.labRemainTime.text = SystemTools.FormatTime((short)this.powerRemainTime);
			base.Invoke("_remainTimeCountDown", 1f);
		}
	}
}
