/*
 * Sets up a PVE battle scene and then hands each frame to its controller. Start creates an effect
 * layer and then the data, grid, gem, delete, play model, effect, player, buff, controller, AI,
 * skill and network parts as fresh objects. It lays out the gems, applies equipment checks,
 * prepares skill UI and starts the controller. Run forwards frame time to that controller.
 */
using UnityEngine;

/// <summary>
/// PVE 战斗场景：建立各部分、布珠、装备 buff，然后由控制器推进回合
/// </summary>
public class SceneFightPVE : SceneBase
{
    public PVEData data;
    public PVEGrid grid;
    public PVEGem gem;
    public PVEDelete delete;
    public PVEPlayModel playModel;
    public PVEEffect effect;
    public PVEPlayer player;
    public PVEBuff buff;
    public PVEController controller;
    public PVEAi ai;
    public PVESkill skill;
    public PVERes res;
    /// <summary>
    /// ui is not created in Start; it must be assigned on the scene object, since InitSkill below
    /// is called on it.
    /// </summary>
    public PVEUi ui;
    public PVENetController netController;
    public UiInviteDialog inviteDia;

    protected override void Start()
    {
        base.Start();
        Main.scene.fightPVE = this;
        Main.scene.currentScene = this;
        // PVESkillBuffEffectCasting 建立时就找 EffectLayer
        new GameObject("EffectLayer").transform.parent = transform;
        // All parts are constructed before any of them is initialized, so InitGem, the equipment
        // check and controller.Start below can reach the others already assigned.
        data = new PVEData();
        grid = new PVEGrid(transform);
        gem = new PVEGem();
        delete = new PVEDelete();
        playModel = new PVEPlayModel();
        effect = new PVEEffect();
        player = new PVEPlayer();
        buff = new PVEBuff();
        controller = new PVEController();
        ai = new PVEAi();
        skill = new PVESkill();
        netController = new PVENetController();
        // Gems are laid out before the equipment check and before the controller starts running
        // rounds.
        gem.InitGem();
        new PVEEquip().Check();
        ui.InitSkill();
        controller.Start();
    }

    public override void Run(float _time)
    {
        controller.Run(_time);
    }
}
