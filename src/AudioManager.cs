/*
 * Plays sounds, UI sounds and music from three groups of AudioSources, each found under its own
 * container, with callers choosing a source by its position in the group. Awake fills the three
 * arrays, so every play or stop call depends on it having run first. setAudio stores two flags:
 * sound and UI playback check the sound flag, and music checks the music flag. It also sets the
 * SoundManager volumes and mutes the music sources. The SoundType overloads cast to int and
 * forward to the index versions.
 */
using DigitalRuby.SoundManagerNamespace;
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
    public Transform SoundAudioContainer;
    public Transform UiAudioContainer;
    public Transform MusicAudioContainer;
    /// <summary>
    /// Awake overwrites these arrays, so anything assigned in the inspector is replaced by the
    /// children found at startup.
    /// </summary>
    public AudioSource[] SoundAudioSources;
    public AudioSource[] UiAudioSources;
    public AudioSource[] MusicAudioSources;

    private bool soundEnabled = true;
    private bool musicEnabled = true;

    // Indexes into SoundAudioSources, UiAudioSources and MusicAudioSources. Other scripts pass the
    // free ones as plain numbers (sounds 7, 11, 12, 13, 15, 17; ui 0, 1, 2, 4, 6, 7).
    public enum SoundType { Fall = 0, Slide = 1, Attack = 2, Land = 3, Damage = 4, Death = 5, Bomb = 6, Collectable = 8, Powerup = 9, Hit = 10, Lightning = 14, Appear = 16 }
    public enum uiSounds { swoosh = 3 }
    public enum musics { mainTheme = 0 }

	// Use this for initialization
	void Awake () {
        // GetComponentsInChildren returns sources in hierarchy order, including one on the
        // container itself. Reordering children in the scene therefore changes which index plays
        // which clip.
        SoundAudioSources = SoundAudioContainer.GetComponentsInChildren<AudioSource>();
        UiAudioSources = UiAudioContainer.GetComponentsInChildren<AudioSource>();
        MusicAudioSources = MusicAudioContainer.GetComponentsInChildren<AudioSource>();
    }

    /// <summary>
    /// Only the flags stop new sounds. Sound sources that are already playing are neither muted nor
    /// stopped here.
    /// </summary>
    public void setAudio(bool sound,bool music){
		Debug.Log("Setting Sound/Music to: " + sound + "/" + music);
        SoundManager.SoundVolume = sound ? 1 : 0;
        SoundManager.MusicVolume = music ? 1 : 0;
        soundEnabled = sound;
        musicEnabled = music;

        // Muting keeps a music loop that is already running silent. The music flag alone would
        // only block new PlayMusic calls.
        foreach (AudioSource a in MusicAudioSources) {
            a.mute = !music;
        }
    }

    public void PlaySound(SoundType type)
    {
        PlaySound((int)type);
    }

    public void PlaySoundNotManaged(SoundType type)
    {
        PlaySoundNotManaged((int)type);
    }

    public void PlaySoundUntilStop(SoundType type)
    {
        PlaySoundUntilStop((int)type);
    }

    public void PlaySoundUntilStop(SoundType type, float volume, float pitch)
    {
        PlaySoundUntilStop((int)type, volume, pitch);
    }

    public void StopSound(SoundType type)
    {
        StopSound((int)type);
    }

    public void PlaySound(int index)
    {
        // With 3 sources, index 3 or higher returns without playing. A disabled sound flag also
        // returns.
        if (SoundAudioSources.Length <= index || !soundEnabled) return;

        SoundAudioSources[index].PlayOneShotSoundManaged(SoundAudioSources[index].clip);
    }

    public void PlaySoundNotManaged(int index)
    {
        if (SoundAudioSources.Length <= index || !soundEnabled) return;

        // Calls Unity's PlayOneShot directly instead of the SoundManager extension used by
        // PlaySound.
        SoundAudioSources[index].PlayOneShot(SoundAudioSources[index].clip);
    }

    public void PlaySoundUntilStop(int index)
    {
        if (SoundAudioSources.Length <= index || !soundEnabled) return;

        // Checking isPlaying lets callers call this every frame without restarting the loop.
        if(!SoundAudioSources[index].isPlaying)
        SoundAudioSources[index].PlayLoopingSoundManaged();
    }

    public void PlaySoundUntilStop(int index,float vol,float pitch)
    {
        if (SoundAudioSources.Length <= index || !soundEnabled) return;

        if (!SoundAudioSources[index].isPlaying)
            SoundAudioSources[index].PlayLoopingSoundManaged(vol);
        // Pitch and volume are applied on every call, even when the loop is already running.
        // Repeated calls can therefore steer a playing loop.
        if (SoundAudioSources[index].pitch!=pitch)
            SoundAudioSources[index].pitch = pitch;
        if (SoundAudioSources[index].volume != vol)
            SoundAudioSources[index].volume = vol;
    }

    /// <summary>
    /// Does not check the sound flag, so a loop can still be stopped after sound is turned off.
    /// </summary>
    public void StopSound(int index)
    {
        if(SoundAudioSources[index].isPlaying)
            SoundAudioSources[index].Stop();
    }

    public void PlayUiSound(int index)
    {
        if (UiAudioSources.Length <= index || !soundEnabled) return;

        UiAudioSources[index].PlayOneShotSoundManaged(UiAudioSources[index].clip);
    }

    public void PlayUiSoundUntilStop(int index)
    {
        if (UiAudioSources.Length <= index || !soundEnabled) return;

        if (!UiAudioSources[index].isPlaying)
            UiAudioSources[index].PlayLoopingSoundManaged();
    }

    public void StopUiSound(int index)
    {
        if (UiAudioSources[index].isPlaying)
            UiAudioSources[index].Stop();
    }

    public void PlayMusic(int index)
    {
        if (MusicAudioSources.Length <= index || !musicEnabled) return;

        // Skipping a source that is already playing keeps the track from restarting.
        // PlayMusicReset restarts it instead.
        if (MusicAudioSources[index].isPlaying)
            return;

        MusicAudioSources[index].PlayLoopingMusicManaged();
    }

    public void PlayMusicReset(int index)
    {
        if (MusicAudioSources.Length <= index || !musicEnabled) return;

        MusicAudioSources[index].PlayLoopingMusicManaged();
    }
}
