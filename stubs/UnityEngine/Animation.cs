// Stand-in of Unity (UnityEngine): Animation, AnimationState, ParticleSystem (state only, nothing moves). Not Unity's code; written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        public string name { get; set; }
        public float speed { get; set; } = 1f;
        public float normalizedTime { get; set; }
        public float length { get; set; } = 1f;
    }

    /// <summary>Keeps its clip and the clip's states. Play marks it playing for one clip length of game time (blank clips: 1 s), or until Stop.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        AnimationState m_Playing;
        float m_PlayStart;

        public AnimationClip clip { get; set; }

        public AnimationState this[string name] => State(name);

        AnimationState State(string name)
        {
            name = name ?? "";
            if (!m_States.TryGetValue(name, out var s))
            {
                var c = clip != null && clip.name == name ? clip : null;
                m_States[name] = s = new AnimationState { name = name, length = c != null ? c.length : 1f };
            }
            return s;
        }

        public bool isPlaying => m_Playing != null && Time.time - m_PlayStart < m_Playing.length / System.Math.Max(System.Math.Abs(m_Playing.speed), 0.0001f);

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string animation)
        {
            m_Playing = State(animation);
            m_PlayStart = Time.time;
            return true;
        }
        public void Stop() { m_Playing = null; }
    }

    /// <summary>Shows no particles: playing / stopped state only (plays from the start, as playOnAwake does by default).</summary>
    public class ParticleSystem : Component
    {
        bool m_Playing = true;
        public bool isPlaying => m_Playing;
        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
    }
}
