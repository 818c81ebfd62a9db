/*
 * Runs a timed scene that fails unless the player acts first. OnEnable starts a master sequence,
 * m_Tweener, that adds looping wind and sweat animations to m_Tweeners at 0, 2 and 6 s. At 10 s it
 * switches to the dizzy face and calls Failed. ControlClick with "1" kills the master so that
 * failure never fires, rewinds the loops, and starts a second wind loop. OnDisable kills every
 * tween, so enabling again starts over.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level2 : LevelBase
{
    public Image[] m_RolaAFaces;
    public Image[] m_Signs;
    public Image[] m_Winds;
    public Image[] m_Sweats;
    public Image[] m_Atmospheres;
    public ParticleSystem m_Particle;
    /// <summary>
    /// m_Tweeners holds the looping sequences made by the master and by ControlClick, indexed by
    /// the order they were added.
    /// </summary>
    private Sequence m_Tweener;
    private List<Sequence> m_Tweeners = new List<Sequence>();
    private void OnDisable()
    {
        // Clearing the list matters: OnEnable relies on the first sweat loop landing at index 1,
        // which only holds when the list starts empty.
        m_Tweener.Kill();
        for (int i = 0; i < m_Tweeners.Count; i++)
        {
            m_Tweeners[i].Kill();
        }
        m_Tweeners.Clear();
    }
    private void OnEnable()
    {
        m_Atmospheres[0].DOFade(0.2f, 10);
        m_Tweener = DOTween.Sequence().AppendCallback(() =>
        {
            // One wipe cycle: fill in 0.25 s, set fillOrigin to 0, drain in 0.25 s, pause 0.5 s,
            // set it back to 1, giving 1 s per loop, repeated forever.
            m_Tweeners.Add(DOTween.Sequence().Append(
                m_Winds[0].DOFillAmount(1f, 0.25f)).AppendCallback(() =>
                {
                    m_Winds[0].fillOrigin = 0;
                }).Append(
                m_Winds[0].DOFillAmount(0.0f, 0.25f)).AppendInterval(0.5f).AppendCallback(() =>
                {
                    m_Winds[0].fillOrigin = 1;
                }).SetLoops(-1)
            );
        }).AppendInterval(2f).AppendCallback(() =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_pant);
            m_RolaAFaces[0].enabled = true;
            m_Tweeners.Add(
            DOTween.Sequence().Append(
                m_Sweats[0].rectTransform.DOScale(Vector3.one, 0.25f)).Append(
                m_Sweats[0].DOFade(0f, 0.25f)).AppendInterval(0.5f).AppendCallback(() =>
                {
                    // Colour is reset to opaque white at the end of each pass so the fade plays
                    // again on the next loop.
                    m_Sweats[0].rectTransform.localScale = Vector3.one;
                    m_Sweats[0].color = Color.white;
                }).SetLoops(-1));
        }).AppendInterval(4f).AppendCallback(() =>
        {
            // Index 1 is the m_Sweats[0] loop because the wind loop was added first; Rewind sends
            // it to its start and pauses it, handing over to m_Sweats[1].
            m_Tweeners[1].Rewind();
            m_Tweeners.Add(
            DOTween.Sequence().AppendCallback(() =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_pant);
                }).Append(
                m_Sweats[1].rectTransform.DOScale(Vector3.one, 0.25f)).Append(
                m_Sweats[1].DOFade(0f, 0.25f)).AppendInterval(0.5f).AppendCallback(() =>
                {
                    m_Sweats[1].rectTransform.localScale = Vector3.one;
                    m_Sweats[1].color = Color.white;
                }).SetLoops(-1));
        }).AppendInterval(4f).AppendCallback(() =>
        {
            // Reached 10 s after enable (2 + 4 + 4) unless ControlClick has killed the master
            // first.
            SoundManager.Instance.StopEffect();
            SoundManager.Instance.PlayEffect(SoundName.effect_dizziness);
            m_RolaAFaces[0].enabled = false;
            m_RolaAFaces[2].enabled = true;
            MoveDragPanel(-1000, false, 0.1f);
            Failed(2f);
        });
    }
    public void ControlClick(string parameter)
    {
        // Any parameter other than "1" is ignored.
        if (!parameter.Equals("1"))
        {
            return;
        }
        m_StepNow = 1;
        SoundManager.Instance.PlayEffect(SoundName.effect_fengming);
        m_Atmospheres[0].DOKill();
        // Killing the master cancels the pending failure; the loops are rewound rather than
        // killed, so they stay in m_Tweeners for OnDisable to kill.
        m_Tweener.Kill();
        for (int i = 0; i < m_Tweeners.Count; i++)
        {
            m_Tweeners[i].Rewind();
        }
        m_Winds[0].enabled = false;
        m_Particle.Stop();
        Success(3f);
        LevelManager.Instance.CloseAllPop();
        MoveDragPanel(-1500, false, 0.1f);
        m_Signs[0].enabled = false;
        m_Signs[1].enabled = true;
        m_Atmospheres[0].DOFade(0f, 5f);
        m_Atmospheres[1].DOFade(0f, 5f);
        // Added to m_Tweeners so OnDisable also stops this endless loop.
        m_Tweeners.Add(DOTween.Sequence().Append(
            m_Winds[1].DOFillAmount(1f, 0.25f)).AppendCallback(() =>
            {
                m_Winds[1].fillOrigin = 0;
            }).Append(
            m_Winds[1].DOFillAmount(0.0f, 0.25f)).AppendInterval(0.5f).AppendCallback(() =>
            {
                m_Winds[1].fillOrigin = 1;
            }).SetLoops(-1));
        // One second later the face changes again and the panel moves back to -1000.
        CoroutineManager.Instance.DelayTime(1f, () =>
        {
            m_RolaAFaces[0].enabled = false;
            m_RolaAFaces[1].enabled = true;
            MoveDragPanel(-1000, false, 0.1f);
        });
    }
}
