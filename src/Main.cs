/*
 * Engine entry point. Awake keeps the object across scene loads, attaches helper components and
 * two audio sources, and creates the managers as static fields. Start enters the login scene.
 * Update advances the scene and then drains network events each frame. OnDestroy closes the
 * connection and tears the managers down.
 */
using UnityEngine;

/// <summary>
/// 游戏入口: 引擎启动的组件, 创建各个管理器并驱动每帧的逻辑
/// </summary>
public class Main : MonoBehaviour
{
    public static SceneManager scene;
    public static ConfigManager config;
    public static DataManager data;
    public static MonoTool monoTool;
    public static NetResource netResource;
    public static CmdManager cmd;
    public static SoundManager sound;
    public static UiTips tips;
    public static LoadingConfig loading;
    public static NetService net;
    public static GuideManager guide;
    public static VersionManager version;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // 原生SDK的消息发到这个物体上的MonoTool
        monoTool = gameObject.AddComponent<MonoTool>();
        tips = gameObject.AddComponent<UiTips>();
        // 0 音效, 1 背景音乐(SoundManager.Play 要读当前曲目的名字)
        gameObject.AddComponent<AudioSource>();
        // The second source loops the clip loaded from Resources and starts playing immediately.
        AudioSource music = gameObject.AddComponent<AudioSource>();
        music.clip = Resources.Load("Sound/ui") as AudioClip;
        music.loop = true;
        music.Play();

        version = new VersionManager();
        net = new NetService();
        netResource = new NetResource();
        loading = new LoadingConfig();
        cmd = new CmdManager();
        guide = new GuideManager();
        scene = new SceneManager();
        sound = new SoundManager();
    }

    void Start()
    {
        scene.ChangeSceneState(DefScene.SceneState.LOGIN);
    }

    void Update()
    {
        scene.Run(Time.deltaTime);
        // This runs after the scene step, so actions queued by the network this frame see the
        // scene already updated.
        net.Update();
    }

    void OnDestroy()
    {
        net.Close();
        scene.Destroy();
        // data is not assigned in Awake, so it may still be null when the object is destroyed.
        if (data != null)
        {
            data.Destroy();
        }
        sound.Destroy();
        version.Destroy();
    }
}
