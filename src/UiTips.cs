/*
 * Provides shared popups: one- and two-button dialogs, a gold cost dialog, a network error box
 * with reconnect, a rising notification, a warning panel, masks and a wait panel. While a login
 * scene exists, dialogs come from the local "UiLocalDialog" resource; otherwise they come from
 * netResource prefabs. The common dialog is created once and cached in uiDialog. The network error
 * and warning panels share AlertObj.
 */
using UnityEngine;

public class UiTips : MonoBehaviour
{
    /// <summary>
    /// Shared by AlertTipNetError and AlertWarning, so AlertWarning does nothing while either panel
    /// exists. Close destroys it, while NetReconnect only hides it.
    /// </summary>
    private GameObject AlertObj;
    private UiDialog uiDialog = null;

    // 一个按钮的确认取消框  +  回调方法
    public void AlertTip(string _desc, UiDialog.DialogDelegate dealMethod = null, string titleStr = "提示")
    {
        // During login each call adds a fresh local dialog. Outside login the cached dialog is
        // reused.
        if (Main.scene.login != null)
        {
            GameObject objGo = Resources.Load <GameObject>("UiLocalDialog");
            objGo = NGUITools.AddChild(GameObject.FindWithTag("UIRoot"), objGo);
            objGo.GetComponent<UiDialog>().ShowDialogOneBtn(_desc, dealMethod, titleStr, string.Empty, true);
        }
        else
        {
            if (uiDialog == null)
            {
                uiDialog = _instanceDialog();
            }
            uiDialog.ShowDialogOneBtn(_desc, dealMethod, titleStr, string.Empty, true);
        }
    }

    public void HideDialog()
    {
        // Only the cached dialog is hidden; dialogs created during login or by ShowGoldDialog are
        // not.
        if (uiDialog != null)
        {
            uiDialog.gameObject.SetActive(false);
        }
    }

    // 两个按钮的确认取消框  +  回调方法
    public void ShowDialogTwoBtn(string info, UiDialog.DialogDelegate dealMethod)
    {
        if (uiDialog == null)
        {
            uiDialog = _instanceDialog();
        }
        uiDialog.ShowDialogTwoBtn(info, dealMethod);
    }

    // 金币花费确认框  +  回调方法
    public void ShowGoldDialog(string info, int goldCount, UiDialog.DialogDelegate dealMethod)
    {
        // A new gold dialog is created on each call. It is flagged as not enough when the bag
        // holds fewer than goldCount gold.
        GameObject objGo = Main.netResource.GetPrefab("UiGoldDialog");
        objGo = NGUITools.AddChild(GameObject.FindWithTag("UIRoot"), objGo);
        bool isEnough = true;
        if (Main.data.bag.GetGoldCount() < goldCount)
        {
            isEnough = false;
        }
        objGo.GetComponent<UiDialog>().ShowDialogOneBtn(info, dealMethod, "提示", goldCount.ToString(), isEnough);
    }

    private UiDialog _instanceDialog()
    {
        GameObject objGo;
       if(Main.scene.login == null)
		{
		   objGo = Main.netResource.GetPrefab("UiDialog");
		}
		else
		{
            objGo = Resources.Load<GameObject>("UiLocalDialog");
		}
        objGo = NGUITools.AddChild(GameObject.FindWithTag("UIRoot"), objGo);
		return objGo.GetComponent<UiDialog>();
    }

    public GameObject AlertTipNetError(string _desc, string btnStr)
    {
        // The heartbeat is cancelled before anything is shown. An existing AlertObj is reactivated
        // as it was, without updating its text.
        Main.monoTool.CancelHB();
        if (AlertObj != null)
        {
            AlertObj.SetActive(true);
            return AlertObj;
        }
        AlertObj = NGUITools.AddChild(GameObject.FindWithTag("UIRoot"), Main.netResource.GetPrefab("TipsNetError"));
        UiAlert alert = AlertObj.GetComponent<UiAlert>();
        UIEventListener.Get(alert.CloseBtn).onClick = Close;
        UIEventListener.Get(alert.ConfirmBtn).onClick = NetReconnect;
        alert.DescLabel.text = _desc;
        alert.labBtn.text = btnStr;
        return AlertObj;
    }
    public void Close(GameObject go)
    {
        Destroy(AlertObj);
    }

    public void NetReconnect(GameObject go)
    {
        AlertObj.SetActive(false);
        Main.cmd.login.Reconnect();
    }

    public void AlertNotify(string _message, float waitTime = 1.0f)
    {
        GameObject obj = NGUITools.AddChild(GameObject.FindWithTag("UIRoot"), Main.netResource.GetPrefab("NotifyPanel"));
        UiAlert alert = obj.GetComponent<UiAlert>();
        alert.DescLabel.text = _message;
        Vector3 targetPos = new Vector3(alert.transform.localPosition.x, alert.transform.localPosition.y+50, 0);
        // The notice rises 50 units over waitTime seconds. It is then destroyed by _destroySelf,
        // which the EventDelegate finds by its method name.
        TweenPosition tp = TweenPosition.Begin(obj, waitTime, targetPos);
        EventDelegate eventDelegate = new EventDelegate(this, "_destroySelf");
        eventDelegate.parameters[0] = new EventDelegate.Parameter(obj);
        tp.SetOnFinished(eventDelegate);
    }
	private void _destroySelf(GameObject obj)
	{
		NGUITools.Destroy(obj);
	}

    public void AlertWarning(Vector3 _pos)
    {
        if (AlertObj != null)
        {
            return;
        }
        // Only the y of the screen point is used; the panel is centred horizontally and then
        // raised 100 local units.
        _pos = UICamera.mainCamera.ScreenToWorldPoint(_pos);
        AlertObj = NGUITools.AddChild(GameObject.FindWithTag("UIRoot"), Main.netResource.GetPrefab("DontMovePanel"));
        AlertObj.transform.position = new Vector3(0, _pos.y, 0);
        AlertObj.transform.localPosition = new Vector3(0, AlertObj.transform.localPosition.y + 100, 0);
        UiAlert alert = AlertObj.GetComponent<UiAlert>();
        alert.DescLabel.text = Main.config.chineseWords.GetInfoByIndex(8).info;
    }
    public UiMask CreateMask(GameObject objParent)
    {
        // Returns null when netResource or the "UiMask" prefab is unavailable, and callers receive
        // that null.
        UiMask uiMask = null;
        if (Main.netResource != null)
        {
            GameObject gameObj = Main.netResource.GetPrefab("UiMask");
            if (gameObj != null)
            {
                gameObj = NGUITools.AddChild(objParent, gameObj);
                uiMask = gameObj.GetComponent<UiMask>();
                gameObj.SetActive(true);
            }
        }
        return uiMask;
    }

    public GameObject AlertWait()
    {
        // A new wait panel is added on each call; the caller gets it back to remove it.
        GameObject objGo = Main.netResource.GetPrefab("AlertWaitPanel");
        objGo = NGUITools.AddChild(GameObject.FindWithTag("UIRoot"), objGo);
        return objGo;
    }
}
