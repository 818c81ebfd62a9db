/*
 * Runs a puzzle level in which three roles must each be caught, with m_Catchs holding one flag per
 * role. Whichever handler sets a flag checks all three when its own animation ends, then calls
 * Success and MoveDragPanel(-1150). Role B paces in a looping tween started in OnEnable until the
 * window is clicked with a bag item: the mouse item leads to Failed(4), while the calabash item
 * catches role B. Role A is caught by clicking its hair, or by tilting the device back and forth
 * in Update after ClothClick's animation. Role C is caught with a single click.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level18控制脚本
/// 曾经沧海难为水
/// </summary>
public class Level18 : LevelBase
{
    [Header("抓阄角色A")]
    public Image[] m_RoleA;

    [Header("抓阄角色B")]
    public Image[] m_RoleB;

    [Header("抓阄角色C")]
    public Image[] m_RoleC;

    [Header("抓到的三个角色")]
    bool[] m_Catchs = new bool[3];

    [Header("门")]
    public Image[] m_Doors;

    [Header("葫芦")]
    public Image[] m_Calabash;

    /// <summary>
    /// Holds role B's pacing loop. Both window branches kill it before tweening role B themselves,
    /// so the loop does not keep moving it.
    /// </summary>
    Sequence m_Tweener;

    bool m_CanShake;
    int m_ShakeTimes;
    /// <summary>
    /// Starts at 0, so the first swing that counts is in the else branch and needs a y reading
    /// above 0.5.
    /// </summary>
    int m_ShakeDirection;

    public Image m_SetMouseTrigger;
    public RectTransform[] m_MouseTrans;

    void OnEnable()
    {
        // Loops forever: move to x -130 over 1 s, wait 0.5 s, move back to -73 over 1 s, then wait
        // 0.5 s. Each enable builds a new sequence.
        m_Tweener = DOTween.Sequence().Append(m_RoleB[0].rectTransform.DOAnchorPosX(-130, 1))
                              .AppendInterval(0.5f).Append(m_RoleB[0].rectTransform.DOAnchorPosX(-73, 1))
                              .AppendInterval(0.5f).SetLoops(-1);
    }

    private void Update()
    {
        // m_CanShake becomes true only when ClothClick's drop finishes, and CatchRoleA clears it
        // again.
        if (m_CanShake)
        {
            // Only alternating swings count. Example: y of 0.6, 0.6, -0.6, 0.6, -0.6 gives counts
            // 1, 1, 2, 3, 4, and the fourth swing catches role A.
            if (m_ShakeDirection == 1)
            {
                if (Input.acceleration.y < -0.5f)
                {
                    m_ShakeTimes++;
                    m_ShakeDirection = -1;
                }
            }
            else
            {
                if (Input.acceleration.y > 0.5f)
                {
                    m_ShakeTimes++;
                    m_ShakeDirection = 1;
                }
            }

            // CatchRoleA clears m_CanShake, so this fires once per shaking phase.
            if (m_ShakeTimes >= 4)
            {
                CatchRoleA();
            }
        }
    }

    #region 按鈕方法

    /// <summary>
    /// 门的点击事件
    /// </summary>
    public void DoorClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_qiaomen);
        // Finishing any running tween first stops rapid clicks from stacking punch scales.
        m_Doors[0].rectTransform.DOComplete();
        m_Doors[0].rectTransform.DOPunchScale(new Vector2(0.05f, 0.05f), 1.0f, 10, 1);
    }

    /// <summary>
    /// 窗户的点击事件
    /// </summary>
    public void WindowClick()
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // The item id selects the branch. With no matching item, the method returns before the
        // phone shake at the end.
        if (bag.IsSelect("L18Mouse"))
        {
            bag.UseItem();
            MoveDragPanel(-400);
            Failed(4);
            SoundManager.Instance.PlayEffect(SoundName.effect_trip);

            m_MouseTrans[1].GetComponent<Image>().enabled = true;
            // Drops the mouse image over 0.5 s after a 0.25 s delay.
            m_MouseTrans[1].DOAnchorPos(new Vector2(-36, -100), 0.5f).SetDelay(0.25f).SetEase(Ease.InQuad);

            m_Tweener.Kill();
            m_RoleB[0].rectTransform.DOAnchorPosX(-130, 0.5f);
            // After 2 s, role B moves back to -73 with a 0.5 s delay and the door and second mouse
            // images appear.
            CoroutineManager.Instance.DelayTime(2, () =>
            {
                m_Doors[1].enabled = true;
                m_MouseTrans[2].GetComponent<Image>().enabled = true;
                m_RoleB[0].rectTransform.DOAnchorPosX(-73, 0.5f).SetDelay(0.5f);
                SoundManager.Instance.PlayEffect(SoundName.effect_cry2);
            });
        }
        else if (bag.IsSelect("L18Calabash"))
        {
            m_StepNow = 5;
            m_SetMouseTrigger.raycastTarget = false;
            MoveDragPanel(-400, true);
            // The flag is set at once, but the all-caught check runs only at the end of the nested
            // chain, about 0.2 + 2 + 0.25 + 0.1 = 2.55 s later.
            m_Catchs[1] = true;
            bag.UseItem();
            m_Calabash[0].enabled = m_Calabash[1].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_fan);
            m_Calabash[1].rectTransform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                m_Tweener.Kill();
                m_RoleB[0].rectTransform.DOAnchorPosX(-73, 0.2f);
                m_RoleB[0].enabled = false;
                m_RoleB[1].enabled = true;
                m_RoleB[1].rectTransform.DOShakeScale(2, 0.1f, 100, 90, true);
                m_RoleB[1].rectTransform.DOShakeRotation(2, 0.1f, 100, 90, true);
                m_Calabash[1].rectTransform.DOShakeScale(2, 0.1f, 100, 90, true).OnComplete(() =>
                {
                    m_RoleB[1].rectTransform.DOScale(Vector3.zero, 0.1f);
                    m_Calabash[1].rectTransform.DOScale(Vector3.zero, 0.1f).SetDelay(0.25f).OnComplete(() =>
                    {
                        m_Calabash[0].rectTransform.DOAnchorPos(new Vector2(-220, -40), 1);
                        m_Calabash[0].rectTransform.DORotate(Vector3.zero, 1).OnComplete(() =>
                        {
                            // Bobs forever between y -40 and -60 once the calabash reaches its
                            // spot.
                            m_Calabash[0].rectTransform.DOAnchorPosY(-60, 1).SetLoops(-1, LoopType.Yoyo);
                        });

                        if (m_Catchs[0] && m_Catchs[1] && m_Catchs[2])
                        {
                            Success(3);
                            MoveDragPanel(-1150);
                        }
                    });
                });
            });
        }
        else
        {
            return;
        }
        MyUtility.Shake(1);
    }

    /// <summary>
    /// 打开手提箱
    /// </summary>
    public void OpenSuitCase()
    {
        // Raises the first mouse image to y -20 with an overshoot.
        m_MouseTrans[0].DOAnchorPosY(-20, 1).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// 角色C按钮点击事件
    /// </summary>
    public void RoleCClick()
    {
        // The flag is set now, but the all-caught check waits for the 0.5 s image swap.
        m_Catchs[2] = true;
        m_RoleC[0].enabled = false;
        m_RoleC[1].enabled = true;
        MoveDragPanel(-950, true);
        SoundManager.Instance.PlayEffect(SoundName.effect_chicken);
        CoroutineManager.Instance.DelayTime(0.5f, () =>
        {
            m_RoleC[1].enabled = false;
            m_RoleC[2].enabled = true;

            if (m_Catchs[0] && m_Catchs[1] && m_Catchs[2])
            {
                Success(2);
                MoveDragPanel(-1150);
            }
        });
    }

    /// <summary>
    /// 抓阄角色A流程点击事件
    /// </summary>
    public void ClothClick()
    {
        // Role A[0] rises to y 0, then returns to 50 after 0.5 s. From 1 s on, role A[1] spins
        // twice (0.5 s each) while dropping to y -338 over 1 s. Only then is shaking enabled.
        MoveDragPanel(-1300, true);
        m_RoleA[0].rectTransform.DOAnchorPosY(0, 0.5f);
        m_RoleA[0].rectTransform.DOAnchorPosY(50, 0.5f).SetDelay(0.5f);
        m_RoleA[1].rectTransform.DORotate(new Vector3(0, 0, -360), 0.5f, RotateMode.FastBeyond360).SetDelay(1).SetLoops(2);
        m_RoleA[1].rectTransform.DOAnchorPosY(-338, 1).SetDelay(1).OnComplete(() =>
        {
            m_CanShake = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_pa);
        });
    }

    /// <summary>
    /// 抓阄角色A头发点击事件
    /// </summary>
    public void HairClick()
    {
        // Skips the shaking phase and catches role A at once.
        CatchRoleA();
    }
    /// <summary>
    /// 抓到阄角色A方法
    /// </summary>
    public void CatchRoleA()
    {
        // Reached from both HairClick and Update. It sets step 2 and stops shake counting before
        // the fall animation.
        m_StepNow = 2;
        MoveDragPanel(-1300, true);
        m_Catchs[0] = true;
        m_CanShake = false;
        m_RoleA[2].rectTransform.DOPunchRotation(new Vector3(0, 0, 5), 1, 5);
        m_RoleA[2].rectTransform.DOAnchorPosY(-220, 1).SetEase(Ease.InQuad).OnComplete(() =>
        {
            MyUtility.Shake(1);
            SoundManager.Instance.PlayEffect(SoundName.effect_ai);
            m_RoleA[2].enabled = false;
            m_RoleA[3].enabled = true;
            if(m_Catchs[0] && m_Catchs[1] && m_Catchs[2])
            {
                Success(3);
                MoveDragPanel(-1150);
            }
        });
    }
    #endregion
}
