/*
 * Base for NGUI panels that pop in with an optional shadow mask and send every button click to one
 * handler. Enabling shows the mask and plays the scale tween, and disabling hides the mask and
 * rewinds the tween so the next enable replays it. Start gives each objClick button sound,
 * collider and press scaling, then routes its clicks to the subclass's ClickEvent.
 */
using UnityEngine;

public abstract class BaseUiPanel : MonoBehaviour {
    UiMask uiMask;
    public GameObject [] objClick;
    public TweenScale tweenScale;
    public bool isEnableShadow = false;
    protected void OnEnable() {
        if (isEnableShadow) {
            uiMask = Main.tips.CreateMask(transform.parent.gameObject);
            if (uiMask != null) {
                uiMask.ShowMaskPanel(gameObject.GetComponent<UIPanel>());
            }
        }
        if (tweenScale != null) {
            tweenScale.PlayForward();
        }
        
    }
    protected void OnDisable() {
        if (uiMask != null) {
            uiMask.HideMaskPanel();
        }
        if(tweenScale != null){
            // Snapping to 0.9 before rewinding makes the next PlayForward start from the small
            // size.
            tweenScale.transform.localScale = Vector3.one * 0.9f;
            tweenScale.ResetToBeginning();
        }
    }
    protected void Start() {
        for (int i = 0; i < objClick.Length;i++ ) {
            SetBtnBaseInfo(objClick[i]);
            UIEventListener.Get(objClick[i]).onClick = ClickEvent;
        }
    }
    public abstract void ClickEvent(GameObject obj);
    protected void playBtnSound() {
        Main.sound.PlayBtnAudio();
    }
    /// <summary>
    /// An existing BoxCollider or UIButtonScale is kept; a new collider is sized to the widget, and
    /// the scale settings shrink the button to 95% while it is pressed.
    /// </summary>
    public static void SetBtnBaseInfo(GameObject objBtn,bool isSetBtnScale = true) {
        Main.monoTool.AddBtnSound(objBtn, "Sound/ButtonDown");
        BoxCollider bc = objBtn.GetComponent<BoxCollider>();
        if (bc == null) {
            objBtn.AddComponent<BoxCollider>();
            NGUITools.UpdateWidgetCollider(objBtn);
        }
        if (isSetBtnScale) {
            UIButtonScale uibs = objBtn.GetComponent<UIButtonScale>();
            if (uibs == null) {
                uibs = objBtn.AddComponent<UIButtonScale>();
            }
            uibs.hover = Vector3.one;
            uibs.pressed = Vector3.one * 0.95f;
            uibs.duration = 0.01f;
        }

    }
   
}
