/*
 * Plays game audio through the AudioSources on Main.monoTool: index 0 carries sound effects and
 * index 1 carries looping background music, so at least two sources must exist. Clips load by name
 * from Resources under Sound/. Each channel is switched on or off through its source's enabled
 * flag, which is saved to PlayerPrefs as the string True or False and restored by SoundOpen when
 * the manager is built.
 */
using UnityEngine;

public class SoundManager {
	const string soundLoad ="Sound/";
	AudioSource [] audioSources;
	AudioClip clip ;
    public SoundManager() {
        Init();
    }
    void Init() {
        audioSources = Main.monoTool.GetComponents<AudioSource>();
        SoundOpen();
    }
    public void Destroy() {
    }
    public void SetBGMVol (float _vol) {
        AudioSource _bgMusicAudio = audioSources[1];
        _bgMusicAudio.volume = _vol;
    }
    /// <summary>
    /// Resets the volume to 1 and loads a track only when its name differs from the current clip,
    /// so asking again for the track that is playing neither reloads nor restarts it; a missing
    /// resource leaves the old track playing.
    /// </summary>
    public void Play(string soundName) {
        AudioSource _bgMusicAudio = audioSources[1];
        _bgMusicAudio.volume = 1;
        if (!soundName.Equals(_bgMusicAudio.clip.name)) {
            clip = Resources.Load(soundLoad + soundName) as AudioClip;
            if (clip != null) {
                _bgMusicAudio.clip = clip;
                _bgMusicAudio.loop = true;
                _bgMusicAudio.Play();
            }
        }
    }
    //停止播放背景音乐
    public void StopBgMusic() {
        AudioSource _bgMusicAudio = audioSources[1];
        _bgMusicAudio.Stop();
    }
    
    /// <summary>
    /// PlayOneShot lets several effects overlap on source 0 without replacing its clip.
    /// </summary>
    public void PlayAudio(string audioName) {
        AudioSource _audio = audioSources[0];
        clip = Resources.Load(soundLoad + audioName) as AudioClip;
        if (clip != null) {
            _audio.PlayOneShot(clip);
        }
    }
    /// <summary>
    /// Returns the clip length in seconds, or 0 when the resource is not found.
    /// </summary>
    public float PlayAudioAndGetLength(string audioName) {
        AudioSource _audio = audioSources[0];
        clip = Resources.Load(soundLoad + audioName) as AudioClip;
        if (clip != null) {
            _audio.PlayOneShot(clip);
            return clip.length;
        }
        return 0;
    }
    public void PlayBtnAudio() {
        string audioName = "ButtonUp";
        AudioSource _audio = audioSources[0];
        clip = Resources.Load(soundLoad + audioName) as AudioClip;
        if (clip != null) {
            _audio.PlayOneShot(clip);
        }
    }
    /// <summary>
    /// special is clamped to 0..5 and shifted by one: 7 becomes 5 and loads Cascade6, while -2
    /// becomes 0 and loads Cascade1.
    /// </summary>
    public void PlayGemDestory(int special = 0) {
        if(special > 5){
            special = 5;
        }else if(special < 0){
            special = 0;
        }
        string audioName = "Cascade" + (special + 1).ToString();
        AudioSource _audio = audioSources[0];
        clip = Resources.Load(soundLoad + audioName) as AudioClip;
        if (clip != null) {
            // Only this effect takes over source 0's clip, so a new cascade cuts off the previous one.
            _audio.clip = clip;
            _audio.Play();
        }
    }
    /// <summary>
    /// A missing key defaults to True, so both channels start on.
    /// </summary>
    public void SoundOpen() {
        bool isON = bool.Parse(PlayerPrefs.GetString("Music", "True"));
        audioSources[1].enabled = isON;
        isON = bool.Parse(PlayerPrefs.GetString("Sound", "True"));
        audioSources[0].enabled = isON;
    }
    public bool GetIsOpen(bool isMusic) {
        if (isMusic) {
            return audioSources[1].enabled;
        } else {
            return audioSources[0].enabled;
        }
    }
    public void SetSoundEnable(bool isEnable,bool isMusic) {
        if (isMusic) {
            audioSources[1].enabled = isEnable;
            PlayerPrefs.SetString("Music", isEnable.ToString());
        } else {
            audioSources[0].enabled = isEnable;
            PlayerPrefs.SetString("Sound", isEnable.ToString());
        }
    }
}
