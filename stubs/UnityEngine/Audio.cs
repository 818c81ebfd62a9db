// Stand-in of Unity (UnityEngine): AudioSource, AudioListener (state only, no sound). Not Unity's code; written from the game's calls.

namespace UnityEngine
{
    /// <summary>Plays nothing: keeps clip, volume, mute, loop and whether it was told to play.</summary>
    public class AudioSource : Behaviour
    {
        float m_Volume = 1f;
        bool m_Playing;

        public AudioClip clip { get; set; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying => m_Playing && clip != null;

        public void Play() { m_Playing = clip != null; }
        public void Stop() { m_Playing = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AudioListener : Behaviour
    {
    }
}
