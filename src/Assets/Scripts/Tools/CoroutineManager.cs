/*
 * Runs delayed or repeated callbacks as coroutines on GameManager's object. Each public method
 * starts a coroutine and, when given a non-empty key, records it so that a later call with the
 * same key, or Remove, can stop it. A keyed coroutine removes its own entry after its last
 * callback. Keys therefore identify one pending task each, and reusing a key cancels the earlier
 * task.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 协程管理
/// </summary>
public class CoroutineManager : MonoBehaviour
{

    #region Private Fields

    private static CoroutineManager m_Instance;

    /// <summary>
    /// Holds only keyed coroutines that are still running; unkeyed ones cannot be stopped through
    /// this class.
    /// </summary>
    private Dictionary<string, Coroutine> m_CoroutineDic = new Dictionary<string, Coroutine>();

    #endregion Private Fields

    #region Public Properties

    /// <summary>
    /// 实例
    /// </summary>
    public static CoroutineManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
            }
            return m_Instance;
        }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// 移除
    /// </summary>
    public void Remove(string key)
    {
        Coroutine m_Coroutine;
        if (m_CoroutineDic.TryGetValue(key, out m_Coroutine))
        {
            // Stopping before removing means the callback of a cancelled task never runs.
            StopCoroutine(m_Coroutine);
            m_CoroutineDic.Remove(key);
        }
    }

    /// <summary>
    /// 延时连续执行
    /// </summary>
    /// <param name="interval">间隔</param>
    /// <param name="times">次数</param>
    /// <param name="callBack">回调</param>
    /// <param name="key">协程唯一ID</param>
    public void Repeat(float interval, int times, System.Action callBack, string key = null)
    {
        var m_Coroutine = StartCoroutine(RepeatCoroutine(interval, times, callBack, key));
        if (!string.IsNullOrEmpty(key))
        {
            // Removing the old entry first stops the task being replaced and keeps Add from
            // throwing on a duplicate key.
            Remove(key);
            m_CoroutineDic.Add(key, m_Coroutine);
        }
    }

    /// <summary>
    /// 延时1帧
    /// </summary>
    /// <param name="key">协程唯一ID</param>
    public void DelayFrame(System.Action callBack, string key = null)
    {
        var m_Coroutine = StartCoroutine(DelayFrameCoroutine(callBack, key));
        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, m_Coroutine);
        }
    }

    /// <summary>
    /// 延时
    /// </summary>
    /// <param name="key">协程唯一ID</param>
    public void DelayTime(float delayTime, System.Action callBack, string key = null)
    {
        var m_Coroutine = StartCoroutine(DelayTimeCoroutine(delayTime, callBack, key));
        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, m_Coroutine);
        }
    }

    public void DelayRealTime(float delayRealTime, System.Action callBack, string key = null)
    {
        var m_Coroutine = StartCoroutine(DelayRealTimeCoroutine(delayRealTime, callBack, key));
        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, m_Coroutine);
        }
    }

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// 延时1帧协程
    /// </summary>
    private IEnumerator DelayFrameCoroutine(System.Action callBack, string key)
    {
        // yield return null resumes on the next frame, so the callback runs one frame later.
        yield return null;
        callBack();
        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }
    }

    /// <summary>
    /// 延时协程
    /// </summary>
    private IEnumerator DelayTimeCoroutine(float delayTime, System.Action callBack, string key)
    {
        // WaitForSeconds uses scaled time, so setting Time.timeScale to 0 holds the callback back;
        // DelayRealTime uses unscaled time instead.
        yield return new WaitForSeconds(delayTime);
        callBack();
        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }
    }

    /// <summary>
    /// 视频播放时需要使用的计时器
    /// </summary>
    private IEnumerator DelayRealTimeCoroutine(float delayTime, System.Action callBack, string key)
    {
        // Unscaled time keeps counting while Time.timeScale is 0, so a 3-second delay still fires
        // after 3 real seconds during a pause.
        yield return new WaitForSecondsRealtime(delayTime);
        callBack();
        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }
    }

    /// <summary>
    /// 延时连续执行协程
    /// </summary>
    private IEnumerator RepeatCoroutine(float interval, int times, System.Action callBack, string key)
    {
        // Waits before each call, so times 3 with interval 0.5 fires at 0.5, 1.0 and 1.5 seconds.
        // A times value of 0 or less calls nothing.
        for (int i = 0; i < times; i++)
        {
            yield return new WaitForSeconds(interval);
            callBack();
        }
        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }
    }

    #endregion Private Methods

}
