/*
 * Alarm-clock level. On enable one DOTween sequence plays the alarm scene three times; if it runs
 * to the end, the level fails. The phone rings at 4 s of each round and m_Phone[2] stays on until
 * 8 s. SetL1SoundBox raises a flag: if the phone is ringing, success starts at once, otherwise at
 * the next ring. SuccessAnim calls Success with a 6 s delay, slides the panel, and stages role and
 * effect changes with DelayTime at 1 to 5 s, killing the alarm sequence at 2 s so it cannot fail
 * the level.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level1 : LevelBase
{
    public Image[] m_RoleA;
    public Image[] m_RoleB;
    public Image[] m_Dizziness;

    public Image[] m_Bubble;
    public Image[] m_BubbleBoom;
    public Image[] m_Phone;

    public Image m_SoundBox;
    public Image m_SoundBoom;
    public RectTransform m_GuideTrans;

    /// <summary>
    /// Kept so OnDisable and SuccessAnim can stop the alarm timeline.
    /// </summary>
    Sequence m_Tweener;
    private bool m_SetSoundBox;

    private void OnDisable()
    {
        // Killing without completing skips OnComplete, so hiding the level does not call Failed.
        m_Tweener.Kill(false);
    }

    private void OnEnable()
    {
        // A round lasts as long as its longest part, m_Bubble[1] at 10 loops of 1 s, so rings fall
        // at 4, 14 and 24 s and Failed(1) comes after 30 s.
        m_Tweener = DOTween.Sequence()
            .Append(m_Bubble[0].rectTransform.DOScale(new Vector2(0.5f, 0.5f), 1).SetLoops(4, LoopType.Yoyo))
            .Insert(0, m_Bubble[1].rectTransform.DOScale(new Vector2(-0.5f, 0.5f), 1).SetLoops(10, LoopType.Yoyo))
            .InsertCallback(3.5f, () =>
            {
                m_Phone[0].enabled = false;
                m_Phone[1].enabled = true;
            })
            .InsertCallback(4, () =>
            {
                // m_Phone[2] on marks the ringing window that SetL1SoundBox checks.
                m_BubbleBoom[0].enabled = m_Phone[2].enabled = true;
                m_Bubble[0].enabled = false;
                // Scale starts at zero so the boom grows over 0.15 s.
                m_BubbleBoom[0].rectTransform.localScale = Vector3.zero;
            })
            .Insert(4, m_BubbleBoom[0].rectTransform.DOScale(Vector3.one, 0.15f).OnComplete(() =>
            {
                m_BubbleBoom[0].enabled = false;
            }))
            .Insert(4, m_Phone[0].rectTransform.DOShakeRotation(1, new Vector3(0, 0, 10), 100).SetLoops(4))
            .InsertCallback(4, () =>
            {
                // This shake sequence is not part of m_Tweener, so killing m_Tweener does not stop
                // it; each loop is 1.0 s (0.1+0.15+0.5+0.15+0.1).
                DOTween.Sequence().AppendInterval(0.1f)
                .Append(m_Phone[0].rectTransform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.15f))
                .AppendInterval(0.5f)
                .Append(m_Phone[0].rectTransform.DOScale(Vector3.one, 0.15f))
                .AppendInterval(0.1f)
                .SetLoops(4);
                // If the sound box was set earlier, success starts on this ring.
                if (m_SetSoundBox)
                {
                    SuccessAnim();
                    SoundManager.Instance.PlayEffect(SoundName.effect_naozhong, 1.5f);
                }
                else
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_naozhong);
                }
            })
            .InsertCallback(4.25f, () =>
            {
                m_Bubble[0].enabled = m_RoleA[0].enabled = false;
                m_RoleA[1].enabled = true;
            })
            .InsertCallback(4.5f, () =>
            {
                m_RoleA[1].enabled = false;
                m_RoleA[2].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_angrya);
            })
            .InsertCallback(8, () =>
            {
                m_RoleA[2].enabled = m_Phone[2].enabled = false;
                m_RoleA[1].enabled = true;
            })
            .InsertCallback(9, () =>
            {
                // Returns the images to their starting state for the next round.
                m_RoleA[1].enabled = m_Phone[1].enabled = false;
                m_Phone[0].enabled = m_Bubble[0].enabled = m_RoleA[0].enabled = true;
            })
            .SetLoops(3, LoopType.Restart)
            .OnComplete(() =>
            {
                Failed(1);
            });

        // The guide sweeps for four 2 s passes, 8 s in all, then fades out over 1 s.
        m_GuideTrans.DOAnchorPosX(-275, 2).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
        {
            m_GuideTrans.GetComponent<Image>().DOFade(0, 1);
        });
    }

    public void SetL1SoundBox()
    {
        m_SetSoundBox = true;
        // The phone is ringing now, so success need not wait for the next ring.
        if (m_Phone[2].enabled)
        {
            SuccessAnim();
        }
    }

    public void SuccessAnim()
    {
        // The result opens after 6 s, after every staged step below.
        Success(6);
        // Dragging stays off after the move because canDrag defaults to false.
        MoveDragPanel(-950);
        m_SoundBoom.rectTransform.DOScale(Vector3.one, 0.1f).OnComplete(() =>
        {
            m_SoundBoom.rectTransform.DOShakeRotation(1, new Vector3(0, 0, 10), 100).SetLoops(2);
            m_SoundBoom.rectTransform.DOShakeScale(1, Vector3.one, 100).SetLoops(2);
        });
        CoroutineManager.Instance.DelayTime(1, () =>
        {
            m_Bubble[1].enabled = false;
            m_BubbleBoom[1].rectTransform.DOScale(Vector3.one, 0.15f).OnComplete(() =>
            {
                m_BubbleBoom[1].enabled = false;
            });
        });
        CoroutineManager.Instance.DelayTime(2, () =>
        {
            // Stopped here, not at once, so the alarm plays during the first 2 s of the success
            // effect.
            m_Tweener.Kill(false);
            m_RoleB[0].enabled = false;
            m_SoundBoom.enabled = m_Phone[2].enabled = m_Phone[1].enabled = m_Phone[0].enabled = false;
            m_RoleB[1].enabled = true;
            SoundManager.Instance.StopEffect();
            SoundManager.Instance.PlayEffect(SoundName.effect_dizziness);
            for (int i = 0; i < m_Dizziness.Length; i++)
            {
                m_Dizziness[i].enabled = true;
                // Each dizziness image spins eight full turns, one per second.
                m_Dizziness[i].rectTransform.DORotate(new Vector3(0, 0, -360), 1, RotateMode.FastBeyond360).SetLoops(8, LoopType.Restart).SetEase(Ease.Linear);
            }
        });
        // Role A steps back from angry (frame 2) to frame 1 at 3 s and frame 0 at 4 s.
        CoroutineManager.Instance.DelayTime(3, () =>
        {
            m_RoleA[2].enabled = false;
            m_RoleA[1].enabled = true;
        });
        CoroutineManager.Instance.DelayTime(4, () =>
        {
            m_RoleA[1].enabled = false;
            m_RoleA[0].enabled = true;
        });
        CoroutineManager.Instance.DelayTime(5, () =>
        {
            m_Bubble[0].enabled = true;
            m_Bubble[0].rectTransform.localScale = Vector3.zero;
            m_Bubble[0].rectTransform.DOScale(Vector3.one, 1).OnComplete(() =>
            {
                // The bubble grows in over 1 s, then pulses toward half size twice.
                m_Bubble[0].rectTransform.DOScale(new Vector2(0.5f, 0.5f), 1).SetLoops(2);
            });
        });
    }
}
