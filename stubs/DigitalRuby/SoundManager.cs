// Stand-in for DigitalRuby.SoundManagerNamespace: SoundManager keeps the sound and music volumes,
// and the managed play extensions play an AudioSource at those volumes. Music that starts is
// printed, as the output a player would hear.
using UnityEngine;

namespace DigitalRuby.SoundManagerNamespace
{
    public static class SoundManager
    {
        public static float SoundVolume { get; set; } = 1f;
        public static float MusicVolume { get; set; } = 1f;
        internal static void Reset() { SoundVolume = 1f; MusicVolume = 1f; }
    }

    public static class SoundManagerExtensions
    {
        public static void PlayOneShotSoundManaged(this AudioSource source, AudioClip clip) =>
            source.PlayOneShot(clip, SoundManager.SoundVolume);

        public static void PlayLoopingSoundManaged(this AudioSource source) => source.PlayLoopingSoundManaged(1f);

        public static void PlayLoopingSoundManaged(this AudioSource source, float volume)
        {
            source.loop = true;
            source.volume = volume * SoundManager.SoundVolume;
            source.Play();
        }

        public static void PlayLoopingMusicManaged(this AudioSource source)
        {
            source.loop = true;
            source.volume = SoundManager.MusicVolume;
            source.Play();
            Debug.Log("Music: " + source.name + (source.mute ? " (muted)" : ""));
        }
    }
}
