/*
 * Button component that calls the clickFun delegate, if one is set, whenever NGUI reports a click
 * on its GameObject. It also offers virtual helpers to change its label text and sprite.
 */
using UnityEngine;

public class UiButton : MonoBehaviour {
    public delegate void Click();

    public Click clickFun = null;
    /// <summary>
    /// 名字显示的label
    /// </summary>
    public UILabel nameLabel;
    /// <summary>
    /// 图片Sprite
    /// </summary>
    public UISprite picSprite;

    protected virtual void Awake() { 
        
    }
    protected virtual void Start() {
        // The handler is added with += in Start, so any other onClick handlers already on the
        // listener stay in place.
        UIEventListener.Get(gameObject).onClick += MouseClick;
	}

    protected virtual void OnDestroy() { 
        
    }

    #region 事件派发
    protected virtual void MouseClick(GameObject _obj) {
        if (clickFun != null) {
            clickFun();
        }
    }
    #endregion

    #region 功能函数
    public virtual void ChangeNameLabelColor() {
        if (nameLabel != null) {
        }
    }

    public virtual void ChangeNameLabelText(string _text) {
        if (nameLabel != null) {
            nameLabel.text = _text;
        }
    }

    /// <summary>
    /// Changes nothing when picSprite is unassigned.
    /// </summary>
    public virtual void ChangeBtnPic(string _picName) {
        if (picSprite != null) {
            picSprite.spriteName = _picName;
        }
    }
    #endregion
}
