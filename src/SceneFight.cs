/// <summary>
/// PVP 战斗场景
/// </summary>
public class SceneFight : SceneBase
{
    public FightUi ui;
    public FightPvpController pvpController = new FightPvpController();

    protected override void Start()
    {
        base.Start();
        // Both scene registrations happen before ConnectStart, so Main.scene already points here
        // when the PVP controller begins.
        Main.scene.fight = this;
        Main.scene.currentScene = this;
        pvpController.ConnectStart();
    }
}
