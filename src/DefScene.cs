public class DefScene
{
    /// <summary>
    /// 场景状态, 每个状态对应一个 Unity 场景 (SceneManager.ChangeSceneState)
    /// </summary>
    public enum SceneState
    {
        LOGIN, LOADING, CHARACTER, FIGHT, INDEX, HERO, CHAPTER, BAG, SKILL, FORGE, EQUIP, TASK, PVP, UI, PVE
    }
}
