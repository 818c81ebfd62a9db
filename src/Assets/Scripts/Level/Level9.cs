/*
 * Runs a level scene built from three DOTween sequences: a looping apple-shaking animation, and
 * two alternative crossings of the m_RoleB[1] rect (a hopping jump or a straight slide) that carry
 * it to x 1830 and back. SwitchClick is the main driver. Each click toggles the dark mask and
 * plays the active crossing forward or backwards. The m_SetSoap flag picks the slide over the
 * jump, and m_SetBananaPeer decides whether a slip mid-crossing ends the level with Failed (jump)
 * or Success (slide). Sequences are rebuilt in OnEnable and killed in OnDisable, so every field
 * that holds one is valid only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Level9 : LevelBase
{
    public Image[] m_RoleB;
    public Image m_RoleHand;
    public Image[] m_Apples;
    public Image[] m_ApplePeers;
    public Image[] m_Switchs;
    public Image m_DarkMask;
    public Image[] m_Shoes;
    /// <summary>
    /// Built with SetLoops(5), so its OnComplete, which swaps the apple images and calls Failed,
    /// fires only after the fifth shake-and-peel cycle unless EatBanana or SwitchClick pauses it
    /// first.
    /// </summary>
    Sequence m_AppleTweener;
    Sequence m_JumpTweener;
    Sequence m_SliderTweener;
    /// <summary>
    /// Index of the next m_ApplePeers image to drop; it advances once per apple loop.
    /// </summary>
    int m_PeerIndex;
    /// <summary>
    /// Counts every SwitchClick; the fourth click ends the level.
    /// </summary>
    int m_SwitchTimes;
    /// <summary>
    /// Set by SetL9BananaPeer and read at the mid-point callbacks of both crossings.
    /// </summary>
    bool m_SetBananaPeer;
    /// <summary>
    /// Set by SetL9Soap; when true, SwitchClick drives m_SliderTweener instead of m_JumpTweener.
    /// </summary>
    bool m_SetSoap;
    /// <summary>
    /// Kills all three sequences so none of their callbacks run against a disabled level; OnEnable
    /// creates fresh ones.
    /// </summary>
    private void OnDisable()
    {
        m_AppleTweener.Kill();
        m_JumpTweener.Kill();
        m_SliderTweener.Kill();
    }
    // Use this for initialization
    void OnEnable()
    {
        // One cycle: wait 1 s, shake the hand ±10° on z twice (yoyo), play a sound, then drop the
        // next peel. The peel lands at a random point within 50 px of (-18, -350), e.g.
        // Random.Range giving 20 and -30 yields (2, -380).
        m_AppleTweener = DOTween.Sequence().AppendInterval(1f).Append(m_RoleHand.rectTransform.DOShakeRotation(1f, new Vector3(0, 0, 10), 10, 90f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_xiaopi);
        })).AppendCallback(() =>
        {
            m_ApplePeers[m_PeerIndex].enabled = true;
            m_ApplePeers[m_PeerIndex].rectTransform.DOJumpAnchorPos(new Vector2(-18 + Random.Range(-50,50), -350 + Random.Range(-50, 50)), 200, 1, 1f);
            m_PeerIndex++;
        }).OnComplete(() =>
        {
            // Reached only after all five loops finish uninterrupted.
            m_Apples[0].enabled = false;
            m_Apples[1].enabled = true;
            Failed();
            MoveDragPanel(-1200, false,0.1f);
        }).SetLoops(5);

        // Five hops of height 100 over 2.5 s to (1830, -12.5), with linear easing.
        // SetAutoKill(false) keeps the sequence alive after it ends, so it can be played backwards
        // and forwards repeatedly.
        m_JumpTweener = m_RoleB[1].rectTransform.DOJumpAnchorPos(new Vector2(1830f, -12.5f), 100, 5, 2.5f).InsertCallback(0.5f, () =>
         {
             SoundManager.Instance.PlayEffect(SoundName.effect_jump);
         }).InsertCallback(1, () =>
          {
              SoundManager.Instance.PlayEffect(SoundName.effect_jump);
          }).InsertCallback(2, () =>
          {
              SoundManager.Instance.PlayEffect(SoundName.effect_jump);
          }).InsertCallback(1.5f, () =>
           {
               // At 1.5 s the character is partway across. With a peel placed, the level fails,
               // the hop pauses and the rect spins localScale.x × 720°, two full turns whose sign
               // follows facing. After the 0.5 s spin it resumes in the direction it faces.
               if (m_SetBananaPeer)
               {
                   Failed();
                   m_JumpTweener.Pause();
                   MoveDragPanel(-m_RoleB[1].rectTransform.anchoredPosition.x, false,0.1f);
                   SoundManager.Instance.PlayEffect(SoundName.effect_banana);
                   m_Switchs[2].raycastTarget = false;
                   m_RoleB[1].rectTransform.DORotate(new Vector3(0, 0, m_RoleB[1].rectTransform.localScale.x * 720f), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear);

                   CoroutineManager.Instance.DelayTime(0.5f, () =>
                   {
                       if (m_RoleB[1].rectTransform.localScale.x > 0)
                       {
                           m_JumpTweener.PlayForward();
                       }
                       else
                       {
                           m_JumpTweener.PlayBackwards();
                       }

                   });
               }
               else
               {
                   SoundManager.Instance.PlayEffect(SoundName.effect_jump);
               }
           }).OnComplete(() =>
           {
               // Reaching the far end turns the light back on: the switch image 1 and m_RoleB[2]
               // are shown and the walking image is hidden.
               m_Switchs[2].raycastTarget = m_RoleB[1].enabled = m_DarkMask.enabled = false;
               m_Switchs[1].enabled = m_RoleB[2].enabled = true;

               SoundManager.Instance.PlayEffect(SoundName.effect_switch);


               // While the loading background blocks raycasts, the character stays at the far end
               // and is not sent back.
               if (UIRoot.Instance.m_LoadingBg.raycastTarget)
               {
                   return;
               }

               // After 1 s it turns to face left (scale x -1) and replays the hop backwards;
               // OnRewind fires on arrival.
               CoroutineManager.Instance.DelayTime(1, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_jump);
                    m_RoleB[1].rectTransform.localScale = new Vector3(-1, 1, 1);
                    m_JumpTweener.PlayBackwards();
                    m_Switchs[2].raycastTarget = m_RoleB[1].enabled = true;
                    m_RoleB[2].enabled = false;
                });
           }).OnRewind(() =>
            {
                // Arriving back at the start restores the apple scene and resumes the apple loop
                // where it was paused.
                m_RoleB[1].enabled = false;
                m_Apples[0].enabled = m_RoleHand.enabled = m_RoleB[0].enabled = m_Shoes[1].enabled = m_Shoes[0].enabled = true;

                m_AppleTweener.Play();
            }).SetEase(Ease.Linear).SetAutoKill(false).Pause();

         // Slide variant: a linear move to x 1830 over 1 s, likewise kept alive and initially
         // paused.
         m_SliderTweener = DOTween.Sequence().Append(m_RoleB[1].rectTransform.DOAnchorPosX(1830, 1f).SetEase(Ease.Linear)).InsertCallback(0.6f, () =>
         {
             // At 0.6 s, 60% of the slide, a placed peel wins the level. The sequence is killed
             // without completing, so OnComplete never fires. The rect spins localScale.x × 630°,
             // 1.75 turns, then image 5 is swapped for image 4.
             if (m_SetBananaPeer)
             {
                 Success();
                 m_SliderTweener.Kill(false);
                 MoveDragPanel(-m_RoleB[1].rectTransform.anchoredPosition.x, false,0.1f);
                 SoundManager.Instance.PlayEffect(SoundName.effect_banana);
                 m_RoleB[1].rectTransform.DORotate(new Vector3(0, 0, m_RoleB[1].rectTransform.localScale.x * 630f), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(() =>
                 {
                     m_RoleB[5].enabled = false;
                     m_RoleB[4].enabled = true;
                 });
             }
         }).OnComplete(() =>
        {
            // Same far-end handling as the jump, but it hides m_RoleB[5] and has no
            // loading-background check.
            m_Switchs[2].raycastTarget = m_RoleB[5].enabled = m_DarkMask.enabled = false;
            m_Switchs[1].enabled = m_RoleB[2].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_switch);
            CoroutineManager.Instance.DelayTime(1, () =>
            {
                m_RoleB[1].rectTransform.localScale = new Vector3(-1, 1, 1);
                m_SliderTweener.PlayBackwards();
                m_Switchs[2].raycastTarget = m_RoleB[5].enabled = true;
                m_RoleB[2].enabled = false;
            });
        }).OnRewind(() =>
        {
            m_RoleB[5].enabled = false;
            m_Apples[0].enabled = m_RoleHand.enabled = m_RoleB[0].enabled = m_Shoes[1].enabled = m_Shoes[0].enabled = true;
            m_AppleTweener.Play();
        }).SetEase(Ease.Linear).SetAutoKill(false).Pause();

    }

    /// <summary>
    /// Pausing here stops further shake cycles and peel drops, and so delays the apple loop's
    /// failure.
    /// </summary>
    public void EatBanana()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_wu);
        m_AppleTweener.Pause();
    }

    /// <summary>
    /// Resumes the paused apple loop.
    /// </summary>
    public void GetL9BananaPeer()
    {
        m_AppleTweener.PlayForward();
    }

    public void SetL9BananaPeer()
    {
      
        m_SetBananaPeer = true;
        // Pans the drag panel to -1550; the true argument differs from the false passed on fail
        // and success paths.
        MoveDragPanel(-1550,true);

    }
    public void SetL9Soap()
    {
        m_SetSoap = true;
    }

    /// <summary>
    /// Click rules: clicks one to three toggle the light, and the fourth fails the level.
    /// </summary>
    public void SwitchClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_switch);
        m_SwitchTimes++;
        if (m_SwitchTimes>3)
        {
            Failed();
            MoveDragPanel(-m_RoleB[1].rectTransform.anchoredPosition.x, false,0.1f);
            m_JumpTweener.Kill(false);
            m_SliderTweener.Kill(false);
            // Both crossings are killed mid-air, so y is forced back to -12.5, the ground line of
            // the jump, before the angry image m_RoleB[3] is shown.
            m_RoleB[1].rectTransform.anchoredPosition = new Vector2(m_RoleB[1].rectTransform.anchoredPosition.x, -12.5f);
            m_RoleB[1].enabled = m_RoleB[5].enabled = false;
            m_RoleB[3].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_angryb);
            return;
        }

        // Switch image 1 visible means the light is on. This branch darkens the room, faces the
        // character right and sends it forward.
        if (m_Switchs[1].enabled)
        {
            m_Switchs[1].enabled = false;
            m_DarkMask.enabled = true;
            m_RoleB[1].rectTransform.localScale = new Vector3(1, 1, 1);

            m_StepNow = 7;
            // True only the first time, while the apple loop still runs. The panel pans to the
            // character, the apple loop pauses, and input on switch 2 is blocked for 1 s before
            // the chosen crossing starts and the apple-scene images are hidden.
            if (m_AppleTweener.IsPlaying())
            {
                MoveDragPanel(-m_RoleB[1].rectTransform.anchoredPosition.x, true,0.1f);
                m_AppleTweener.Pause();
                m_Switchs[2].raycastTarget = false;
                CoroutineManager.Instance.DelayTime(1, () =>
                {
                    if (m_SetSoap)
                    {
                        m_RoleB[5].enabled = true;
                        m_SliderTweener.PlayForward();
                    }
                    else
                    {
                        m_RoleB[1].enabled = true;
                        m_JumpTweener.PlayForward();
                    }

                    m_Apples[0].enabled = m_RoleHand.enabled = m_RoleB[0].enabled = m_Shoes[1].enabled = m_Shoes[0].enabled = false;
                    m_Switchs[2].raycastTarget = true;
                });
                return;
            }
            // On later clicks the crossing simply resumes forward from wherever it stopped.
            if (m_SetSoap)
            {
                m_SliderTweener.PlayForward();
            }
            else
            {
                m_JumpTweener.PlayForward();
            }
        }
        else
        {
            // Turning the light back on reverses the crossing. OnRewind restarts the apple loop if
            // the character reaches the start.
            m_Switchs[1].enabled = true;
            m_DarkMask.enabled = false;
            m_RoleB[1].rectTransform.localScale = new Vector3(-1, 1, 1);
            if (m_SetSoap)
            {
                m_SliderTweener.PlayBackwards();
            }
            else
            {
                m_JumpTweener.PlayBackwards();
            }

        }
    }
}
