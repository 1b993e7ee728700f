/*
 * Shows progress while configuration tables load. Start registers the scene, resets the bar to
 * zero and asks Main.monoTool to load the config list. The loader can then report back through
 * SetProgress.
 */
using UnityEngine;

/// <summary>
/// 加载配置表的场景
/// </summary>
public class SceneLoading : SceneBase
{
    public UILabel LabProgress;
    public UISlider SliderProgress;

    protected override void Start()
    {
        base.Start();

        Main.scene.loading = this;
        Main.scene.currentScene = this;
        SetProgress(0f);
        Main.monoTool.LoadingConfigList();
    }

    /// <summary>
    /// _progress is a fraction from 0 to 1. The label truncates it to a whole percent, so 0.456
    /// shows "45%" and 1 shows "100%".
    /// </summary>
    public void SetProgress(float _progress)
    {
        SliderProgress.value = _progress;
        LabProgress.text = string.Format("{0}%", (int)(_progress * 100));
        Debug.Log("配置表加载 " + LabProgress.text);
    }
}
