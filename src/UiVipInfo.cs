/*
 * Drives the VIP panel. Each time it is enabled it reads the first type-3 charge entry, shows the
 * remaining VIP days and sets the buy and daily-gold buttons. On start it adds one row per VIP
 * item. Clicks are routed by object name. Buy requests an order from the charge server and passes
 * the returned order id to the SDK charge call. Get claims the daily gold and refreshes the UI.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

public class UiVipInfo : BaseUiPanel
{
	public int chargeItemId;
	public string pay_id;
	public UISprite sprBuyFont;
	public UISprite sprBuyBg;
	public UILabel labRemainTime;
	public UILabel labMoney;
	public GameObject objItem;
	public UISprite SprVipGetGold;
	public UISprite SprVipGetFlag;

	void OnEnable() 
	{
		base.OnEnable();
		_setInfo();
		_setBtnPvpGetGold();
	}
	
	void Start()
	{
		base.Start();
		_addItem();
	}
	
	private void _addItem()
	{
		GameObject item;
		var vipItems = Main.config.shop.GetVipItemList();
		// Each copy goes under objItem's parent, so objItem stays the template. Rows step 45 units
		// down: i=0 sits at y=120, i=1 at 75 and i=2 at 30.
		for ( int i=0;i<vipItems.Count;i++)
		{
			item = NGUITools.AddChild( objItem.transform.parent.gameObject, objItem );
			item.GetComponent<UiVipItem>().SetInfo( vipItems[i] );
			item.transform.localPosition = new Vector3( 0, -45 * i + 120, 0 );
			item.SetActive(true);
		}
	}
	
	public override void ClickEvent( GameObject obj )
	{
		// Clicks made with two or more fingers down are ignored.
		if ( Input.touchCount >= 2 )
			return;
		
		Main.sound.PlayBtnAudio();

		if ( obj.name == "BtnClose" )
		{
			gameObject.SetActive(false);
		}
		else if (obj.name == "BtnBuy")
		{
			Main.monoTool.ShowAlertWait();
			StartCoroutine(getChargeOrder());
		}
		else if (obj.name == "BtnGet")
		{
			// Setting the local flag right away lets _setBtnPvpGetGold disable the button without
			// waiting for the server. The gold shown is the first number parsed from language
			// entry 39095.
			Main.cmd.character.VipGold(1);
			Main.data.character.isGetDailyBonus = true;
			_setBtnPvpGetGold();
			Main.scene.ui.topBar.SetVipInfo();
			int getCount = SystemTools.GetNumList(Main.config.language.GetInfoByIndex(39095))[0];
			Main.scene.ui.GetItem.SetInfo(DataBag.GOLD_ID,getCount);
		}
	}
	
	IEnumerator getChargeOrder()
	{
		string postStr = "account_id=" + Main.data.account.accountID + "&buy_id=" + chargeItemId + "&sp=" + "com.online.tdsg.ad1";
		var web = new WWW(DefLogin.CHARGESERVER + "/createorder.php?" + postStr);
		yield return web;
		Debug.Log(web.url);
		yield return web;
		// On success the wait alert is left up for sdkCharge. Only the failure branch removes it
		// here.
		if (web.isDone&&string.IsNullOrEmpty(web.error) && !string.IsNullOrEmpty(web.text))
		{
			JSONObject json = JSONObject.Parse(web.text);
			Main.monoTool.sdkCharge(json["server_order_id"].Str,pay_id);
		}
		else
		{
			Main.monoTool.DestoryAlertWait();
			Main.tips.AlertTip(ChineseConfig.Tips[(int)MonoTool.languageType][0]);
		}
	}

	private void _setBtnPvpGetGold()
	{
		// Claiming is possible only while the bonus is untaken and vipReamainday is positive.
		if(!Main.data.character.isGetDailyBonus && Main.data.character.vipReamainday > 0)
		{
			(SprVipGetGold.GetComponent<BoxCollider>()).enabled = true;
			SprVipGetGold.spriteName = "xiaobut";
			SprVipGetFlag.gameObject.SetActive(true);
		}
		else
		{
			(SprVipGetGold.GetComponent<BoxCollider>()).enabled = false;
			SprVipGetGold.spriteName = "xiaobuthui";
			SprVipGetFlag.gameObject.SetActive(false);
		}
	}

	private void _setBtnBuy( DataCharacter character)
	{
		// vipReamainday is converted from seconds to days. Buying stays enabled only while that
		// count is at most keepdays. Within that range, no remaining time shows the purchase label
		// and overwrites the remaining-time text; otherwise the renewal label shows.
		if (SystemTools.GetDayCountBySecond(character.vipReamainday) <= character.keepdays)
		{
			if(character.vipReamainday <= 0)
			{
				sprBuyFont.spriteName = "goumai";
				string noChargeTime = Main.config.language.GetInfoByIndex(30117);
				labRemainTime.text = string.Format("[b]{0}[-]",noChargeTime);
			}
			else
			{
				sprBuyFont.spriteName = "xufei";
			}
			sprBuyBg.spriteName = "dabut";
			(sprBuyBg.GetComponent<BoxCollider>()).enabled = true;
		}
		else
		{
			sprBuyBg.spriteName = "dabuthui";
			(sprBuyBg.GetComponent<BoxCollider>()).enabled = false;
			sprBuyFont.spriteName = "goumai";
		}
	}

	private void _setInfo()
	{
		var character = Main.data.character;
		var curShopChargeData =Main.config.shop.GetChargeDataByType(3);
		// Only the first type-3 entry is used, so an empty list throws here.
		chargeItemId = curShopChargeData[0].chargeId;
		pay_id = curShopChargeData[0].payId;

		string dayTips = Main.config.language.GetInfoByIndex(30116);
		labRemainTime.text = string.Format("[b]{0}{1}[-]",SystemTools.GetDayCountBySecond(character.vipReamainday),dayTips);
		_setBtnBuy(character);

		// The price shows only if the price dictionary exists and has this pay_id; otherwise the
		// label is blanked.
		if(Main.monoTool.shopItemPriceDic != null && Main.monoTool.shopItemPriceDic.ContainsKey(pay_id))
		{
			labMoney.text = Main.monoTool.shopItemPriceDic[pay_id];
		}
		else
		{
			labMoney.text = string.Empty;
		}
	}
}
