/*
 * Row that shows where a drop comes from, in one of two modes. The battle mode shows the battle
 * name, its chapter number and a button that jumps to the chapter scene if the player has that
 * battle. The text mode shows a single line and hides the battle widgets. SetInfo(int) caches the
 * battle data that the button reads later.
 */
using UnityEngine;

public class DropUiTipItem : MonoBehaviour {
    DefChapter.ChapterData chapterData;
    DefChapter.BattleData battleData;
   
    public UILabel desLabel;
    public UILabel chapterLabel;
    public UISprite ico;
    public UILabel openLabel;
    public UISprite lookBtn;
    
    /// <summary>
    /// Labels start blank until SetInfo fills them, and the look button's click handler is hooked
    /// once here.
    /// </summary>
    void Awake() {
        if (desLabel != null) {
            desLabel.text = string.Empty;
        }

        if (chapterLabel != null) {
            chapterLabel.text = string.Empty;
        }

        if (lookBtn != null) {
            UIEventListener.Get(lookBtn.gameObject).onClick = LookBtnClick;
        }
    }

    void Start () {
	
	}
    void LookBtnClick(GameObject go) {
        Main.sound.Play("01anniu");
 
        // battleData comes from the last SetInfo(int) call; its ID is stored on the character data
        // before the scene state changes to the chapter.
        Main.data.character.sceneChapterBattleID = battleData.ID;
        Main.scene.ChangeSceneState(DefScene.SceneState.CHAPTER);
    }
    public void SetInfo(int _battleID) {
        chapterData = Main.config.chapter.GetChapterDataByBattleID(_battleID);
        battleData = Main.config.chapter.GetBattleData(_battleID);

        if (desLabel != null) {
            desLabel.text = battleData.name;
        }

        if (chapterLabel != null) {
            chapterLabel.text = "第" + chapterData.chapterID + "章";
        }

        if (openLabel != null) {
            // Battles that the player's chapter data contains get the look button; the others show
            // the not-open label instead.
            if (Main.data.chapter.AllBattleContainId(_battleID)) {
                openLabel.gameObject.SetActive(false);
                lookBtn.gameObject.SetActive(true);
            } else {
                openLabel.gameObject.SetActive(true); 
                lookBtn.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Text-only mode hides the chapter label, the open label and the look button, so it needs no
    /// battle data.
    /// </summary>
    public void SetInfo(string _des) {
        if (desLabel != null) {
            desLabel.text = _des;
        }

        if(lookBtn != null){
            lookBtn.gameObject.SetActive(false);
        }

        if (chapterLabel != null) {
            chapterLabel.gameObject.SetActive(false);
        }

        if (openLabel != null) {
            openLabel.gameObject.SetActive(false);
        }
    }

}
