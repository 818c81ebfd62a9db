// Stand-in of Unity (UnityEngine): AudioSource, AudioListener (state only, no sound). Not Unity's code; written from the game's calls.

namespace UnityEngine
{
    /// <summary>Plays nothing: keeps clip, volume, mute, loop and whether it was told to play.</summary>
    public class AudioSource : Behaviour
    {
        float m_Volume = 1f, m_Pitch = 1f;
        bool m_Playing;

        public AudioClip clip { get; set; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying => m_Playing && clip != null;

        public void Play() { m_Playing = clip != null; }
        public void Play(ulong delay) => Play();
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
        public void UnPause() { m_Playing = clip != null; }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
