/*
 * Top bar panel that shows the player's gold, two segment counts, head icon, frame, name, PVP
 * score, VIP markers, mail flag and star progress. Each value may appear in several places, so the
 * arrays are filled in loops from Main.data, and SetBaseInfo refreshes them all at Start.
 * UpdateBaseInfo counts one label up to the new bag value in a coroutine and then rewrites all
 * three currencies. SetStarInfo compares the stars collected with the next star reward and may pop
 * the reward panel, start the star beat or show the plain star.
 */
using UnityEngine;
using System.Collections;
using DW;

public class UiTopBar : BaseUiPanel {
    //左上角金币钻石和充值按钮
    public GameObject [] skillSegment;
    public GameObject [] equipSegment;
    public UILabel [] LabEquipSegment;
    public UILabel [] LabGold;
    public UILabel [] LabSkillSegment;
    public UITexture[] TexHeadIcon;
    public UISprite [] SprFrame;
    public UILabel [] LabPlayerName;
    public UILabel [] LabPvpScore;
    public GameObject [] ObjVip;
    public GameObject [] ObjVipFlag;
    public GameObject [] ObjNewMail;
    public GameObject [] ShareFlag;
    public UiStarReward starReward;
    public GameObject ObjStarBeat;
    public UILabel LabStarInfo;
    public GameObject ObjStarClick;
    public UISprite SprStar;
    void Start() {
        // The base Start is hidden, not overridden, so it is called here to wire the objClick
        // buttons to ClickEvent.
        base.Start();
        SetBaseInfo();
    }
    //外部获得层识段之类的go位置使用
    public GameObject GetSegment(bool isSkillSegment,int index) {
        return isSkillSegment ? skillSegment[index] : equipSegment[index];
    }
    public override void ClickEvent(GameObject obj) {
        // Ignored while two or more fingers touch the screen; otherwise the click is dispatched on
        // the clicked object's name.
        if(Input.touchCount < 2){
            playBtnSound();
            switch (obj.name ){
                case "BtnCharge":
                    Main.scene.ui.pageShop.ShowMeTheMoney();
                    break;
                case "BtnEquipSegment":
                    // Each segment button opens its first child, and a CloseBg inside that child
                    // hides its parent again.
                    obj.transform.GetChild(0).gameObject.SetActive(true);
                    break;
                case "BtnSkillSegment":
                    obj.transform.GetChild(0).gameObject.SetActive(true);
                    break;
                case "CloseBg":
                    obj.transform.parent.gameObject.SetActive(false);
                    break;
                case "BtnPlayer":
                    Main.scene.ui.PersonalInfo.gameObject.SetActive(true);
                    Main.cmd.character.PlayerDetailInfo(Main.data.character.ID);
                    break;
                case "BtnVip":
                    Main.scene.ui.pageShop.uiCharge.uiBuyVip.ShowVipInfo();
                    break;
                case "BtnStar":
                    _starClick(obj);
                    break;
                default:
                    break;
            }
        }
    }
    void _starClick(GameObject obj) {
        // Builds a new StarReward panel from a prefab under the PVE page and keeps its component
        // in starReward, which SetStarInfo checks before popping another; the text of the clicked
        // object's child label is handed to it.
        GameObject objReward = Main.netResource.GetPrefab("StarReward");
        objReward = NGUITools.AddChild(Main.scene.ui.pagePve.gameObject, objReward);
        objReward.gameObject.SetActive(true);
        starReward = objReward.GetComponent<UiStarReward>();
        starReward.SetStarLabInfo(obj.GetComponentInChildren<UILabel>().text);
    }
    public void SetBaseInfo() {
        SetBarBaseInfo();
        SetHeadIcon();
        SetFrame();
        SetPlayerName();
        SetPvpScore();
        SetVipInfo();
        SetStarInfo(true);
        SetMailFlag();
    }
    public void SetBarBaseInfo () {
        SetBaseInfo(UiGoLocation.GoType.MONEY);
        SetBaseInfo(UiGoLocation.GoType.EQUIP_SEGMENT);
        SetBaseInfo(UiGoLocation.GoType.SKILL_SEGMENT);
    }
    //在界面上设置金币和其他数据
    public void SetBaseInfo (UiGoLocation.GoType typeInfo) {
        // Equipment and skill segments are the bag counts for IDs 9000000 and 8000000; gold has
        // its own getter.
        switch(typeInfo){
            case UiGoLocation.GoType.EQUIP_SEGMENT:
                for (int i = 0; i < LabEquipSegment.Length; i++ ) {
                    LabEquipSegment[i].text = Main.data.bag.GetCount(9000000).ToString();
                }
                break;
            case UiGoLocation.GoType.MONEY:
                for(int i=0;i < LabGold.Length;i++){
                    LabGold[i].text = Main.data.bag.GetGoldCount().ToString();
                }
                break;
            case UiGoLocation.GoType.SKILL_SEGMENT:
                for (int i = 0; i < LabSkillSegment.Length; i++) {
                    LabSkillSegment[i].text = Main.data.bag.GetCount(8000000).ToString();
                }
               break;
            default:
                break;
        }
    }
    /// <summary>
    /// index picks which of the duplicate labels animates; the others get the new value from
    /// SetBarBaseInfo when the count finishes.
    /// </summary>
    public void UpdateBaseInfo(UiGoLocation.GoType typeInfo,int index) {
        switch (typeInfo) {
            case UiGoLocation.GoType.EQUIP_SEGMENT:
                int count = Main.data.bag.GetCount(9000000);
                StartCoroutine(_setSegmentValue(LabEquipSegment[index], count));
                break;
            case UiGoLocation.GoType.SKILL_SEGMENT:
                count = Main.data.bag.GetCount(8000000);
                StartCoroutine(_setSegmentValue(LabSkillSegment[index], count));
                break;
            case UiGoLocation.GoType.MONEY:
                count = Main.data.bag.GetGoldCount();
                StartCoroutine(_setSegmentValue(LabGold[index], count));
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Counts from the label's current number, or from 0 if the text is not an integer, toward
    /// maxValue in about ten steps of 0.01 seconds. For example, 100 to 250 steps by 15 and shows
    /// 100, 115 … 235, then 250. A gap under 10 gives a step of 1, and a lower or equal maxValue
    /// skips the loop.
    /// </summary>
    IEnumerator _setSegmentValue(UILabel lab, int maxValue) {
        int lastValue = SystemTools.IsInteger(lab.text) ? int.Parse(lab.text) : 0;
        int gapValue = (maxValue - lastValue)/10;
        gapValue = gapValue == 0 ? 1 : gapValue;
        for (int i = lastValue; i < maxValue; i += gapValue) {
            yield return new WaitForSeconds(0.01f);
            lab.text = i.ToString();
        }
        // Ends on the exact value, since the steps can stop short of it, then refreshes every
        // currency label.
        lab.text = maxValue.ToString();
        SetBarBaseInfo();
    }
    
    public void SetHeadIcon() {
        Texture icon = Main.netResource.GetImageFromAB(Main.data.character.headicon);
        for (int i = 0; i < TexHeadIcon.Length; i++) {
            TexHeadIcon[i].mainTexture = icon;
        }
    }
    public void SetFrame() {
        for (int i = 0; i < SprFrame.Length; i++) {
            SprFrame[i].spriteName = Main.data.character.pvpScoreInfo.headFrame;
        }
    }
    /// <summary>
    /// Sets one frame only; a later SetFrame call puts the character's frame back on all of them.
    /// </summary>
    public void SetFrameByIndex(int index,string frameName) {
        SprFrame[index].spriteName = frameName;
    }
    public void SetPlayerName() {
        for (int i = 0; i < LabPlayerName.Length; i++) {
            LabPlayerName[i].text = Main.data.character.name;
        }
    }
    public void SetPvpScore() {
        for (int i = 0; i < LabPvpScore.Length; i++) {
            LabPvpScore[i].text = Main.data.character.pvpPoint.ToString();
        }
    }
    public void SetVipInfo() {
        DataCharacter dc = Main.data.character;
        for (int i = 0; i < ObjVipFlag.Length; i++) {
            // The VIP flag shows while the daily bonus is not yet collected, and the VIP objects
            // show while VIP days remain.
            ObjVipFlag[i].SetActive(!dc.isGetDailyBonus);
        }
        for (int i = 0; i < ObjVip.Length; i++) {
            ObjVip[i].SetActive(dc.vipReamainday > 0);
        }
    }
    public void SetMailFlag() {
        bool isHave = Main.data.mail.newMailCount > 0;
        for (int i = 0; i < ObjNewMail.Length; i++) {
            ObjNewMail[i].SetActive(isHave);
        }
    }
    public void SetBeatStarEnable(bool enableBeat) {
        ObjStarBeat.SetActive(enableBeat);
    }
    /// <summary>
    /// The label shows the stars earned minus GetLastStageStarCount over the next reward's target;
    /// the pop, the beat and the star sprite change only when a next reward exists and that count
    /// is 0.
    /// </summary>
    public void SetStarInfo(bool isClick = true) {
        DataChapter dc = Main.data.chapter;
        int nowStarCount = dc.GetBattleStarCount();
        VALBEZA.RewardStar nextReward = dc.GetNextRewardInfo(nowStarCount);
        int starNumber = Main.data.chapter.GetLastStageStarCount();
        if (nextReward != null) {
            LabStarInfo.text = string.Format("{0}/{1}",(nowStarCount - starNumber),nextReward.starCount);
        }
        if (nextReward != null && starNumber == 0) {
            // When the target is reached and the player comes from PVE, the reward panel pops up
            // unless one is already held in starReward; otherwise the star beats and the plain
            // star sprite hides.
            if (nowStarCount >= nextReward.starCount) {
                if (dc.isFromPve) {//pve show pop
                    if (starReward == null) {
                        _starClick(ObjStarClick);
                        SetBeatStarEnable(false);
                    }
                }else {//other show beat
                    SetBeatStarEnable(true);
                    SprStar.enabled = false;
                }
            }else {
                // Below the target, the plain star shows and the beat stops.
                SprStar.enabled = true;
                SetBeatStarEnable(false);
            }
        }
    }
}
