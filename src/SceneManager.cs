/*
 * Holds the login, loading, fight, UI and PVE scenes and ticks each one that is set on every Run
 * call. ChangeSceneState switches Unity levels. It first sets the background music and the
 * screen-sleep policy for the target state, then records whether the fight scene was current.
 * After that, DelAllScene tears down every held scene and Application.LoadLevel loads the level by
 * name. Destroy does the same teardown without loading anything.
 */
using UnityEngine;

public class SceneManager
{
	public SceneLogin login;
	public SceneLoading loading;
	public SceneFight fight;
	public SceneUi ui;
	public SceneFightPVE fightPVE;

	public SceneBase currentScene;
	public DefScene.SceneState LastScene;

	public SceneManager ()
	{
		Init ();
	}

	/// <summary>
	/// 初始化
	/// </summary>
	private void Init ()
	{
	}

	/// <summary>
	/// 销毁
	/// </summary>
	public void Destroy ()
	{
		DelAllScene ();
	}

	/// <summary>
	/// 执行
	/// </summary>
	public void Run (float _time)
	{
		// Scenes are ticked in a fixed order: login, loading, fight, ui, then fightPVE. A null
		// field is skipped.
		if (login != null) {
			login.Run (_time);
		}
		
		if (loading != null) {
			loading.Run (_time);
		}
		
		if (fight != null) {
			fight.Run (_time);
		}
		
		if (ui != null) {
			ui.Run (_time);
		}
		if (fightPVE != null) {
			fightPVE.Run (_time);
		}
	}

	/// <summary>
	/// 删除所有场景
	/// </summary>
	private void DelAllScene ()
	{
		// Each scene's Destroy runs before its field is cleared, so a later Run or DelAllScene
		// skips it.
		if (login != null) {
			login.Destroy ();
			login = null;
		}
		
		if (loading != null) {
			loading.Destroy ();
			loading = null;
		}
		
		if (fight != null) {
			fight.Destroy ();
			fight = null;
		}
		if (ui != null) {
			ui.Destroy ();
			ui = null;
		}
		if (fightPVE != null) {
			fightPVE.Destroy ();
			fightPVE = null;
		}
		currentScene = null;
	}

	/// <summary>
	/// Changes the state of the scene.
	/// </summary>
	/// <param name="_state">The scene state to change to.</param>
	public void ChangeSceneState (DefScene.SceneState _state)
	{
		//开启音乐
		if (_state == DefScene.SceneState.FIGHT) {
			// FIGHT and PVE get their own track at half BGM volume. Every other state plays the ui
			// track and leaves the volume as it was.
			Main.sound.Play ("pvp");
			Main.sound.SetBGMVol (0.5f);
			// Battles keep the screen awake; the last branch hands sleep control back to the system for
			// every other state.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		} else if (_state == DefScene.SceneState.PVE) {
			Main.sound.Play ("pve");
			Main.sound.SetBGMVol (0.5f);
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		} else {
			Main.sound.Play ("ui");
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}

		//判断当前场景
		if (Main.scene.currentScene == fight)
			LastScene = DefScene.SceneState.FIGHT;
		else
			LastScene = DefScene.SceneState.PVE;
		
		// Entering LOGIN calls Destroy on the old ConfigManager and builds fresh config and data
		// managers before the Login level loads.
		if (_state == DefScene.SceneState.LOGIN) {
			if (Main.config != null) {
				Main.config.Destroy ();
				Main.config = null;
			}
			Main.config = new ConfigManager ();
			Main.data = new DataManager ();
			OpScene ("Login");
		} else if (_state == DefScene.SceneState.LOADING) {
			OpScene ("Loading");
		} else if (_state == DefScene.SceneState.CHARACTER) {
			OpScene ("Character");
		} else if (_state == DefScene.SceneState.FIGHT) {
			OpScene ("Fight");
		} else if (_state == DefScene.SceneState.INDEX) {
			OpScene ("Index");
		} else if (_state == DefScene.SceneState.HERO) {
			OpScene ("Hero");
		} else if (_state == DefScene.SceneState.CHAPTER) {
			OpScene ("Chapter");
		} else if (_state == DefScene.SceneState.BAG) {
			OpScene ("Bag");
		} else if (_state == DefScene.SceneState.SKILL) {
			OpScene ("Skill");
		} else if (_state == DefScene.SceneState.FORGE) {
			OpScene ("Forge");
		} else if (_state == DefScene.SceneState.EQUIP) {
			OpScene ("Equip");
		} else if (_state == DefScene.SceneState.TASK) {
			OpScene ("Task");
		} else if (_state == DefScene.SceneState.PVP) {
			OpScene ("PVP");
		} else if (_state == DefScene.SceneState.UI) {
			OpScene ("UI");
		} else if (_state == DefScene.SceneState.PVE) {
			// PVE maps to the FightPVE level. A state that matches none of these branches still
			// changes music and sleep but loads no level.
			OpScene ("FightPVE");
		}
	}

	/// <summary>
	/// Ops the scene.
	/// </summary>
	/// <param name="_sceneName">Scene name.</param>
	private void OpScene (string _sceneName)
	{
		// Held scenes are cleared first, so Run stops ticking them while the new level loads.
		DelAllScene ();
		Application.LoadLevel (_sceneName);
	}
}
