/*
 * Invite popup with two modes: typing an invite code, and confirming the player that the code
 * belongs to. ShowInputInviteCode or ShowConfirmPlayer sets showType, _openObj then shows the
 * matching section, and the shared control button sends the code through Main.cmd.invite with the
 * option for that mode. Server error codes come back through ShowErrorInfo, which turns them into
 * language strings shown in a label that floats up and then hides itself. Enabling the panel shows
 * a shadow mask, and disabling it hides the mask.
 */
using UnityEngine;
using DW;
public class UIInviteInfo : MonoBehaviour {
    enum ShowType{
        SHOW_INPUT_INVITE_CODE = 0,
        SHOW_CONFIRM_PLAYER=1,
    }
    /// <summary>
    /// Chooses what _openObj shows and which invite option _clickControl sends.
    /// </summary>
    ShowType showType;
    public GameObject ObjInputCode;
    public GameObject ObjConfirmPlayer;
    public GameObject ObjBtnControl;
    public UILabel LabError;
    public UIEventListener [] ObjClickListeners;
    public UILabel LabTittle;
    public UIInput InputCode;
    public UILabel labPlayerName;
    public UISprite SprIconFrame;
    public UITexture TexIcon;
    public UILabel LabBtn;
    string invityKey;
    UiMask uiMask;
    public TweenScale tweenScale;
    public UILabel labShowTips;
	/// <summary>
	/// Every listener goes to _objClick, which dispatches on the name of the clicked GameObject.
	/// </summary>
	void Start () {
        for (int i = 0; i < ObjClickListeners.Length; i++) {
            ObjClickListeners[i].onClick = _objClick;
            Main.monoTool.AddBtnSound(ObjClickListeners[i].gameObject,"Sound/ButtonDown");
        }
	}
    void OnEnable() {
        tweenScale.enabled = true;
        // A new mask is created under the parent on every enable, and OnDisable hides the one made
        // last.
        uiMask = Main.tips.CreateMask(transform.parent.gameObject);
        uiMask.ShowMaskPanel(gameObject.GetComponent<UIPanel>());
    }
    void _objClick(GameObject obj) {
        // Clicks are ignored while two or more fingers touch the screen.
        if(Input.touchCount < 2){
            Main.sound.PlayBtnAudio();
            ConfigLanguage lan = Main.config.language;
            switch (obj.name) {
                case "BtnClose":
                    // Shrinking to 0.9 and rewinding before deactivating lets the scale tween play
                    // in again on the next enable.
                    tweenScale.transform.localScale = Vector3.one * 0.9f;
                    tweenScale.ResetToBeginning();
                    gameObject.SetActive(false);
                    break;
                case "BtnControl":
                    _clickControl();
                    break;
                case "BtnShare":
                    string des = lan.GetInfoByIndex(30139);
                    string title = lan.GetInfoByIndex(30154);
                    // Traditional Chinese uses the ShareWithFB path with language entries 15 and
                    // 14; every other language goes to WXShare.
                    if(MonoTool.languageType == MonoTool.langType.CHINESE_TRADITIONAL){
                        Main.monoTool.ShareWithFB(title,des,lan.GetInfoByIndex(15),lan.GetInfoByIndex(14));
                    }else {
                        Main.monoTool.WXShare(title,des,lan.GetInfoByIndex(10),true);
                    }
                    break;
                case "BtnInvite":
                    if (MonoTool.languageType == MonoTool.langType.CHINESE_TRADITIONAL) {
                        Main.monoTool.InviteWithFB(lan.GetInfoByIndex(12), lan.GetInfoByIndex(13));
                    }else{
                        Main.monoTool.WXShare(lan.GetInfoByIndex(30154),lan.GetInfoByIndex(30139),lan.GetInfoByIndex(10),false);
                    }
                    break;
                default:
                    break;
            }
        }
    }
    void OnDisable() {
        uiMask.HideMaskPanel();
    }
    public void ShowInputInviteCode() {
        gameObject.SetActive(true);
        InputCode.value = string.Empty;
        InputCode.GetComponent<BoxCollider>().enabled = true;
        showType = ShowType.SHOW_INPUT_INVITE_CODE;
        _openObj();
        LabTittle.text = Main.config.language.GetInfoByIndex(30140);
        LabBtn.text = Main.config.language.GetInfoByIndex(30137);
        InputCode.isSelected = true;
    }
    /// <summary>
    /// Unlike ShowInputInviteCode, this leaves InputCode untouched, because confirming resends the
    /// code typed in input mode; it does not activate the panel itself.
    /// </summary>
    public void ShowConfirmPlayer(string name,int iconId) {
        showType = ShowType.SHOW_CONFIRM_PLAYER;
        _openObj();
        LabTittle.text = Main.config.language.GetInfoByIndex(30136);
        labPlayerName.text = string.Format("[b]{0}[-]",name);
        TexIcon.mainTexture = Main.netResource.GetImageFromAB(iconId);
        SprIconFrame.spriteName = Main.data.character.pvpScoreInfo.headFrame;
        SprIconFrame.MakePixelPerfect();
        // MakePixelPerfect first resets the sprite to its native size, and then the frame is
        // forced to 80 by 80.
        SprIconFrame.width = 80;
        SprIconFrame.height = 80;
        LabBtn.text = Main.config.language.GetInfoByIndex(30137);
    }
    /// <summary>
    /// Both sections are hidden first, so only the one for the current showType ends up visible.
    /// </summary>
    void _openObj() {
        ObjBtnControl.SetActive(true);
        ObjInputCode.SetActive(false);
        ObjConfirmPlayer.SetActive(false);
        switch (showType) {
            case ShowType.SHOW_INPUT_INVITE_CODE:
                ObjInputCode.SetActive(true);
                labShowTips.text = Main.config.language.GetInfoByIndex(30152);
                break;
            case ShowType.SHOW_CONFIRM_PLAYER:
                ObjConfirmPlayer.SetActive(true);
                break;
        }
    }
    void _clickControl() {
        switch (showType) {
            case ShowType.SHOW_INPUT_INVITE_CODE:
                // A code of any length other than 7 is rejected here and never reaches the server.
                if (InputCode.value.Length != 7) {
                    _showErrorInfo(Main.config.language.GetInfoByIndex(30141));
                }else {
                    Main.cmd.invite.InputInviteCode(InputCode.value,(int)NetLib.Invitation.InviteOption.INPUT);
                }
                break;
            case ShowType.SHOW_CONFIRM_PLAYER:
                Main.cmd.invite.InputInviteCode(InputCode.value,(int)NetLib.Invitation.InviteOption.CONFIRM);
                break;
        }
    }
    /// <summary>
    /// Error codes not listed here leave errorInfo empty, so an empty message still pops up.
    /// </summary>
    public void ShowErrorInfo(int errorCode) {
        string errorInfo = string.Empty;
        if(errorCode == (int)NetLib.Invitation.Error.INVAILD) {
            errorInfo = Main.config.language.GetInfoByIndex(30142);
        }else if (errorCode == (int)NetLib.Invitation.Error.ALREADY_INVITER) {
            errorInfo = Main.config.language.GetInfoByIndex(30143);
        }else if (errorCode == (int)NetLib.Invitation.Error.ALREADY_INVITEE) {
            errorInfo = Main.config.language.GetInfoByIndex(30144);
        }else if (errorCode == (int)NetLib.Invitation.Error.LEVEL_OVERFLOW) {
            errorInfo = Main.config.language.GetInfoByIndex(30157);
        } else if (errorCode == (int)NetLib.Invitation.Error.TOO_MANY_TIMES) {
            errorInfo = Main.config.language.GetInfoByIndex(30158);
        } else if (errorCode == (int)NetLib.Invitation.Error.INSUFFICIENT_INVITER) {
            errorInfo = Main.config.language.GetInfoByIndex(30159);
        }
        _showErrorInfo(errorInfo);
    }
    void _showErrorInfo(string errStr) {
        LabError.text = string.Format("[b]{0}[-]",errStr);
        GameObject obj = LabError.transform.parent.gameObject;
        obj.SetActive(true);
        // The error's parent floats 20 units up over 0.5 seconds.
        Vector3 tarPos = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + 20f, 0);
        TweenPosition tp = TweenPosition.Begin(obj, 0.5f, tarPos);
        // EventDelegate finds _hideError by its name string and passes the parent as its one
        // parameter, so renaming that method or changing its parameters breaks the callback
        // without a compile error.
        EventDelegate ed = new EventDelegate(this, "_hideError");
        ed.parameters[0] = new EventDelegate.Parameter(obj);
        tp.SetOnFinished(ed);
    }
    void _hideError(GameObject obj) {
        Debug.Log(obj.name);
        obj.SetActive(false);
        TweenPosition tp = obj.GetComponent<TweenPosition>();
        tp.ResetToBeginning();
        // Moving back to the tween's from position puts the popup where the next error can float
        // up from.
        obj.transform.localPosition = tp.from;

    }
}
