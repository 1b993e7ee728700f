/*
 * Runs the personal info panel: a three-tab strip (info, mail, settings), the player's head icon,
 * and the rename button. On each enable it decides whether renaming is affordable and records the
 * gold shortfall. A rename click then opens the rename panel or a charge prompt for that
 * shortfall. Start wires the tab, icon and rename clicks and loads all mail into uiMail. Tab
 * clicks restyle every tab before styling the selected one. AddMail, ReadMail and AlterIcon are
 * entry points for other code to push mail and icon changes into the panel.
 */
using UnityEngine;
using VALBEZA;

public class UiPersonalInfo : MonoBehaviour
{
	public UITexture playerIcon;
	public UIEventListener[] togListeners;
	public GameObject[] toggleContents;
	public UiMail uiMail;
	public UIEventListener iconClick;
	public UiAlterHead alterHead;
	public UiSetting uiSetting;
    public UISprite SprAlterName;
    public UiAlterName AlterName;
    private bool isCanAlterName = false;
    private int needGoldCount = 0; // 还需多少金币

	/// <summary>
	/// The check runs again every time the panel is enabled, so gold spent elsewhere is reflected.
	/// A player with no PvP games (pvpTotal below 1) gets the rename button hidden instead.
	/// </summary>
	void OnEnable()
	{
        if (Main.data.character.pvpTotal >= 1)
        {
            isCanAlterName = _isAlterName();
        }
        else
        {
            SprAlterName.gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// The price depends on alterNameCount. Above 1 it uses nameChangPriNor, otherwise
    /// nameChangPriFst. When gold is short, the difference is stored for the charge prompt. For
    /// example, a price of 100 with 30 gold gives needGoldCount 70.
    /// </summary>
    private bool _isAlterName()
    {
        ConfigGlobal.AlterNameInfo nameInfo = Main.config.global.alterNameInfo;
        if (nameInfo.alterNameCount > 1)
        {
            if (Main.data.bag.GetGoldCount() >= nameInfo.nameChangPriNor)
            {
                return true;
            }
            needGoldCount = nameInfo.nameChangPriNor - Main.data.bag.GetGoldCount();
            return false;
        }
        if (Main.data.bag.GetGoldCount() >= nameInfo.nameChangPriFst)
        {
            return true;
        }
        needGoldCount = nameInfo.nameChangPriFst - Main.data.bag.GetGoldCount();
        return false;
    }

    void Start ()
    {
        // Every tab gets the same click handler, which tells the tabs apart by GameObject name.
        for (int i = 0; i < togListeners.Length; i++)
        {
            Main.monoTool.AddBtnSound(togListeners[i].gameObject, "Sound/ButtonDown");
            togListeners[i].onClick = _toggleClick;
        }

        uiMail.AddMailItems(Main.data.mail.GetAllMail());

        iconClick.onClick = _iconClick;
        Main.monoTool.AddBtnSound(iconClick.gameObject, "Sound/ButtonDown");

        // The rename sprite gets its listener through UIEventListener.Get, which attaches one to
        // the object if needed.
        UIEventListener.Get(SprAlterName.gameObject).onClick = _alterName;
        Main.monoTool.AddBtnSound(SprAlterName.gameObject, "Sound/ButtonDown");
    }

    private void _alterName(GameObject obj)
    {
        // The handlers in this panel ignore clicks made while two or more fingers touch the
        // screen.
        if (Input.touchCount < 2)
        {
            Main.sound.PlayBtnAudio();
            if (isCanAlterName)
            {
                // A new rename panel is created under the UI root on each affordable click and
                // placed 273 units above centre. AlterName then points at the newest one.
                obj = Main.netResource.GetPrefab("UIAlterNamePanel");
                obj = NGUITools.AddChild(Main.scene.ui.uiRoot.gameObject, obj);
                obj.transform.localPosition = new Vector3(0f, 273f, 0f);
                AlterName = obj.GetComponent<UiAlterName>();
                obj.SetActive(true);
            }
            else
            {
                // The charge prompt is given the shortfall computed in _isAlterName.
                Main.scene.ui.GoCharge.ShowGoCharge(gameObject.GetComponent<UIPanel>(), UiGoLocation.GoType.MONEY, needGoldCount);
            }
        }
    }

    private void _iconClick(GameObject obj)
    {
        Main.sound.PlayBtnAudio();
        // The head picker panel is created on the first click only and reused afterwards. SetInfo
        // is called on every click.
        if (alterHead == null)
        {
            GameObject prefab = Main.netResource.GetPrefab("AlterHeadPanel");

            prefab = NGUITools.AddChild(GameObject.FindGameObjectWithTag("UIRoot"), prefab);
            alterHead = prefab.GetComponent<UiAlterHead>();


        }


        alterHead.SetInfo();
    }

	private void _toggleClick(GameObject obj)
	{
        if (Input.touchCount < 2)
        {
            Main.sound.PlayBtnAudio();
            // Every tab is restyled to the unselected look and every content page is hidden. Only
            // then is the clicked tab styled as selected, so exactly one ends up highlighted.
            for (int i = 0; i < togListeners.Length; i++)
            {
                _resetToggle(togListeners[i].gameObject);
            }

            for (int i = 0; i < toggleContents.Length; i++)
            {
                toggleContents[i].SetActive(false);
            }

            _toggleSelect(obj);
            // Tab names map to content pages as tabInfo to 0, tabMail to 1 and tabSetting to 2.
            // The depth changes reorder the two unselected tabs beneath the selected one, which
            // _toggleSelect set to depth 19. This needs at least three listeners and three content
            // pages.
            switch (obj.name)
            {
                case "tabInfo":
                    toggleContents[0].SetActive(true);
                    togListeners[1].GetComponent<UISprite>().depth = 18;
                    togListeners[2].GetComponent<UISprite>().depth = 17;
                    break;
                case "tabSetting":
                    toggleContents[2].SetActive(true);
                    togListeners[0].GetComponent<UISprite>().depth = 17;
                    togListeners[1].GetComponent<UISprite>().depth = 18;
                    break;
                case "tabMail":
                    toggleContents[1].SetActive(true);
                    togListeners[0].GetComponent<UISprite>().depth = 18;
                    togListeners[2].GetComponent<UISprite>().depth = 18;
                    break;
            }
        }
	}

	/// <summary>
	/// The unselected look is a 52-high sprite at local y 72.5. Its first child label is dark red
	/// with the gradient turned off.
	/// </summary>
	private void _resetToggle(GameObject objTog)
	{
        UISprite sprTog = objTog.GetComponent<UISprite>();
        sprTog.spriteName = "biaoqianan";
        sprTog.height = 52;
        Vector3 vec3 = objTog.transform.localPosition;
        objTog.transform.localPosition = new Vector3(vec3.x, 72.5f, 0f);
		UILabel label = objTog.transform.GetChild(0).GetComponent<UILabel>();
		label.applyGradient = false;
		label.color = new Color(0.29f, 0f, 0f);
	}

	/// <summary>
	/// The selected look is taller (60) and raised to y 79.64 so the tab stands out. Depth 19 draws
	/// it over its neighbours, and the label gets a red-to-black gradient over white.
	/// </summary>
	private void _toggleSelect(GameObject objTog)
	{
		UISprite sprTog = objTog.GetComponent<UISprite>();
        sprTog.spriteName = "biaoqian liang3";
        sprTog.height = 60;
        sprTog.depth = 19;
        Vector3 vec3 = objTog.transform.localPosition;
        objTog.transform.localPosition = new Vector3(vec3.x, 79.64f, 0f);
		UILabel label = objTog.transform.GetChild(0).GetComponent<UILabel>();
		label.applyGradient = true;
		label.color = Color.white;
		label.gradientTop = new Color(0.725f, 0f, 0f);
		label.gradientBottom = Color.black;
	}
	public void AddMail(MailHead[] mailHeads)
	{
		uiMail.AddMailItems(mailHeads);
	}

	public void ReadMail(string mailContent)
	{
		uiMail.ReadMail(mailContent);
	}

	public void AlterIcon(Texture texture)
	{
		playerIcon.mainTexture = texture;
	}
}
