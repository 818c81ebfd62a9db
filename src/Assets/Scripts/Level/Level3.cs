/*
 * Runs a timed level: on enable a repeating shake of the first music-effect image doubles as the
 * countdown, and when its ten loops finish the level fails with the character dizzy. SetL3IPod
 * ends the level as a success by killing that sequence. SoundBoxClick pauses the sequence for a
 * one-second break and fails the level on the third click. PhoneSuccess detaches the timeout's
 * failure callback and instead schedules a six-second failure scene of knocks, panel moves and an
 * angry fight. All paths share m_Tweener, so whether it is killed, paused or has its callback
 * cleared decides whether the timeout can still end the level.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Level3 : LevelBase
{
    //开始Role
    public Image[] m_RoleA;
    public Image[] m_Dizziness;
    public Image[] m_RoleB;
    public Image[] m_RoleC;
    //猫生气
    public Image[] m_Embarrassed;
    public Image m_RoleFight;


    //声音效果
    public Image[] m_SoundLines;
    public Image[] m_MusicEffects;
    public Image m_DoorOpen;
    public Image m_Monitor;

    /// <summary>
    /// Shake sequence that also serves as the level timer; its OnComplete is the timeout failure.
    /// </summary>
    private Sequence m_Tweener;

    /// <summary>
    /// Counts sound box clicks that resumed play rather than failed.
    /// </summary>
    private int m_PullUpTimes;

    void OnDisable()
    {
        // Killing here stops the timeout from firing while the level is hidden; OnEnable builds a
        // new sequence each time.
        m_Tweener.Kill();
    }

    void OnEnable()
    {
        SoundManager.Instance.PlayBGM(SoundName.effect_dongcidaci);

        // Both shakes start at time 0, and the whole sequence repeats ten times before the
        // completion callback fails the level.
        m_Tweener = DOTween.Sequence()
            .Append(m_MusicEffects[0].rectTransform.DOShakeRotation(1f, new Vector3(0, 0, 10),100).SetLoops(2))
            .Insert(0f,  m_MusicEffects[0].rectTransform.DOShakeScale(1f, Vector3.one, 100).SetLoops(2))
            .SetLoops(10)
            .OnComplete(()=> {
                Failed(2f);
                MoveDragPanel(-1700f);

                // These are new standalone shakes, since the sequence itself has just completed.
                m_MusicEffects[0].rectTransform.DOShakeRotation(1f, new Vector3(0, 0, 10), 100).SetLoops(2);
                m_MusicEffects[0].rectTransform.DOShakeScale(1f, Vector3.one, 100).SetLoops(2);
                CoroutineManager.Instance.DelayTime(0.5f, () =>
                {
                    m_Dizziness[0].enabled = true;
                    // Index 0 is only shown; the rest each spin two full turns, and the dizziness
                    // sound plays once per spinning image.
                    for (int i = 1; i < m_Dizziness.Length; i++)
                    {
                        m_Dizziness[i].rectTransform.DORotate(new Vector3(0, 0, -360), 1, RotateMode.FastBeyond360).SetLoops(2);
                        m_Dizziness[i].enabled = true;

                        SoundManager.Instance.PlayEffect(SoundName.effect_dizziness, 1f);
                    }
                });

            });
    }

    public void SetL3IPod()
    {
        Success(4f);
        MoveDragPanel(-1050f);


        // Kill does not run OnComplete, so the timeout failure from OnEnable can no longer fire.
        m_Tweener.Kill();

        SoundManager.Instance.PlayBGM(SoundName.effect_shuhuan);

        m_MusicEffects[0].enabled = false;
        m_MusicEffects[1].enabled = true;
        m_MusicEffects[1].rectTransform.DOShakeScale(2f, new Vector2(0.25f, 0.25f), 1, 90, true);
        m_MusicEffects[1].rectTransform.DOShakeRotation(2f, new Vector3(0, 0, 5), 1, 90, true);

        CoroutineManager.Instance.DelayTime(0.5f, () =>
        {
            m_RoleA[0].enabled = false;
            m_RoleA[1].enabled = true;
        });
        CoroutineManager.Instance.DelayTime(2f, () =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_crow, 1f);
            m_RoleB[0].enabled = m_RoleC[0].enabled =  false;
            m_RoleB[1].enabled = m_RoleC[1].enabled =  true;
            m_Embarrassed[0].DOFillAmount(1f, 0.5f);
            m_Embarrassed[1].DOFillAmount(1f, 0.5f);
            SoundManager.Instance.PlayEffect(SoundName.effect_crow, 1f);
        });




    }

    public void SoundBoxClick()
    {
        // Blocks input for the one-second break; only the non-failing branch below unblocks it.
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        m_RoleA[0].enabled = m_SoundLines[0].enabled = m_MusicEffects[0].enabled= false;
        m_RoleA[1].enabled = m_SoundLines[1].enabled = true;
        
        m_RoleB[0].GetComponent<PlayFrameBySprites>().Stop();
        m_RoleC[0].GetComponent<PlayFrameBySprites>().Stop();

        // Pausing freezes the timeout so the break does not use up the remaining time.
        m_Tweener.Pause();


        SoundManager.Instance.StopBGM();
        CoroutineManager.Instance.DelayTime(1f, () =>
        {
            SoundManager.Instance.PlayBGM(SoundName.effect_dongcidaci);
            m_Tweener.Play();
            m_RoleA[0].enabled = m_SoundLines[0].enabled = m_MusicEffects[0].enabled= true;
            m_RoleA[1].enabled = m_SoundLines[1].enabled =  false;

            m_RoleC[0].GetComponent<PlayFrameBySprites>().Play();


            // Trace: the first two clicks see 0 and 1 and increment; the third sees 2 and fails,
            // leaving input blocked because it returns early.
            if (m_PullUpTimes >= 2)
            {
                Failed(3f);
                // Clears the timeout callback so the resumed sequence cannot fail the level a
                // second time.
                m_Tweener.OnComplete(null);
                MoveDragPanel(-1350f);
                m_RoleB[0].enabled = false;

                MyUtility.Shake();
                m_RoleFight.enabled = true;
                
                SoundManager.Instance.PlayEffect(SoundName.effect_angryb, 1f);
                return;
            }

            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            m_RoleA[1].enabled = m_SoundLines[1].enabled =  false;
            m_RoleB[0].GetComponent<PlayFrameBySprites>().Play();


            m_PullUpTimes++;
        });
    }


    public void PhoneSuccess()
    {
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        // The sequence keeps running, but its completion no longer fails the level; this method
        // schedules its own failure at 1s instead.
        m_Tweener.OnComplete(null);
        CoroutineManager.Instance.DelayTime(1f, () => {

            Failed(7f);
            MoveDragPanel(-1875f);

        });

        // Timeline from the call: 2s knock and door opens, 3s roles switch frames, 4s door closes,
        // then panel moves at 5s and the fight at 6s.
        CoroutineManager.Instance.DelayTime(2f, () =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_qiaomen, 1f);
            MyUtility.Shake();
            m_Monitor.enabled = m_DoorOpen.enabled = true;
        });

        CoroutineManager.Instance.DelayTime(3f, () =>
        {
            SoundManager.Instance.StopBGM();

            m_SoundLines[0].enabled = m_MusicEffects[0].enabled = m_RoleA[0].enabled = m_RoleC[0].enabled = m_RoleB[0].enabled =  false;
            m_SoundLines[1].enabled = m_RoleA[1].enabled = m_RoleC[1].enabled = m_RoleB[1].enabled =  true;

            m_Embarrassed[0].DOFillAmount(1f, 0.5f);
            m_Embarrassed[1].DOFillAmount(1f, 0.5f);

            // Returns the shake sequence to its starting state as the music stops.
            m_Tweener.Rewind(true);
            SoundManager.Instance.PlayEffect(SoundName.effect_crow, 1f);
        });

        CoroutineManager.Instance.DelayTime(4f, () =>
        {
            m_Monitor.enabled = m_DoorOpen.enabled = false;
            SoundManager.Instance.PlayEffect(SoundName.effect_qiaomen, 1f);
            MyUtility.Shake();
        });
        CoroutineManager.Instance.DelayTime(5f, () =>
        {

            MoveDragPanel(-1050f);
        });
        CoroutineManager.Instance.DelayTime(6f, () =>
        {
            MoveDragPanel(-1350f);
            m_Embarrassed[0].enabled = m_RoleB[1].enabled= false;
            m_RoleFight.enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_angryb, 1f);
            MyUtility.Shake();
        });


    }


}
