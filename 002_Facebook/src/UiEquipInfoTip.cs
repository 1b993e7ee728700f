using UnityEngine;

/// <summary>
/// 装备(宝物)详情提示
/// </summary>
public class UiEquipInfoTip : MonoBehaviour
{
    public UITexture texIcon;
    public UILabel labName;
    public UILabel labLevel;
    public GameObject btnCloseTip;

    void Start()
    {
        UIEventListener.Get(btnCloseTip).onClick = _close;
    }

    public void SetInfo(DefEquip.EquipData data, bool isShowLevel = true, bool isShowUp = false, bool isShowEquip = false)
    {
        texIcon.mainTexture = Main.netResource.GetImageFromAB(data.ID);
        labName.text = data.name;
        labLevel.text = isShowLevel ? "Lv." + data.level : string.Empty;
        gameObject.SetActive(true);
    }

    private void _close(GameObject obj)
    {
        gameObject.SetActive(false);
    }
}
