/*
 * Plays background music and sound effects through two AudioSources, which Init adds to
 * GameManager's object along with an AudioListener. Init must therefore run before any play or
 * volume call. Clips are loaded from the sounds bundle by enum name on first use and cached, and
 * music and effects share that one cache. Starting volume comes from the saved sound setting: full
 * when sound is on, silent when it is off.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    #region Private Fields

    private static SoundManager m_Instance;

    public AudioListener m_AudioListener;
    public AudioSource m_ASBGM;
    public AudioSource m_ASEffect;

    /// <summary>
    /// 音效缓存
    /// </summary>
    private Dictionary<SoundName, AudioClip> m_ACDic = new Dictionary<SoundName, AudioClip>();


    #endregion Private Fields

    #region Public Properties

    /// <summary>
    /// 实例
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
            }
            return m_Instance;
        }
    }

    #endregion Public Properties

    #region Public Methods

    public void Init()
    {
        m_AudioListener = gameObject.AddComponent<AudioListener>();
        m_ASBGM = gameObject.AddComponent<AudioSource>();
        m_ASEffect = gameObject.AddComponent<AudioSource>();
        // Only the music source loops. Effects use PlayOneShot, so several effects can overlap on
        // one source.
        m_ASBGM.loop = true;
        m_ASEffect.playOnAwake = m_ASBGM.playOnAwake = false;
        m_ASEffect.volume = m_ASBGM.volume = GameDataManager.IsSoundOn ? 1 : 0;
    }

    /// <summary>
    /// 调节BGM大小
    /// </summary>
    public void SetVolumeBGM(float value)
    {
        m_ASBGM.volume = value;
    }

    /// <summary>
    /// 调节音效大小
    /// </summary>
    public void SetVolumeEffect(float value)
    {
        m_ASEffect.volume = value;
    }

    /// <summary>
    /// 播放BGM音效
    /// </summary>
    public void PlayBGM(SoundName soundName)
    {
        if (!m_ACDic.TryGetValue(soundName, out var m_Clip))
        {
            m_Clip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, soundName.ToString());
            m_ACDic.Add(soundName, m_Clip);
        }
        // Asking for the clip that is already playing returns without restarting it. In every
        // other case the clip is assigned and played from the start.
        if (m_ASBGM.isPlaying)
        {
            if (m_ASBGM.clip == m_Clip)
            {
                return;
            }
            m_ASBGM.clip = m_Clip;
            m_ASBGM.Play();
        }
        else
        {
            m_ASBGM.clip = m_Clip;
            m_ASBGM.Play();
        }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlayEffect(SoundName soundName, float volumeScale = 1f)
    {
        if (!m_ACDic.TryGetValue(soundName, out var m_Clip))
        {
            m_Clip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, soundName.ToString());
            m_ACDic.Add(soundName, m_Clip);
        }
        // volumeScale multiplies the effect source's volume, so with sound off (volume 0) effects
        // stay silent whatever scale is passed.
        m_ASEffect.PlayOneShot(m_Clip, volumeScale);
    }

    public void PlayEffect(string soundName)
    {
        // The string must match a SoundName member exactly, otherwise Enum.Parse throws.
        PlayEffect((SoundName)System.Enum.Parse(typeof(SoundName), soundName));
    }

    /// <summary>
    /// 停止播放音效
    /// </summary>
    public void StopEffect()
    {
        m_ASEffect.Stop();
    }

    /// <summary>
    /// 停止播放背景音乐
    /// </summary>
    public void StopBGM()
    {
        m_ASBGM.Stop();
    }

    public void Mute(bool IsMute)
    {
        m_ASBGM.mute = m_ASEffect.mute = IsMute;
    }

    public void SetSoundScale(int value)
    {
        // Takes an int volume, where 1 is full and 0 is silent, and applies it to both sources.
        m_ASBGM.volume = m_ASEffect.volume = value;
    }

    #endregion Public Methods

}
