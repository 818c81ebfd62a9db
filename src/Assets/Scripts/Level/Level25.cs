/*
 * Drives this level's scripted animations with DOTween. SOSClick plays an intro and then builds a
 * paused, reusable sequence in m_Tweener. ManClick replays that sequence on each of the first two
 * accepted clicks. On the third click it discards the sequence and builds a different one, which
 * swaps in yet another sequence at its midpoint, and it also schedules the result window. ManClick
 * depends on SOSClick having built m_Tweener first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level25 : LevelBase
{
    public RectTransform[] m_RoleD;
    public GameObject m_CheatGo;
    private Sequence m_Tweener;
    public Image[] m_Faces;
    public Image[] m_Monitors;
    public Image m_Drawer;
    public Image m_Ball;
    public Image m_Spell;
    public PlayFrameBySprites m_LegAnim;
    public RectTransform m_ClockPointer;
    public RectTransform m_HandTrans;
    public RectTransform m_PenTrans;
    public RectTransform m_MaskTrans;
    /// <summary>
    /// Counts accepted ManClick calls and is never reset here, so the third and every later
    /// accepted click takes the ending branch.
    /// </summary>
    private int m_DropTimes;

    void OnDisable()
    {
        // Stops the 20-second clock rotation and whatever sequence m_Tweener holds, so no
        // callbacks fire while the level is inactive.
        m_ClockPointer.DOKill();
        m_Tweener.Kill();
    }

    public void SOSClick()
    {
        MoveDragPanel(-1585, false, 0.1f);
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        SoundManager.Instance.PlayEffect(SoundName.effect_mofa, 1);
        m_RoleD[0].DOAnchorPosY(-315, 2).OnComplete(() =>
        {
            UIRoot.Instance.ShowBlack(false, () =>
            {
                m_CheatGo.SetActive(true);
                UIRoot.Instance.HideBlack(false);
                m_ClockPointer.DORotate(new Vector3(0, 0, -180), 20, RotateMode.Fast);
                // Timeline: the role bobs down and back in two 1 s yoyo loops (0–2 s), the ball
                // jumps from 1–2 s, and the hand tilts from 1–1.5 s. The ball is then attached to
                // the hand, the hand swings back from 2–2.5 s, and the pen wobbles for 10 × 0.2 s.
                // The sequence is kept paused and not auto-killed so it can be restarted.
                m_Tweener = DOTween.Sequence().AppendCallback(() =>
                {
                    m_Ball.enabled = m_Drawer.enabled = true;
                    SoundManager.Instance.PlayEffect(SoundName.effect_mofa, 1);
                }).Append(m_RoleD[1].DOAnchorPosY(-116, 1).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
                {
                    m_Drawer.enabled = false;
                })).Insert(1, m_Ball.rectTransform.DOJumpAnchorPos(new Vector2(7, -50), 75, 1, 1).OnStart(() =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_throw, 1);
                })).AppendCallback(() =>
                {
                    m_Ball.rectTransform.SetParent(m_HandTrans, true);
                }).Insert(1, m_HandTrans.DORotate(new Vector3(0, 0, -45), 0.5f)).AppendCallback(() =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_pa, 1);
                }).Append(m_HandTrans.DORotate(new Vector3(0, 0, 100), 0.5f)).AppendCallback(() =>
                {
                    m_Ball.enabled = false;
                    m_Faces[0].enabled = false;
                    m_Faces[1].enabled = true;
                    m_LegAnim.Play();
                }).Append(m_PenTrans.DOAnchorPosX(-45, 0.2f).SetLoops(10, LoopType.Yoyo).SetEase(Ease.Linear)).AppendCallback(() =>
                {
                    m_Faces[1].enabled = false;
                    m_Faces[0].enabled = true;
                    m_Ball.rectTransform.SetParent(m_MaskTrans, false);
                    m_Ball.rectTransform.anchoredPosition = new Vector2(102, -100);
                }).SetAutoKill(false).Pause();
            });
        });
    }

    public void ManClick()
    {
        // Clicks made while a sequence plays are ignored and do not count toward m_DropTimes.
        if (m_Tweener.IsPlaying())
        {
            return;
        }
        m_DropTimes++;
        m_StepNow = 2;
        // After 4.5 s the screen is captured and the result window reports success, on a timer
        // independent of the animation below.
        if (m_DropTimes >= 3)
        {
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            CoroutineManager.Instance.DelayTime(4.5f, () =>
            {
                UIRoot.Instance.CaptureShare(() =>
                {
                    WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).CheatSuccess();
                });
            });
            m_Tweener.Kill();
            m_Tweener = DOTween.Sequence().AppendCallback(() =>
            {
                m_Ball.enabled = m_Drawer.enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_mofa, 1);
            }).Append(m_RoleD[1].DOAnchorPosY(-116, 1)).Insert(1, m_Ball.rectTransform.DOJumpAnchorPos(new Vector2(7, -50), 75, 1, 1).OnStart(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_throw, 1);
            })).Insert(1, m_HandTrans.DORotate(new Vector3(0, 0, -45), 0.5f)).InsertCallback(1.5f, () =>
            {
                // At 1.5 s the hand tilt has just ended and the 1 s ball jump is halfway through;
                // the jump is cut off so the ball can take a new path.
                m_Ball.rectTransform.DOKill();
                // Keeping the world position while moving the ball out of the hand's hierarchy
                // stops the hand's later rotation from carrying it along.
                m_Ball.rectTransform.SetParent(m_Ball.transform.parent.parent.parent, true);
                // This kills the sequence that is running this very callback, so it cannot resume
                // after the replacement is assigned.
                m_Tweener.Kill();
                SoundManager.Instance.PlayEffect(SoundName.effect_throw, 1);
                // The ball flies off in 0.25 s and the role image swaps. After 0.25 s the monitors
                // appear and the third one rotates upright, followed by a sound, a fourth monitor
                // image and a shake. The hand then swings back and the spell appears.
                m_Tweener = DOTween.Sequence().Append(m_Ball.rectTransform.DOAnchorPos(new Vector2(650, -142), 0.25f)).AppendCallback(() =>
                {
                    m_RoleD[1].GetComponent<Image>().enabled = false;
                    m_RoleD[2].GetComponent<Image>().enabled = true;
                }).AppendInterval(0.25f).AppendCallback(() =>
                {
                    m_Faces[0].enabled = m_Drawer.enabled = m_RoleD[2].GetComponent<Image>().enabled = false;
                    m_Faces[2].enabled = true;
                    m_Monitors[2].enabled = m_Monitors[1].enabled = m_Monitors[0].enabled = true;
                    m_Monitors[2].rectTransform.DORotate(Vector3.zero, 0.25f).OnComplete(() =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_hitTable, 1);
                        m_Monitors[3].enabled = true;
                        MyUtility.Shake(2);
                    });
                }).Append(m_HandTrans.DORotate(new Vector3(0, 0, 100), 0.5f)).AppendCallback(() =>
                {
                    m_Monitors[3].enabled = false;
                }).AppendInterval(0.25f).AppendCallback(() =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_pa, 1);
                    m_Spell.enabled = true;
                });
            });
        }
        else
        {
            // The first and second accepted clicks replay the paused sequence from its start.
            m_Tweener.Restart();
        }
    }
}
