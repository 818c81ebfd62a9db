/*
 * Stages a level where role B plays guitar until a mouse and a cat are both on the ground. That
 * pair triggers a chain that kills the swaying XiaoQiang images and then plays a prepared outcome
 * sequence. OnEnable starts the looping idle tweens and builds m_Tweener paused and not
 * auto-killed, so it waits for GroundClick to call PlayForward; OnDisable kills these tweens. The
 * mouse and cat can be placed in either order, and whichever comes second runs the chain. The
 * outcome depends on the alpha of m_Guitars[1].
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Level8 : LevelBase
{
    public Image[] m_RoleA;
    public Image[] m_RoleB;
    public Image m_RoleAHand;
    public Image m_RoleBHand;
    public Image m_RoleBFace;
    public Image m_ShockFace;
    public Image[] m_Guitars;
    public Image[] m_XiaoQiang;
    public Image[] m_XiaoQiangDie;
    public Image[] m_Graves;
    public Image[] m_Mouse; //0 旁边的田鼠 1 掉下来的老鼠
    public Image[] m_DCB;
    public Image m_Cat;
    public RectTransform[] m_MouseTrans; //0 suitcase
    public ParticleSystem m_MusicEffect;

    /// <summary>
    /// Built in OnEnable and started only from GroundClick; Kill(false) in OnDisable stops it
    /// without jumping to its end.
    /// </summary>
    Sequence m_Tweener;

    void OnDisable()
    {
        m_Tweener.Kill(false);
        m_RoleBHand.rectTransform.DOKill(false);
        m_RoleAHand.rectTransform.DOKill(false);
        for (int i = 0; i < m_XiaoQiang.Length; i++)
        {
            m_XiaoQiang[i].rectTransform.DOKill(false);
        }
    }

    void OnEnable()
    {
        // Each Yoyo step takes 2.5 s, so OnStepComplete replays the guitar sound once per swing
        // while the tween lives.
        m_RoleBHand.rectTransform.DOShakeRotation(2.5f, new Vector3(0, 0, 5)).SetLoops(-1, LoopType.Yoyo).OnStepComplete(() =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_guitar1);
        });
        m_RoleAHand.rectTransform.DOShakeRotation(2.5f, new Vector3(0, 0, 5)).SetLoops(-1, LoopType.Yoyo);

        for (int i = 0; i < m_XiaoQiang.Length; i++)
        {
            m_XiaoQiang[i].rectTransform.DORotate(new Vector3(0, 0, -10), 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        }

        // Timeline after PlayForward: at 0 s the shock face shows and the hand stops. At 1 s role
        // B cries and the music particles stop. At 2 s the dead images become graves, at 3 s role
        // B cries again, and at 4 s the outcome is chosen.
        m_Tweener = DOTween.Sequence().AppendCallback(() =>
        {
            m_ShockFace.enabled = true;
            m_RoleBHand.rectTransform.DOKill(false);
        }).AppendInterval(1).AppendCallback(() =>
        {
            m_RoleB[0].enabled = m_RoleBHand.enabled = m_ShockFace.enabled = false;
            m_RoleB[1].enabled = m_Guitars[0].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_cry);

            m_MusicEffect.Stop();

        }).AppendInterval(1).AppendCallback(() =>
        {
            m_RoleB[1].enabled = m_RoleA[1].enabled = m_RoleAHand.enabled = false;
            m_RoleB[2].enabled = m_RoleA[0].enabled = true;
            // Indexes m_XiaoQiangDie by the graves' count, so that array must be at least as long
            // as m_Graves.
            for (int i = 0; i < m_Graves.Length; i++)
            {
                m_XiaoQiangDie[i].enabled = false;
                m_Graves[i].enabled = true;
            }
        }).AppendInterval(1).AppendCallback(() =>
        {
            m_RoleB[1].enabled = true;
            m_RoleB[2].enabled = false;
            SoundManager.Instance.PlayEffect(SoundName.effect_cry);
        }).AppendInterval(1).AppendCallback(() =>
        {
            // Scrolls the drag panel to -940 before either outcome.
            MoveDragPanel(-700 - 240);
            // Only an alpha of exactly 1 takes the success path; any lower value falls through to
            // Failed(2).
            if (m_Guitars[1].color.a == 1) //电吉他
            {
                Success(3);

                m_RoleB[1].enabled = false;
                m_Guitars[1].enabled = false;
                m_RoleB[2].enabled = m_Guitars[2].enabled = true;

                // One second after success, m_RoleB[4] replaces m_RoleB[2] with another cry.
                CoroutineManager.Instance.DelayTime(1, () =>
                {
                    m_RoleB[2].enabled = false;
                    m_RoleB[4].enabled = true;
                    SoundManager.Instance.PlayEffect(SoundName.effect_cry);
                });
                return;
            }

            // Failure restores the opening scene: both roles back at their instruments, the hand
            // shake with its looping guitar sound restarted, and the particles playing.
            Failed(2);

            m_Guitars[0].enabled = m_RoleB[1].enabled = m_RoleA[0].enabled = false;

            m_RoleBHand.enabled = m_RoleBFace.enabled = m_RoleB[0].enabled = m_RoleAHand.enabled = m_RoleA[1].enabled = true;
            m_RoleBHand.rectTransform.DOShakeRotation(2.5f, new Vector3(0, 0, 5)).SetLoops(-1, LoopType.Yoyo).OnStepComplete(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_guitar1);
            });
            SoundManager.Instance.PlayEffect(SoundName.effect_guitar2);
            m_MusicEffect.Play();
        }).SetAutoKill(false).Pause();
    }

    public void OpenSuitCase()
    {
        // OutBack overshoots -20 before settling, over 1 s.
        m_MouseTrans[0].DOAnchorPosY(-20, 1).SetEase(Ease.OutBack);
    }

    public void RoleScissor()
    {
        // Ends the performance at once: hand hidden, guitar dropped, shake and particles stopped,
        // then Failed(2); m_Tweener is left paused.
        m_RoleBHand.enabled = m_RoleB[0].enabled = false;
        m_Guitars[0].enabled = true;
        m_RoleBHand.rectTransform.DOKill(false);
        m_MusicEffect.Stop();
        SoundManager.Instance.PlayEffect(SoundName.effect_angryb);
        Failed(2);
    }

    public void GroundClick()
    {
        Window_Bag win = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (win.IsSelect("L8Mouse"))
        {
            m_StepNow = 6;
            win.UseItem();
            m_Mouse[0].enabled = true;
            m_DCB[0].enabled = m_DCB[1].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.ui_item);
            MyUtility.Shake();

            // The cat is already down, so this mouse completes the pair and starts the chain.
            if (m_Cat.enabled)
            {
                // Role B stops taking clicks for the rest of the chain.
                m_RoleB[0].raycastTarget = false;
                CoroutineManager.Instance.DelayTime(1, () =>
                {
                    m_Mouse[0].enabled = m_DCB[1].enabled = m_DCB[0].enabled = false;
                    m_Mouse[1].enabled = true;
                    SoundManager.Instance.PlayEffect(SoundName.effect_chicken);
                    // The mouse falls to y -270 in 1 s with OutExpo; its OnComplete starts
                    // everything below.
                    m_Mouse[1].rectTransform.DOAnchorPosY(-270, 1).SetEase(Ease.OutExpo).OnComplete(() =>
                    {
			            m_Mouse[1].enabled = false;
                        m_Mouse[3].enabled = m_Mouse[2].enabled = true;
			            // Runs to x -1250 over 3 s while m_Mouse[3] spins a full turn every 0.5 s
			            // without end.
			            m_Mouse[2].rectTransform.DOAnchorPosX(-1250, 3);
                        m_Mouse[3].rectTransform.DORotate(new Vector3(0, 0, -360), 0.5f).SetLoops(-1, LoopType.Restart);
                        // The sway tweens are killed and rotation reset, so the dead images sit
                        // upright.
                        for (int i = 0; i < m_XiaoQiang.Length; i++)
                        {
                            m_XiaoQiang[i].rectTransform.DOKill(false);
                            m_XiaoQiang[i].rectTransform.rotation = Quaternion.identity;
                        }
			            // Kills are staggered at 0.1, 0.25 and 0.4 s, from index 2 down to 0, so
			            // both XiaoQiang arrays need at least three entries.
			            CoroutineManager.Instance.DelayTime(0.1f, () =>
			            {
			                m_XiaoQiang[2].enabled = false;
			                m_XiaoQiangDie[2].enabled = true;
					        SoundManager.Instance.PlayEffect(SoundName.effect_pa);    
			            });
						CoroutineManager.Instance.DelayTime(0.25f, () =>
						{
							m_XiaoQiang[1].enabled = false;
							m_XiaoQiangDie[1].enabled = true;
                            SoundManager.Instance.PlayEffect(SoundName.effect_pa);
						});
						CoroutineManager.Instance.DelayTime(0.4f, () =>
						{
							m_XiaoQiang[0].enabled = false;
							m_XiaoQiangDie[0].enabled = true;
                            SoundManager.Instance.PlayEffect(SoundName.effect_pa);
						});

			            // After 1 s the outcome sequence starts; its grave step at +2 s comes
			            // after all three kills.
			            CoroutineManager.Instance.DelayTime(1, () =>
			            {
			                m_Tweener.PlayForward();
			            });

                    });
                });
                return;
            }

            // Without a cat, both m_DCB images swing to -15 degrees and back every 0.5 s.
            m_DCB[0].rectTransform.DORotate(new Vector3(0, 0, -15), 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            m_DCB[1].rectTransform.DORotate(new Vector3(0, 0, -15), 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            return;
        }

        if (win.IsSelect("L8Cat"))
        {
            m_StepNow = 5;
            win.UseItem();
            m_Cat.enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.ui_item);
            MyUtility.Shake();

            // The mouse is already down, so the cat completes the pair and runs the same chain;
            // -800-450 is the same -1250 target. Placed alone, the cat only appears.
            if(m_Mouse[0].enabled)
            {
                m_RoleB[0].raycastTarget = false;
                CoroutineManager.Instance.DelayTime(1, () =>
                {
                    m_Mouse[0].enabled = m_DCB[1].enabled = m_DCB[0].enabled = false;
                    m_Mouse[1].enabled = true;
					SoundManager.Instance.PlayEffect(SoundName.effect_chicken);
                    m_Mouse[1].rectTransform.DOAnchorPosY(-270, 1).SetEase(Ease.OutExpo).OnComplete(() =>
                    {
			            m_Mouse[1].enabled = false;
                        m_Mouse[3].enabled = m_Mouse[2].enabled = true;
			            m_Mouse[2].rectTransform.DOAnchorPosX(-800-450, 3);

                        m_Mouse[3].rectTransform.DORotate(new Vector3(0, 0, -360), 0.5f).SetLoops(-1, LoopType.Restart);
                        for(int i = 0; i < m_XiaoQiang.Length; i++)
                        {
                            m_XiaoQiang[i].rectTransform.DOKill(false);
                            m_XiaoQiang[i].rectTransform.rotation = Quaternion.identity;
                        }
                        CoroutineManager.Instance.DelayTime(0.1f, () =>
                        {
                            m_XiaoQiang[2].enabled = false;
                            m_XiaoQiangDie[2].enabled = true;
                            SoundManager.Instance.PlayEffect(SoundName.effect_pa);
                        });
                        CoroutineManager.Instance.DelayTime(0.25f, () =>
                        {
                            m_XiaoQiang[1].enabled = false;
                            m_XiaoQiangDie[1].enabled = true;
                            SoundManager.Instance.PlayEffect(SoundName.effect_pa);
                        });                        
			            CoroutineManager.Instance.DelayTime(0.4f, () =>
			            {
                            m_XiaoQiang[0].enabled = false;
                            m_XiaoQiangDie[0].enabled = true;
			                SoundManager.Instance.PlayEffect(SoundName.effect_pa);
			            });

                        CoroutineManager.Instance.DelayTime(1, () =>
                        {
                            m_Tweener.PlayForward();
                        });
                    });
			});
                return;
            }
        }
    }
}
