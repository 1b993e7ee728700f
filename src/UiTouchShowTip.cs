/*
 * Places a tip at the pointer's position, 80 local units higher, and draws its panel one depth
 * above the given parent panel with the same sorting order before setting the text.
 */
using UnityEngine;

public class UiTouchShowTip : MonoBehaviour
{
    public UILabel LabInfo;

    private UIPanel m_Panel;

    public void SetInfo(UIPanel parentPanel, string info)
    {
        Vector3 worldPos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);

        transform.position = worldPos;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 80,0f);

        gameObject.SetActive(true);

        m_Panel = transform.GetComponent<UIPanel>();

        m_Panel.depth = parentPanel.depth + 1;
        m_Panel.sortingOrder = parentPanel.sortingOrder;

        LabInfo.text = info;
    }
}
