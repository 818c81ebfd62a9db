/*
 * Runs a timed level. On enable, a dog patrol sequence plays five cycles, and when it finishes the
 * level decides the outcome from what the player left in the scene. If m_Shit is opaque, the level
 * fails and target 0 is shown. If photo 0 is not shown, it fails and target 1 is shown. Otherwise
 * it succeeds with a camera pan. The camera handler gives one of two photos depending on the dog's
 * x position. The scroll handlers open and close the scroll through one reusable paused sequence
 * and place a photo on it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Level14 : LevelBase
{
    public Image m_DoorOpen;
    public Image m_Monitor;
    public Image m_Shit;
    public Image m_Dog;
    public Image[] m_Photos;
    public Image[] m_Scroll;
    public RectTransform[] m_TargetTrans;
    /// <summary>
    /// The dog timeline; it holds the OnComplete callback that decides the outcome.
    /// </summary>
    Sequence m_Tweener;
    /// <summary>
    /// Auto-kill is turned off so this sequence can be played forward and backwards any number of
    /// times.
    /// </summary>
    Sequence m_ScrollTweener;

    /// <summary>
    /// Kill(false) stops the sequences without completing them, so the outcome callback does not
    /// fire when the object is disabled.
    /// </summary>
    private void OnDisable() {
        m_Tweener.Kill(false);
        m_ScrollTweener.Kill(false);
    }

    private void OnEnable() {
        // Both tweens start at time 0 and last 0.25 s. Pause keeps the sequence idle until
        // ScrollDown or ScrollClick plays it.
        m_ScrollTweener = DOTween.Sequence().Append(m_Scroll[2].rectTransform.DOScale(new Vector3(1, 0, 1), 0.25f))
            .Insert(0, m_Scroll[1].rectTransform.DOSizeDelta(new Vector2(523, 317), 0.25f)).SetAutoKill(false).Pause();

        // One cycle moves the dog to x -190 and back (two yoyo loops of 1 s) and then waits 1 s,
        // for 3 s per cycle. Five restarts give 15 s before OnComplete runs.
        m_Tweener = DOTween.Sequence().Append(m_Dog.rectTransform.DOAnchorPosX(-190, 1).SetLoops(2, LoopType.Yoyo)).AppendInterval(1f)
            .SetLoops(5, LoopType.Restart).OnComplete(()=>{
            MoveDragPanel(-1850, false, 0.1f);
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            // The dog is snapped to x -190, which is left of the -155 threshold, so any later
            // camera use takes the "L14Photo2" branch.
            m_Dog.rectTransform.anchoredPosition = new Vector2(-190, -11);
            CoroutineManager.Instance.DelayTime(0.5f,()=>{
                m_DoorOpen.enabled = m_Monitor.enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_qiaomen);
            });
            // This check comes first, so an opaque m_Shit causes a failure whatever photo is
            // shown.
            if (m_Shit.color.a == 1) {
                CoroutineManager.Instance.DelayTime(1f, () => {
                    MoveDragPanel(-940, false, 1.5f);
                });
                CoroutineManager.Instance.DelayTime(2.5f, () => {
                    Failed(3);
                    MoveDragPanel(-1150, false, 0.5f);
                    m_TargetTrans[0].DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack);
                    m_TargetTrans[0].DORotate(new Vector3(0, 0, -360), 1, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
                    SoundManager.Instance.PlayEffect(SoundName.effect_heng);
                });
            } else if (!m_Photos[0].enabled) {//没放照片
                CoroutineManager.Instance.DelayTime(1f, () => {
                    MoveDragPanel(-600, false, 1.5f);
                });
                CoroutineManager.Instance.DelayTime(2.5f, () => {
                    Failed(3);
                    MoveDragPanel(-940, false, 0.5f);
                    m_TargetTrans[1].DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack);
                    m_TargetTrans[1].DORotate(new Vector3(0, 0, -360), 1, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
                    SoundManager.Instance.PlayEffect(SoundName.effect_heng);
                });
            } else {
                // Success is reported at once. The pans follow at 1 s and 3.5 s, and the door and
                // monitor are hidden again at 6.5 s.
                Success(7);
                CoroutineManager.Instance.DelayTime(1f, () => {
                    MoveDragPanel(-400, false, 2);
                });
                CoroutineManager.Instance.DelayTime(3.5f, () => {
                    MoveDragPanel(-1850, false, 2);
                });
                CoroutineManager.Instance.DelayTime(6.5f, () => {
                    m_DoorOpen.enabled = m_Monitor.enabled = false;
                    SoundManager.Instance.PlayEffect(SoundName.effect_qiaomen);
                });
            }
        });
    }
    #region 按钮
    public void SetL14Camera() {

        Window_Bag window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // A dog x greater than -155 gives "L14Photo1"; at the patrol's far end of -190 it gives
        // "L14Photo2". Each photo is granted only while it is not already in the bag, and only
        // Photo1 sets m_StepNow.
        if (m_Dog.rectTransform.anchoredPosition.x>-155) {
            if (!window.HasItem("L14Photo1")) {//在家的照片
                m_StepNow = 3;
                window.GetItem("L14Photo1");
                // The flash tweens to white and back, taking 0.2 s in total.
                UIRoot.Instance.m_LoadingBg.DOColor(Color.white, 0.1f).SetLoops(2, LoopType.Yoyo);
                SoundManager.Instance.PlayEffect(SoundName.effect_zxj);
            }
        } else {
            if (!window.HasItem("L14Photo2")) {
                //在车站的照片
                window.GetItem("L14Photo2");
                UIRoot.Instance.m_LoadingBg.DOColor(Color.white, 0.1f).SetLoops(2, LoopType.Yoyo);
                SoundManager.Instance.PlayEffect(SoundName.effect_zxj);
            }
        }
    }

    public void ScrollDown() {
        m_StepNow = 4;
        // The raycast targets are swapped so the opened scroll (index 1) takes clicks instead of
        // the closed one.
        m_Scroll[0].raycastTarget = false;
        m_Scroll[1].raycastTarget = true;
        m_ScrollTweener.PlayForward();
        SoundManager.Instance.PlayEffect(SoundName.ui_item);
        MyUtility.Shake(1);
    }

    public void ScrollClick() {
        // Sound and shake play on every click, including the one that closes the scroll.
        SoundManager.Instance.PlayEffect(SoundName.ui_item);
        MyUtility.Shake(1);
        Window_Bag window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (window.IsSelect("L14Photo1")) {
            m_StepNow = 5;
            window.UseItem();
            // The two photos are mutually exclusive. Only photo 0 passes the ending check in the
            // dog sequence.
            m_Photos[0].enabled = true;
            m_Photos[1].enabled = false;
        } else if (window.IsSelect("L14Photo2")) {
            window.UseItem();
            m_Photos[0].enabled = false;
            m_Photos[1].enabled = true;
        } else {
            // With no matching selection the scroll closes: the raycast targets are restored and
            // the sequence plays in reverse.
            m_Scroll[1].raycastTarget = false;
            m_Scroll[0].raycastTarget = true;
            m_ScrollTweener.PlayBackwards();
        }
    }
    #endregion
}
