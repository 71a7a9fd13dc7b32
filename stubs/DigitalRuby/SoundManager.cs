// Stand-in for DigitalRuby.SoundManagerNamespace: SoundManager keeps the sound and music volumes,
// and the managed play extensions play an AudioSource at those volumes. Music that starts is
// printed, as the output a player would hear. Looping sounds and music follow later volume
// changes, as the library's managed looping sources do, and a new music track stops the others.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.SoundManagerNamespace
{
    public static class SoundManager
    {
        static float soundVolume = 1f, musicVolume = 1f;
        internal static readonly Dictionary<AudioSource, (float volume, bool music)> looping = new Dictionary<AudioSource, (float, bool)>();
        public static float SoundVolume { get => soundVolume; set { soundVolume = value; Rescale(); } }
        public static float MusicVolume { get => musicVolume; set { musicVolume = value; Rescale(); } }
        static void Rescale()
        {
            foreach (var l in looping) l.Key.volume = l.Value.volume * (l.Value.music ? musicVolume : soundVolume);
        }
        internal static void Reset() { soundVolume = 1f; musicVolume = 1f; looping.Clear(); }
    }

    public static class SoundManagerExtensions
    {
        public static void PlayOneShotSoundManaged(this AudioSource source, AudioClip clip) =>
            source.PlayOneShot(clip, SoundManager.SoundVolume);

        public static void PlayLoopingSoundManaged(this AudioSource source) => source.PlayLoopingSoundManaged(1f);

        public static void PlayLoopingSoundManaged(this AudioSource source, float volume)
        {
            source.loop = true;
            SoundManager.looping[source] = (volume, false);
            source.volume = volume * SoundManager.SoundVolume;
            source.Play();
        }

        public static void PlayLoopingMusicManaged(this AudioSource source)
        {
            // Managed music plays one track at a time: the others stop.
            foreach (var l in SoundManager.looping)
                if (l.Value.music && l.Key != source) l.Key.Stop();
            source.loop = true;
            SoundManager.looping[source] = (1f, true);
            source.volume = SoundManager.MusicVolume;
            source.Play();
            Debug.Log("Music: " + source.name + (source.mute ? " (muted)" : ""));
        }
    }
}
