using System.Collections;

/// <summary>
/// 关卡场景 (装备掉落提示的查看按钮)：主界面，关卡页选在 Main.data.character.sceneChapterBattleID 那一关，同关卡列表里选它
/// </summary>
public class SceneChapter : SceneUi
{
    protected override void Start()
    {
        base.Start();
        StartCoroutine(_chooseStage());
    }

    // 关卡页自己的 Start 会先选当前关，等一帧再选
    private IEnumerator _chooseStage()
    {
        yield return null;
        pagePve.StageList.SetBattleId(Main.data.character.sceneChapterBattleID);
    }
}
