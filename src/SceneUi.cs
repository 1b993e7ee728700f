/*
 * Main menu scene holding the pages, top bar and popup tips. Start registers it in Main.scene as
 * both ui and currentScene. Run passes each frame's time to the PVE, PVP, shop and friends pages
 * in that order. Destroy tears down the inherited cmd.
 */
using UnityEngine;

/// <summary>
/// 主界面场景: 页面、顶栏和各弹出提示
/// </summary>
public class SceneUi : SceneBase
{
    public GameObject uiRoot;
    public UiTopBar topBar;
    public UiPagePve pagePve;
    public UiPagePvp pagePvp;
    public UiPageShop pageShop;
    public UiPageFriends pageFriends;
    public UiPersonalInfo PersonalInfo;
    public UiPlayerInfo playerInfo;
    public UiSkillCarryTip SkillCarryTip;
    public UiSkillInfoTip SkillInfoTip;
    public UiEquipInfoTip EquipInfoTip;
    public UiGoLocation GoCharge;
    public UiGetItem GetItem;

    protected override void Start()
    {
        base.Start();
        Main.scene.ui = this;
        Main.scene.currentScene = this;
    }

    /// <summary>
    /// All four page references must be set on the scene object, because each is called every frame
    /// without a null check.
    /// </summary>
    public override void Run(float _time)
    {
        pagePve.Run(_time);
        pagePvp.Run(_time);
        pageShop.Run(_time);
        pageFriends.Run(_time);
    }

    public override void Destroy()
    {
        cmd.Destroy();
    }
}
