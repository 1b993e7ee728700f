/*
 * Drives the settings page. It has music and sound toggles, an activation code dialog behind a
 * mask, a switch between simplified and traditional Chinese, and account binding. The binding is
 * WeChat for simplified Chinese and Facebook for traditional. Start draws the toggles from the
 * current sound state, shows the one binding row for the current language, and shows the notice
 * marker when a stored notice count exists. Every button routes through ClickEvent by GameObject
 * name. BindSuccess and BindWeChat let outside code update the binding labels after an SDK result.
 */
using UnityEngine;


public class UiSetting : BaseUiPanel
{
    public UISprite SprShareFlag;
	public GameObject ObjShowNotice;
	public UILabel labFacebookManage;
	public UILabel labWeChatManage;
	public GameObject btnMusic;
	public GameObject btnSound;
	public GameObject objDiaInput;
	public UIInput inputValue;
	private UiMask _uiMask;
	public GameObject ObjBindWechat;
	public GameObject ObjBindFacebook;
	public GameObject ObjNotice;
	void Start ()
	{
		base.Start();
		// Passing false only draws the buttons from the saved state without changing it.
		_musicManage(btnMusic, false);
		_soundManage(btnSound, false);
		// Both languages go through _isBindWeChat. Simplified Chinese passes the WeChat user flag,
		// and traditional Chinese passes the Facebook login state. Any other language leaves both
		// binding rows as they are.
		if (MonoTool.languageType == MonoTool.langType.CHINESE)
		{
			_isBindWeChat(Main.data.character.isWXUser);
			ObjBindWechat.SetActive(true);
			ObjBindFacebook.SetActive(false);
		}
		else if (MonoTool.languageType == MonoTool.langType.CHINESE_TRADITIONAL)
		{
			_isBindWeChat(Main.monoTool.IsFBLogin());
			ObjBindWechat.SetActive(false);
			ObjBindFacebook.SetActive(true);
		}
		// A missing NOTICE_COUNT key reads as 0, which hides the notice marker.
		int noticeCount = PlayerPrefs.GetInt("NOTICE_COUNT", 0);
		ObjShowNotice.SetActive(noticeCount != 0);
	}

    public void SetInviteFlag(bool isNewInvite)
    {
        SprShareFlag.gameObject.SetActive(isNewInvite);
    }

	public override void ClickEvent(GameObject obj)
	{
        if (Input.touchCount < 2)
        {
            Main.sound.PlayBtnAudio();
            switch (obj.name)
            {
                case "Music":
                    _musicManage(obj);
                    break;

                case "SoundEffect":
                    _soundManage(obj);
                    break;

                case "Expiry":
                    inputValue.isSelected = true;
                    _expiry(obj);
                    break;

                // This hides the mask that _expiry created, so it relies on Expiry having been
                // clicked first.
                case "btnClose":
                    _uiMask.HideMaskPanel();
                    objDiaInput.SetActive(false);
                    break;
                case "btnGet":
                    // An input that is blank after trimming shows tip 1026. Otherwise the
                    // untrimmed value is sent to the server.
                    if (inputValue.value.Trim() == string.Empty)
                    {
                        Main.tips.AlertTip(Main.config.language.GetInfoByIndex(1026));
                    }
                    else
                    {
                        //保存的激活码，用于向服务器校验
                        Main.cmd.character.AppleKey(inputValue.value);
                        objDiaInput.SetActive(false);
                    }
                    break;
                // Flips between the two Chinese variants and sends the choice to the server. It
                // then destroys the loaded config and runs the SDK logout callback. Other language
                // types are sent unchanged.
                case "FontStyle":
                    if (MonoTool.languageType == MonoTool.langType.CHINESE)
                    {
                        MonoTool.languageType = MonoTool.langType.CHINESE_TRADITIONAL;
                    }
                    else if (MonoTool.languageType == MonoTool.langType.CHINESE_TRADITIONAL)
                    {
                        MonoTool.languageType = MonoTool.langType.CHINESE;
                    }
                    Main.cmd.character.SetLanguageType(MonoTool.languageType);
                    Main.config.Destroy();
                    Main.monoTool.sdkLogoutCallback();
                    break;
                case "BindWeChat":
                    if (Main.data.character.isWXUser)
                    {
                        Main.monoTool.WXLogout();
                    }
                    else
                    {
                        Main.monoTool.WXLink();
                    }
                break;
                // Logging out relabels the row with 30156 at once. Binding does not, because the
                // label changes only when BindSuccess is called.
                case "BindFacebook":
                    if (Main.monoTool.IsFBLogin()) {
                        Main.monoTool.LogOutFB();
                        labFacebookManage.text = string.Format("[b]{0}[-]", Main.config.language.GetInfoByIndex (30156));
                    }
                    else {
                        Main.monoTool.BindWithFB ();
                }
                    break;
                case "BtnNotice":
                    GameObject objNotice = Main.netResource.GetPrefab("UINotice");
                    objNotice = NGUITools.AddChild(GameObject.FindGameObjectWithTag("UIRoot"),objNotice);
                    objNotice.GetComponent<UiNotice>().ShowNotice(true);
                    break;
            }
        }
	}

    public void BindSuccess()
    {
        labFacebookManage.text = string.Format("[b]{0}[-]", Main.config.language.GetInfoByIndex(30155));
    }

	public void BindWeChat()
	{
		_isBindWeChat(true);
	}

	/// <summary>
	/// Simplified Chinese bound shows text 30123, but only if the WeChat app is installed. Unbound
	/// shows 30122, or hides the WeChat row when the app is missing. Traditional Chinese shows
	/// 30155 when bound and 30156 when not.
	/// </summary>
	private void _isBindWeChat(bool isBind)
	{
        ConfigLanguage l = Main.config.language;
		if (isBind)
		{
            if (MonoTool.languageType == MonoTool.langType.CHINESE && CheckIPV.IsWXAppInstalled())
            {
                labWeChatManage.text = string.Format("[b]{0}[-]", l.GetInfoByIndex(30123));
			}
			else if (MonoTool.languageType == MonoTool.langType.CHINESE_TRADITIONAL)
			{
				labFacebookManage.text = string.Format("[b]{0}[-]", l.GetInfoByIndex(30155));
			}
		}
		else if (MonoTool.languageType == MonoTool.langType.CHINESE)
		{
            if (CheckIPV.IsWXAppInstalled())
			{
                labWeChatManage.text = string.Format("[b]{0}[-]", l.GetInfoByIndex(30122));
			}
			else
			{
				ObjBindWechat.SetActive(false);
			}
		}
		else if (MonoTool.languageType == MonoTool.langType.CHINESE_TRADITIONAL)
		{
            labFacebookManage.text = string.Format("[b]{0}[-]", l.GetInfoByIndex(30156));
		}
	}

	/// <summary>
	/// With isToggle false only redraws the button from the current state; with true it flips music
	/// and redraws.
	/// </summary>
	private void _musicManage(GameObject obj, bool isToggle = true)
	{
		var isOpen = Main.sound.GetIsOpen(true);
		if (isToggle)
		{
			Main.sound.SetSoundEnable(!isOpen, true);
			_setBtnStatus(!isOpen, obj);
		}
		else
		{
			_setBtnStatus(isOpen, obj);
		}
	}

	/// <summary>
	/// Same as _musicManage, but the false argument selects the sound effect channel instead of
	/// music.
	/// </summary>
	private void _soundManage(GameObject obj, bool isToggle = true)
	{
		var isOpen = Main.sound.GetIsOpen(false);
		if (isToggle)
		{
			Main.sound.SetSoundEnable(!isOpen, false);
			_setBtnStatus(!isOpen, obj);
		}
		else
		{
			_setBtnStatus(isOpen, obj);
		}
	}

	private void _expiry(GameObject obj)
	{
		// The mask is created under this page's parent and shown for the enclosing UIPanel, and
		// the input is cleared for new entry.
		_uiMask = Main.tips.CreateMask(transform.parent.gameObject);
		_uiMask.ShowMaskPanel(gameObject.GetComponentInParent<UIPanel>());
		objDiaInput.SetActive(true);
		inputValue.value = string.Empty;
	}

	/// <summary>
	/// On shows text 30023 with sprite "guanbianniu", and off shows 30048 with "dakaianniu". The
	/// label is the button's first child.
	/// </summary>
	private void _setBtnStatus(bool isOpen, GameObject obj)
	{
		string noMusic = Main.config.language.GetInfoByIndex(30048);
		string musicOpen = Main.config.language.GetInfoByIndex(30023);
		obj.transform.GetChild(0).GetComponent<UILabel>().text = isOpen ? musicOpen : noMusic;
		obj.transform.GetComponent<UISprite>().spriteName = isOpen ? "guanbianniu" : "dakaianniu";
	}
}
