/*
 * Plays a level scene in which a character bounces on a bed in an endless jump loop until a later
 * bed swap ends it. OnEnable starts the loop and stores it in m_Tweener, and OnDisable kills it.
 * SetL20Key enables m_SpriteBed[1] about 3 seconds after it runs, and the loop checks that image
 * at each landing to stop. OpenSuitCase and SetL20Stick are separate one-off animations.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Level20 : LevelBase
{

    public Image[] m_RoleB; //角色图标
    public Image[] m_RoleC; //角色图标
    public Image[] m_Mouses; //老鼠
    public Image[] m_SpriteBed; //床
    public Image[] m_EyeLights; //眼睛光
    public Image m_Stick; //枝条
    public RectTransform[] m_SpringEffect; //回弹特效

    /// <summary>
    /// Holds the jump loop so that both OnDisable and the landing check inside the loop can kill
    /// it.
    /// </summary>
    private Sequence m_Tweener;

    /// <summary>
    /// 关卡关闭
    /// </summary>
    private void OnDisable()
    {
        m_Tweener.Kill();
    }

    /// <summary>
    /// 关卡开启
    /// </summary>
    private void OnEnable()
    {
        // One pass lasts 2 seconds: it rises to y 220 in 1s, falls back to -10 in 1s, then runs
        // the landing callback, and SetLoops(-1) repeats it until killed.
        m_Tweener = DOTween.Sequence()
            .Append(m_RoleC[0].rectTransform.DOAnchorPosY(220, 1).SetEase(Ease.OutCubic))
            .Append(m_RoleC[0].rectTransform.DOAnchorPosY(-10, 1).SetEase(Ease.InOutCubic))
            .InsertCallback(1.75f, () =>
            {
                // At 1.75s, near the bottom of the fall, the normal pose replaces the bounced pose
                // shown by the previous landing.
                m_RoleC[0].enabled = true;
                m_RoleC[1].enabled = false;
            })
            .AppendCallback(() =>
            {
                // Once SetL20Key has swapped in this bed, the next landing ends the loop instead
                // of bouncing again.
                if (m_SpriteBed[1].enabled)
                {
                    m_Tweener.Kill();
                    m_SpringEffect[1].DOScale(Vector3.one, 0.25f).OnComplete(()=> {
                        m_SpringEffect[1].localScale = Vector3.zero;
                        m_RoleC[0].enabled = m_SpriteBed[1].enabled = false;
                        m_RoleC[2].enabled = m_SpriteBed[2].enabled = true;
                        SoundManager.Instance.PlayEffect(SoundName.effect_sui, 1f);
                        MyUtility.Shake();
                    });
                }
                else
                {
                    m_RoleC[0].enabled = false;
                    m_RoleC[1].enabled = true;
                    // The spring effect grows to full size over 0.5s, then is flattened back to
                    // zero height for the next landing.
                    m_SpringEffect[0].DOScale(Vector3.one, 0.5f).OnComplete(() => m_SpringEffect[0].localScale = new Vector2(1, 0));
                    SoundManager.Instance.PlayEffect(SoundName.effect_spring, 1f);
                    MyUtility.Shake();
                }
            })
            .SetLoops(-1);
    }

    /// <summary>
    /// 收到钥匙
    /// </summary>
    public void SetL20Key()
    {
        MoveDragPanel(-1250, false, 0.1f);
        Success(6f);
        SoundManager.Instance.PlayEffect(SoundName.effect_magicCircle, 1f);
        m_EyeLights[0].DOFade(1, 1).OnComplete(() =>
        {
            m_EyeLights[0].DOFade(0, 1);
            SoundManager.Instance.PlayEffect(SoundName.effect_shake, 1f);
            m_RoleB[1].rectTransform.DOShakeScale(1, .05f, 100, 90, true).OnComplete(()=> {
                m_RoleB[1].enabled = false;
                m_RoleB[2].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_magicCircle, 1f);
            });
        });
        // Starts 2.5s after the key and fills over 0.5s, so the bed swap happens at 3s; enabling
        // m_SpriteBed[1] is what the jump loop in OnEnable watches for.
        m_EyeLights[1].DOFillAmount(1, 0.5f).SetDelay(2.5f).OnComplete(() => {
            MoveDragPanel(-950, false, 0.1f);
            m_SpriteBed[0].enabled = m_EyeLights[1].enabled = false;
            m_SpriteBed[1].enabled = true;
        });
    }
    /// <summary>
    /// 打开行李箱
    /// </summary>
    public void OpenSuitCase()
    {
        // OutBack overshoots past y -24 before settling.
        m_Mouses[0].rectTransform.DOAnchorPosY(-24, 1).SetEase(Ease.OutBack);
    }
    /// <summary>
    /// 取得枝条
    /// </summary>
    public void SetL20Stick()
    {
        m_Mouses[1].enabled = m_Stick.enabled = true;
        SoundManager.Instance.PlayEffect(SoundName.effect_yao, 1f);
        // Four yoyo loops of 0.75s make two round trips to x -340 and back, 3 seconds in all;
        // OnStepComplete replays the sound at each turn, and OnComplete swaps in the final mouse
        // image.
        m_Mouses[1].rectTransform.DOAnchorPosX(-340, 0.75f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo).
            OnStepComplete(() => SoundManager.Instance.PlayEffect(SoundName.effect_yao, 1f)).OnComplete(()=> {
            m_Mouses[1].enabled = m_Stick.enabled = false;
                m_Mouses[2].enabled = true;
            });
    }
}
