/*
 * Runs a five-element puzzle: the player drops bag items onto a gift, then clicks the gift with
 * nothing selected to open it and see the outcome. Each accepted item consumes the bag selection,
 * sets one of five flags and replays a shared magic effect on m_MFZ. The empty click shakes the
 * gift for a second, swaps its closed image for the open one, and then reads the flags to pick
 * success or one of several failure scenes. OnEnable must run before GiftClick so m_Tweener
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;

public class Level16 : LevelBase
{
    /// <summary>
    /// Index 0 is the starting pose; success switches both roles to index 1, most failures to index
    /// 2, and the punch failure switches m_RoleB to index 3.
    /// </summary>
    public Image[] m_RoleA;
    public Image[] m_RoleB;
    public Image[] m_Gifts;
    public Image[] m_Trees;
    public Image[] m_Woods;
    public Image m_Fire;
    public Image m_Soil;
    public Image m_MFZ;
    public RectTransform m_Punch;

    /// <summary>
    /// Each flag only records that its item was used on the gift at least once; a repeated item
    /// leaves it unchanged, and nothing in this class clears them.
    /// </summary>
    private bool m_SetMetal = false;
    private bool m_SetWood = false;
    private bool m_SetWater = false;
    private bool m_SetFire = false;
    private bool m_SetSoil = false;
    /// <summary>
    /// Reusable effect sequence: built paused with auto-kill off, so GiftClick can call Restart on
    /// it any number of times.
    /// </summary>
    private Sequence m_Tweener;

    private void OnDisable()
    {
        // OnEnable builds a fresh sequence, so killing this one on disable does not leave a dead
        // tween for the next enable.
        m_Tweener.Kill();
    }

    private void OnEnable()
    {
        // The fade to 1 with two Yoyo loops fades m_MFZ in and back out over 2 seconds, while the
        // rotation inserted at time 0 spins it twice in the same 2 seconds.
        m_Tweener = DOTween.Sequence().Append(m_MFZ.DOFade(1, 1).SetLoops(2, LoopType.Yoyo)).Insert(0,
            m_MFZ.rectTransform.DORotate(new Vector3(45, 0, -360), 1, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(2, LoopType.Restart)
            ).SetAutoKill(false).Pause();

    }

    public void GiftClick()
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // Finishes any tween still running on the gift, such as an earlier shake, before this
        // click is handled.
        m_Gifts[0].rectTransform.DOComplete();
        MyUtility.Shake();
        // Only the first matching selection is handled, so each click adds at most one element.
        if(bag.IsSelect("L16Wood"))
        {
            bag.UseItem(true);
            m_SetWood = true;
            m_Tweener.Restart();
            SoundManager.Instance.PlayEffect(SoundName.effect_mofabaozha);
        }
        else if(bag.IsSelect("L16Metal"))
        {
            bag.UseItem(true);
            m_SetMetal = true;
            m_Tweener.Restart();
            SoundManager.Instance.PlayEffect(SoundName.effect_mofabaozha);
        }
        else if(bag.IsSelect("L16Water"))
        {
            bag.UseItem(true);
            m_SetWater = true;
            m_Tweener.Restart();
            SoundManager.Instance.PlayEffect(SoundName.effect_mofabaozha);
        }
        else if(bag.IsSelect("L16Fire"))
        {
            bag.UseItem(true);
            m_SetFire = true;
            m_Tweener.Restart();
            SoundManager.Instance.PlayEffect(SoundName.effect_mofabaozha);
        }
        else if(bag.IsSelect("L16Soil"))
        {
            bag.UseItem(true);
            m_SetSoil = true;
            m_Tweener.Restart();
            SoundManager.Instance.PlayEffect(SoundName.effect_mofabaozha);
        }
        else
        {
            // Turns on raycasting for the shared loading background before the result plays; it is
            // not turned back off in this class.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            MoveDragPanel(-940);
            SoundManager.Instance.PlayEffect(SoundName.effect_shake);
            // The result is decided only after the 1-second shake finishes, using the flags as
            // they stand then.
            m_Gifts[0].rectTransform.DOShakeScale(1, 0.1f, 100, 90, true).
                OnComplete(()=> {
                    m_Gifts[0].enabled = false;
                    m_Gifts[1].enabled = true;
                    // Example: soil, wood, water and metal used with fire never used wins; adding
                    // fire to that same set drops into the failure branch.
                    if (m_SetSoil && m_SetWood && m_SetWater && m_SetMetal && !m_SetFire)
                    {
                        Success(2f);
                        m_StepNow = 1;
                        m_Soil.enabled = true;
                        m_Trees[2].rectTransform.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack).OnComplete(()=> {
                            SoundManager.Instance.PlayEffect(SoundName.effect_jerrySmile);
                            m_RoleB[0].enabled = m_RoleA[0].enabled = false;
                            m_RoleA[1].enabled = m_RoleB[1].enabled = true;
                        });
                        return;
                    }
                    else
                    {
                        Failed(2f);
                        // The branches are checked in order, so wood plus fire wins over wood plus
                        // soil: with wood, fire and soil all set, the fire scene is shown.
                        if (m_SetWood && m_SetFire)
                        {
                            SoundManager.Instance.PlayEffect(SoundName.effect_crow);
                            // With wood, fire and water set, only the second wood image is shown;
                            // without water, the fire and first wood images appear and the fire
                            // shakes.
                            if (m_SetWater)
                            {
                                m_Woods[1].enabled = true;
                            }
                            else
                            {
                                m_Fire.enabled = m_Woods[0].enabled = true;
                                m_Fire.rectTransform.DOShakeScale(2, 0.1f, 10, 90, true);
                            }
                        }
                        else if (m_SetWood && m_SetSoil)
                        {
                            SoundManager.Instance.PlayEffect(SoundName.effect_crow);
                            m_Soil.enabled = true;
                            // Wood and soil with water grow the second tree image; without water
                            // they grow the first.
                            if (m_SetWater)
                            {
                                m_Trees[1].rectTransform.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack);
                            }
                            else
                            {
                                m_Trees[0].rectTransform.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack);
                            }
                        }
                        else if (m_SetSoil)
                        {
                            SoundManager.Instance.PlayEffect(SoundName.effect_crow);
                            m_Soil.enabled = true;
                        }
                        else if (m_SetWood)
                        {
                            SoundManager.Instance.PlayEffect(SoundName.effect_crow);
                            m_Woods[0].enabled = true;
                        }
                        else
                        {
                            // Reached when neither wood nor soil was used; it returns early, so
                            // the shared role swap below is skipped.
                            m_Punch.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack).OnComplete(()=> {
                                SoundManager.Instance.PlayEffect(SoundName.effect_stick);
                                m_RoleB[0].enabled = false;
                                m_RoleB[3].enabled = true;
                            });
                            return;
                        }
                        // Shared ending for every failure branch above except the punch case.
                        m_RoleB[0].enabled = m_RoleA[0].enabled = false;
                        m_RoleA[2].enabled = m_RoleB[2].enabled = true;
                        return;
                    }
                });
        }

    }

}
