/*
 * Rename panel created anew for each use. Start shows the rename price and clears the input.
 * Confirming sends the typed name and destroys the panel, and closing destroys it without sending.
 */
using UnityEngine;

/// <summary>
/// 改名面板: 显示价格, 确认后发送新名字; 关闭即销毁(每次点击新建)
/// </summary>
public class UiAlterName : MonoBehaviour
{
    public UIInput inputName;
    public UILabel labPrice;
    public GameObject btnAlterName;
    public GameObject btnCloseName;

    void Start()
    {
        ConfigGlobal.AlterNameInfo nameInfo = Main.config.global.alterNameInfo;
        // When alterNameCount is above 1 the normal price shows; otherwise the first-change price
        // does. Counts 0 and 1 use the first price, and 2 uses the normal one.
        labPrice.text = (nameInfo.alterNameCount > 1 ? nameInfo.nameChangPriNor : nameInfo.nameChangPriFst).ToString();
        inputName.value = string.Empty;
        UIEventListener.Get(btnAlterName).onClick = _alterName;
        UIEventListener.Get(btnCloseName).onClick = _close;
    }

    private void _alterName(GameObject obj)
    {
        Main.sound.PlayBtnAudio();
        // The input is sent as typed, with no local check; any validation happens on the receiving
        // side.
        Main.cmd.character.AlterName(inputName.value);
        Destroy(gameObject);
    }

    private void _close(GameObject obj)
    {
        Main.sound.PlayBtnAudio();
        Destroy(gameObject);
    }
}
