/*
 * Runs the click handlers for a puzzle level. Each handler checks the item selected in the bag
 * window and shows scene state by switching which Image in each array is enabled. The book
 * advances through stages that are tested in order: book 0 fully opaque, then book 1 enabled, then
 * book 2 enabled. Its last stage gives "L13JiuYang", the item RoleBClick needs to succeed.
 * m_StepNow is updated along the way.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Level13 : LevelBase
{
    public Image[] m_RoleA;
    public Image[] m_RoleB;
    public Image[] m_Books;
    public Image[] m_Plates;
    public Image m_Fire;
    public Image m_Freeze;

    /// <summary>
    /// "L13KuiHua" fails and "L13JiuYang" succeeds. Any other selection, including none, returns
    /// early, so no shake plays.
    /// </summary>
    public void RoleBClick() {
        Window_Bag window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (window.IsSelect("L13KuiHua")) {
            window.UseItem();
            Failed(2);
            m_RoleB[0].enabled = false;
            m_RoleB[1].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_cry);
        } else if (window.IsSelect("L13JiuYang")) {
            window.UseItem();
            Success(5);
            m_StepNow = 11;
            MoveDragPanel(-950, false, 0.1f);
            m_RoleB[0].enabled = false;
            m_RoleB[2].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_baoqi);
            // The first swap happens after 1 second, and the fade then waits a further 0.5 s and
            // runs for 1 s. The last frames therefore appear about 2.5 s after the click.
            CoroutineManager.Instance.DelayTime(1f, () => {
                m_RoleB[2].enabled = false;
                m_RoleB[3].enabled = m_RoleB[4].enabled = true;
                m_RoleA[1].DOFade(0, 1).SetDelay(0.5f).OnComplete(() => {
                    SoundManager.Instance.PlayEffect(SoundName.effect_ai);
                    m_RoleA[0].enabled = m_RoleB[4].enabled = false;
                    m_RoleA[2].enabled = m_RoleB[5].enabled = true;
                });
            });
        } else {
            return;
        }
        // Only the two item branches reach this line.
        MyUtility.Shake(1);
    }

    public void BookClick() {
        Window_Bag window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // This is an exact float comparison. The branch stays open only while book 0's alpha is
        // exactly 1.
        if (m_Books[0].color.a == 1) {
            if (window.IsSelect("L13FireWood")) {
                m_StepNow = 4;
                window.UseItem();
                window.GetItem("L13Water");
                // Color.clear sets alpha to 0 while book 0 stays enabled, so this first branch can
                // never be taken again.
                m_Books[0].color = Color.clear;
                m_Books[1].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_fire);
            } else {
                // Any selection other than "L13FireWood", including none, fails here.
                Failed(2);
                m_Freeze.enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_freeze);
            }
        } else if (m_Books[1].enabled) {
            // Without "L13Sun" nothing changes here, but the sound and shake at the end still
            // play.
            if (window.IsSelect("L13Sun")) {
                window.UseItem();
                m_StepNow = 9;
                m_Books[1].enabled = false;
                m_Books[2].enabled = true;
            }
        } else if (m_Books[2].enabled) {
            // This stage runs on any click, whatever is selected.
            window.GetItem("L13JiuYang");
            m_StepNow = 10;
            // Afterwards book 0 is transparent and books 1 and 2 are disabled, so later clicks
            // fall through to the early return.
            m_Books[0].enabled = m_Books[2].enabled = false;
        } else {
            return;
        }
        SoundManager.Instance.PlayEffect(SoundName.ui_item);
        MyUtility.Shake(1);
    }

    public void SetL13Water() {
        // Both plates tween to unit scale over 0.25 s with an OutBack overshoot. Plate 1 starts 1
        // s after plate 0.
        m_Plates[0].rectTransform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        m_Plates[1].rectTransform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).SetDelay(1f);
    }
    public void SetL13Lighter() {
        m_Fire.enabled = true;
        // The scale shake loops without end (-1 loops).
        m_Fire.rectTransform.DOShakeScale(1, 0.1f, 1, 90, true).SetLoops(-1);
        SoundManager.Instance.PlayEffect(SoundName.effect_fire);
    }
}
