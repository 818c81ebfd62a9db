/*
 * Runs a looping 3.5 s idle sequence on enable and resolves three click targets against the item
 * selected in the bag window. WLClick ends the level in failure or success depending on which
 * phone item is selected, and ComputerClick fails whatever is selected. RoleBClick either hands
 * out the first phone and starts a 15 s countdown to failure, or stops that countdown when a later
 * phone is selected. m_Tweener and m_AngryTweener are shared between these handlers and are killed
 * in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Level11 : LevelBase
{
    public Image[] m_RoleA;
    public Image[] m_RoleB;
    public Image[] m_RoleC;
    public Image[] m_WL;
    public Image[] m_ZZ;
    private Sequence m_Tweener;
    private Sequence m_AngryTweener;

    private void OnDisable()
    {
        m_AngryTweener.Kill();
        m_Tweener.Kill();
    }

    void OnEnable()
    {
        // One pass: at 1 s ZZ[1] appears; at 2 s ZZ[2] appears and RoleC swaps image 0 for image 1
        // with a 1 s scale shake; at 2.5 s everything is reset. Restart then begins the next pass.
        m_Tweener = DOTween.Sequence()
            .AppendInterval(1)
            .AppendCallback(() => { m_ZZ[1].enabled = true; })
            .AppendInterval(1)
            .AppendCallback(() => { m_ZZ[2].enabled = true; m_RoleC[0].enabled = false; m_RoleC[1].enabled = true; m_RoleC[1].rectTransform.DOShakeScale(1, 0.02f, 100, 90, true); SoundManager.Instance.PlayEffect(SoundName.effect_xiadao); })
            .AppendInterval(0.5f)
            .AppendCallback(() =>
            {
                m_RoleC[0].enabled = true; m_RoleC[1].enabled = m_ZZ[2].enabled = m_ZZ[1].enabled = false;
                // Puts RoleC[1] back to scale one so the next pass starts from the same size, even
                // though the 1 s shake begun at 2 s is still running.
                m_RoleC[1].rectTransform.localScale = Vector3.one;
            })
            .SetLoops(-1,LoopType.Restart);
    }
    public void WLClick()
    {
        Window_Bag tBag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // Phone4 and Phone3 fail and Phone5 succeeds; any other selection does nothing.
        if (tBag.IsSelect("L11Phone4") || tBag.IsSelect("L11Phone3"))
        {
            tBag.UseItem(true);
            Failed(2);
            MoveDragPanel(-1350);
            SoundManager.Instance.PlayEffect(SoundName.effect_wu);
            MyUtility.Shake(1);
            m_WL[0].enabled = false;
            m_WL[2].enabled = true;
        }
        else if(tBag.IsSelect("L11Phone5"))
        {
            tBag.UseItem(true);
            Success(4);
            m_StepNow = 3;
            MoveDragPanel(-1350);
            // Kills the idle loop so its reset callback cannot re-enable RoleC[0] over the result
            // images.
            m_Tweener.Kill();
            m_RoleC[0].enabled = false;
            m_ZZ[2].enabled = m_RoleC[1].enabled = m_WL[1].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_chicken);
            MyUtility.Shake(1);
            // After the 2 s shake the final images settle: RoleC[4] and RoleA[0] replace the ones
            // hidden here.
            m_RoleC[1].rectTransform.DOShakeScale(2, 0.03f, 100, 90, true).OnComplete(()=> 
            {
                m_RoleC[1].enabled=m_ZZ[2].enabled = m_ZZ[1].enabled = m_ZZ[0].enabled  = m_RoleA[1].enabled = false;
                m_RoleC[4].enabled = m_RoleA[0].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_dizziness);
            });

        }
    }
    public void ComputerClick()
    {
        Window_Bag tBag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // The selected item is consumed if there is one, but the failure below follows in every
        // case, including when nothing is selected.
        if (tBag.m_SelectedItem != null)
        {
            tBag.UseItem(true);
        }
        Failed(2);
        MoveDragPanel(-1350);
        m_Tweener.Kill();
        m_RoleC[0].enabled = m_RoleC[1].enabled = false;
        m_RoleC[2].enabled = true;
        CoroutineManager.Instance.DelayTime(0.5f, () => 
        {
            m_RoleC[2].enabled = false;
            m_RoleC[3].enabled = true;
            MyUtility.Shake(1);
        });
        SoundManager.Instance.PlayEffect(SoundName.effect_angryc3);
        MyUtility.Shake(1);
    }
    public void RoleBClick()
    {
        Window_Bag tBag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // A visible RoleB[4] is the state that hands out L11Phone1; the branch below makes it
        // visible again.
        if (m_RoleB[4].enabled)
        {
            tBag.GetItem("L11Phone1");
            m_StepNow = 0;
            m_RoleB[4].enabled = false;
            m_RoleB[2].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_angryc3);
            MyUtility.Shake(1);
            // Countdown from this click: at 10 s RoleB switches to image 3, at 15 s the level
            // fails, and at 16 s the final images show.
            m_AngryTweener = DOTween.Sequence()
               .AppendInterval(10)
                .AppendCallback(() => { m_RoleB[2].enabled = false; m_RoleB[3].enabled = true; SoundManager.Instance.PlayEffect(SoundName.effect_angryb); })
                .AppendInterval(5)
                .AppendCallback(() => { Failed(2);  MoveDragPanel(-950); })
                .AppendInterval(1)
                .AppendCallback(() => { m_RoleB[0].enabled = m_RoleB[3].enabled = false;  m_RoleB[1].enabled = true; SoundManager.Instance.PlayEffect(SoundName.effect_angryb); });
        }
        else if (tBag.IsSelect("L11Phone2") || tBag.IsSelect("L11Phone3") || tBag.IsSelect("L11Phone4") || tBag.IsSelect("L11Phone5"))
        {
            tBag.UseItem(true);
            // Killing the countdown means its delayed Failed never runs. Because RoleB[4] is
            // visible again, the next plain click hands out L11Phone1 and restarts the countdown.
            m_AngryTweener.Kill();
            m_RoleB[4].enabled = true;
            m_RoleB[2].enabled = m_RoleB[3].enabled = false;
            SoundManager.Instance.PlayEffect(SoundName.ui_item);
            MyUtility.Shake(1);
        }
    }
    public void GetPhone()
    {
        // Only closes the open popups through LevelManager; no bag item is handled here.
        LevelManager.Instance.CloseAllPop();
    }
}
