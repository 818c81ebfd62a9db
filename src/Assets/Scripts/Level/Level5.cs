/*
 * Runs level 5's timed scene. On enable a looping DOTween sequence animates the right-hand
 * character, and the level ends in success, fan failure or timeout, whichever path fires first.
 * The sequence reads m_SetFireCracker, which SetL5FireCracker sets, only in its second callback of
 * each pass. A placed firecracker therefore triggers the explosion at the next such check. The
 * firecracker path and SetL5Fan both kill the sequence so its OnComplete failure never runs;
 * OnDisable kills it too, and OnEnable builds a new one each time.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Level5 : LevelBase
{
    public Image[] m_RoleA;
    public Image[] m_RoleB;
    public Image m_RoleAFace;
    public Image m_RoleFight;

    public Image[] m_Hairs;
    public Image[] m_Butts;
    public Image[] m_Fans;
    public Image m_Boom;

    public RectTransform m_FightBoomTrans;
    /// <summary>
    /// The running sequence built in OnEnable, kept so every exit path can kill it.
    /// </summary>
    Sequence m_Tweener;
    bool m_SetFireCracker;
    /// <summary>
    /// Index into m_Butts, raised by one per pass of the sequence; four passes use indices 0 to 3.
    /// </summary>
    int m_TobacoCount;

    private void OnDisable()
    {
        m_Tweener.Kill();
    }

    private void OnEnable()
    {
        //右边角色动作
        m_Tweener = DOTween.Sequence().AppendInterval(1).
            AppendCallback(() => {
                m_RoleB[0].enabled = false;
                m_RoleB[1].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_hu);
            }).
            AppendInterval(0.5f).
            AppendCallback(() => {
                m_RoleB[0].enabled = true;
                m_RoleB[1].enabled = false;
                //放置道具
                if (m_SetFireCracker)
                {
                    Success(4);
                    // Killing from inside the sequence's own callback stops the remaining steps.
                    // Kill does not complete the tween by default, so the OnComplete failure is
                    // skipped.
                    m_Tweener.Kill();
                    MoveDragPanel(-950, false,0.1f);
                    // Explosion at 1 second: swap the left character's image, then grow the blast
                    // over 0.25 seconds and switch both characters to their blown-up images.
                    CoroutineManager.Instance.DelayTime(1f, ()=> {
                        m_RoleA[0].enabled = false;
                        m_RoleA[1].enabled = true;
                        SoundManager.Instance.PlayEffect(SoundName.effect_boom);
                        MyUtility.Shake(3);
                        m_Boom.rectTransform.DOScale(Vector2.one, 0.25f).OnComplete(() => {
                            m_Boom.enabled = m_RoleA[1].enabled = m_RoleB[1].enabled = false;
                            m_RoleA[0].enabled = m_Hairs[1].enabled = m_RoleB[4].enabled = true;
                        });
                    });
                    // At 2.25 seconds, one second after the blast finishes at 1.25, the left
                    // character turns to its smiling face.
                    CoroutineManager.Instance.DelayTime(2.25f, ()=> {
                        m_RoleA[0].enabled = false;
                        m_RoleA[2].enabled = m_RoleAFace.enabled = true;
                        SoundManager.Instance.PlayEffect(SoundName.effect_jerrySmile);
                    });
                }             
            }).
            AppendInterval(1).
            AppendCallback(() => {
                m_RoleB[0].enabled = false;
                m_RoleB[1].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_hu);
            }).
            AppendInterval(0.5f).
            AppendCallback(() => {
                m_RoleB[0].enabled = true;
                m_RoleB[1].enabled = false;
            }).
            AppendInterval(1).
            AppendCallback(() => {
                m_RoleB[0].enabled = false;
                m_RoleB[1].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_hu);
            }).
            AppendInterval(0.5f).
            AppendCallback(() => {
                m_RoleB[0].enabled = true;
                m_RoleB[1].enabled = false;
            }).
            AppendInterval(1).
            AppendCallback(() => {
                m_RoleB[0].enabled = false;
                m_RoleB[1].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_hu);
            }).
            AppendInterval(0.5f).
            AppendCallback(() => {
                // After the fourth blow the character shows its smoking pose and one more butt
                // appears.
                m_RoleB[1].enabled = false;
                m_RoleB[2].enabled = m_Butts[m_TobacoCount].enabled = true;
                m_TobacoCount++;
            }).
            AppendInterval(1).
            AppendCallback(() => {
                m_RoleB[2].enabled = false;
                m_RoleB[0].enabled = true;
            }).
            SetLoops(4).            
            OnComplete(()=>Failed());
    }

    //角色动作
    public void SetL5Fan()
    {
        // The fan always leads to failure, so Failed is called before the animation below plays.
        Failed(6.5f);

        MoveDragPanel(-950, false, 0.1f);

        m_Tweener.Kill();
        // Delays below count from 0.5 seconds after the call, when the fan starts.
        m_Fans[0].enabled = m_Fans[2].enabled = m_Fans[1].enabled = true;
        CoroutineManager.Instance.DelayTime(0.5f, ()=> {
            SoundManager.Instance.PlayEffect(SoundName.effect_fan);
            // One full turn every 0.25 seconds, repeated forever; FastBeyond360 lets the -360
            // rotation actually spin instead of resolving to no change.
            m_Fans[1].rectTransform.DOLocalRotate(new Vector3(0,0,-360),0.25f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
            // Fills over 0.5 seconds, resets to empty at each step and repeats forever, so the
            // fill keeps cycling.
            m_Fans[3].DOFillAmount(1,0.5f).OnStepComplete(()=> m_Fans[3].fillAmount = 0).SetLoops(-1);
            CoroutineManager.Instance.DelayTime(1f, () => {
                m_RoleB[0].enabled = m_RoleB[1].enabled = m_RoleB[2].enabled = false;
                m_RoleB[3].enabled = m_Hairs[0].enabled = true;
            });
            CoroutineManager.Instance.DelayTime(2f, ()=> {
                // The X move lasts 3 seconds, and the Y bob is 6 yoyo loops of 0.5 seconds, also 3
                // seconds, so the hair drifts and bounces to a stop together.
                m_Hairs[0].rectTransform.DOAnchorPosX(700,3);
                m_Hairs[0].rectTransform.DOAnchorPosY(240, 0.5f).SetLoops(6, LoopType.Yoyo);
            });
            CoroutineManager.Instance.DelayTime(3f, () => {
                m_RoleA[0].enabled = false;
                m_RoleA[2].enabled = m_RoleAFace.enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_jerrySmile);
            });
            CoroutineManager.Instance.DelayTime(4f, () => {
                m_RoleAFace.enabled = m_RoleB[3].enabled = false;
                m_RoleFight.enabled = true;
                // Six 0.5-second turns spin the fight cloud for 3 seconds.
                m_FightBoomTrans.DORotate(new Vector3(0,0,-360),0.5f,RotateMode.FastBeyond360).SetLoops(6).SetEase(Ease.Linear);

                // The scale-up over 0.25 seconds and the scale-down delayed by 0.25 seconds follow
                // one another, making a quick pop.
                m_FightBoomTrans.DOScale(Vector3.one, 0.25f);
                m_FightBoomTrans.DOScale(Vector3.zero, 0.25f).SetDelay(0.25f);
                SoundManager.Instance.PlayEffect(SoundName.effect_angryb2);
                MyUtility.Shake(3);
            });
        });
    }

    public void SetL5FireCracker()
    {
        m_SetFireCracker = true;
    }

    public void OpenSuitCase()
    {
        m_StepNow =3 ;
    }
}
