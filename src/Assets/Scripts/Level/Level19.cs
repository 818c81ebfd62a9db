/*
 * Drives a puzzle scene by switching Image.enabled across arrays of sprite frames and chaining
 * DOTween sequences, with items moving through the Window_Bag window. Clicking the hair tweens it
 * up and back and puts L19XQ in the bag, while SetL19XQ plays a knife-and-burst sequence that
 * brings out m_TimeTrans. Using the knife, cloth and time items on the slate lights slate frames 0
 * to 2. Once all three show, CheckSlate merges them into frame 3, which SlateClick turns into the
 * L19FHJ item. DishClick branches on whether that item is held, and m_StepNow is set to a
 * different value at several of these steps.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level19 : LevelBase
{
    /// <summary>
    /// Frames are switched by turning enabled off on one index and on for another, so each array
    /// must have at least the indices used below: m_RoleB up to 4, m_RoleD up to 2, and m_XQ and
    /// m_Slates up to 4.
    /// </summary>
    public Image[] m_RoleA;
    public Image[] m_RoleB;
    public Image[] m_RoleC;
    public Image[] m_RoleD;
    public Image[] m_Dishs1;
    public Image[] m_Dishs2;
    public Image[] m_XQ;
    public Image[] m_Slates;
    public Image m_XQKnife;
    public Image m_BShock;
    public RectTransform m_TimeTrans;
    public RectTransform m_HairTrans;
    /// <summary>
    /// Index 0 is the burst in SetL19XQ, 1 the glow in DishClick, and 2 and 3 the glows of
    /// SetL19FHJ1 and SetL19FHJ2.
    /// </summary>
    public RectTransform[] m_LightTrans;
    public void DishClick()
    {
        MoveDragPanel(-950, false, 0.1f);
        var bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        SoundManager.Instance.PlayEffect(SoundName.ui_item);
        MyUtility.Shake();
        // Holding L19FHJ picks the long success timeline; otherwise a shorter one ends on
        // m_RoleD[2].
        if (bag.HasItem("L19FHJ"))
        {
            Success(7f);
            m_StepNow = 7;
            m_Dishs1[0].enabled = m_Dishs1[1].enabled = false;
            m_RoleD[0].enabled = m_Dishs2[0].enabled = true;
            // RoleD frames swap every 0.5 s, then RoleB advances in 1 s steps, so the last
            // callback fires 6 × 0.5 + 3 × 1 = 6 s after the click.
            DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
            {
                m_RoleD[0].enabled = false;
                m_RoleD[1].enabled = true;
            }).AppendInterval(0.5f).AppendCallback(() =>
            {
                m_RoleD[0].enabled = m_Dishs2[1].enabled = true;
                m_RoleD[1].enabled = m_Dishs2[0].enabled = false;
                SoundManager.Instance.PlayEffect(SoundName.effect_gouchi);

            }).AppendInterval(0.5f).AppendCallback(() => {
                m_RoleD[0].enabled = false;
                m_RoleD[1].enabled = true;
                // DOFade to 1 over 1 s with two Yoyo loops fades the glow in and back out, 2 s in
                // all; the item itself is only removed here, 1.5 s after the click.
                m_LightTrans[1].GetComponent<Image>().DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
                bag.DeleteItem("L19FHJ");
                SoundManager.Instance.PlayEffect(SoundName.ui_item);
                SoundManager.Instance.PlayEffect(SoundName.effect_mofa);
            }).AppendInterval(0.5f).AppendCallback(() =>
            {
                m_RoleD[0].enabled = true;
                m_RoleD[1].enabled = m_Dishs2[1].enabled = false;
                SoundManager.Instance.PlayEffect(SoundName.effect_gouchi);
            }).AppendInterval(0.5f).AppendCallback(() =>
            {
                m_RoleD[0].enabled = false;
                m_RoleD[1].enabled = true;
            }).AppendInterval(0.5f).AppendCallback(() =>
            {
                m_RoleD[1].enabled = false;
                m_Dishs1[0].enabled = m_BShock.enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_gouchi);
            }).AppendInterval(1f).AppendCallback(() =>
            {
                m_RoleB[0].enabled = m_HairTrans.GetComponent<Image>().enabled = m_BShock.enabled = false;
                m_RoleB[1].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_wa);
            }).AppendInterval(1f).AppendCallback(() =>
            {
                m_RoleB[1].enabled = false;
                m_RoleB[2].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_gouchi);
            }).AppendInterval(1f).AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_wu);
                m_RoleB[2].enabled = false;
                m_RoleB[3].enabled = true;
            });
        }
        else
        {
            Failed(3f);
            m_Dishs1[0].enabled = m_Dishs1[1].enabled = false;
            m_RoleD[0].enabled = m_Dishs2[0].enabled = true;
            // Failure timeline: four 0.5 s steps, so m_RoleD[2] appears 2 s after the click.
            DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
            {
                m_RoleD[0].enabled = false;
                m_RoleD[1].enabled = true;
            }).AppendInterval(0.5f).AppendCallback(() =>
            {
                m_RoleD[0].enabled = m_Dishs2[1].enabled = true;
                m_RoleD[1].enabled = m_Dishs2[0].enabled = false;
                SoundManager.Instance.PlayEffect(SoundName.effect_gouchi);

            }).AppendInterval(0.5f).AppendCallback(() =>
            {
                m_RoleD[0].enabled = false;
                m_RoleD[1].enabled = true;
            }).AppendInterval(0.5f).AppendCallback(() =>
            {
                m_RoleD[1].enabled = m_Dishs2[1].enabled = false;
                m_RoleD[2].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_wu);
            });

        }
    }
    public void SetL19FHJ1()
    {
        MoveDragPanel(-1300, true, 0.1f);
        SoundManager.Instance.PlayEffect(SoundName.effect_mofa);
        // OnStepComplete fires after each of the two Yoyo loops, at 1 s when the glow peaks and
        // again at 2 s; the second call sets the same frames, so it changes nothing.
        m_LightTrans[2].GetComponent<Image>().DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo).OnStepComplete(() =>
        {
            m_RoleA[0].enabled = false;
            m_RoleA[1].enabled = true;
        });
    }
    public void SetL19FHJ2()
    {
        MoveDragPanel(-550, true, 0.1f);
        SoundManager.Instance.PlayEffect(SoundName.effect_mofa);
        // Same pattern as SetL19FHJ1, applied to m_RoleC frames 1 and 2.
        m_LightTrans[3].GetComponent<Image>().DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo).OnStepComplete(() =>
        {
            m_RoleC[1].enabled = false;
            m_RoleC[2].enabled = true;
        });
    }
    public void SlateClick()
    {
        var bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // A selected item is consumed and its slate frame lit; each branch calls CheckSlate, so
        // whichever of the three comes last, in any order, triggers the merge.
        if (bag.IsSelect("L19Knife"))
        {
            bag.UseItem(true);
            m_Slates[0].enabled = true;
            CheckSlate();
        }
        else if (bag.IsSelect("L19Cloth"))
        {
            bag.UseItem(true);
            m_Slates[1].enabled = true;
            CheckSlate();
        }
        else if (bag.IsSelect("L19Time"))
        {
            bag.UseItem(true);
            m_Slates[2].enabled = true;
            CheckSlate();
        }
        else if (m_Slates[3].enabled)
        {
            bag.GetItem("L19FHJ");
            m_Slates[3].enabled = false;
            // Turning off raycasts on slate 4 stops further clicks, so L19FHJ is granted once.
            m_Slates[4].raycastTarget = false;
            m_StepNow = 6;
        }
    }

    void CheckSlate()
    {
        if (m_Slates[0].enabled && m_Slates[1].enabled && m_Slates[2].enabled)
        {
            m_StepNow = 5;
            // Four Yoyo loops of 0.25 s flash each slate grey and back twice, 1 s in all; the
            // three tweens have the same timing, so only the third carries OnComplete.
            m_Slates[0].DOColor(Color.grey, 0.25f).SetLoops(4, LoopType.Yoyo);
            m_Slates[1].DOColor(Color.grey, 0.25f).SetLoops(4, LoopType.Yoyo);
            m_Slates[2].DOColor(Color.grey, 0.25f).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_mofabaozha);
                m_Slates[0].enabled = m_Slates[1].enabled = m_Slates[2].enabled = false;
                m_Slates[3].enabled = true;
            });
        }
    }
    public void HairClick()
    {
        MoveDragPanel(-950, true, 0.1f);
        // m_LoadingBg catches raycasts while the hair moves, blocking other clicks until the
        // callback below clears it; the hair's own raycast is turned off so it can't be clicked a
        // second time.
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        m_HairTrans.GetComponent<Image>().raycastTarget = false;
        SoundManager.Instance.PlayEffect(SoundName.ui_item);
        MyUtility.Shake();
        m_StepNow = 0;
        m_HairTrans.DOAnchorPosY(125, 0.5f).OnComplete(() =>
        {
            m_XQ[0].enabled = false;
            WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).GetItem("L19XQ");
            // The drop back to y 84 waits 0.5 s and runs on its own, while input is unblocked
            // straight away.
            m_HairTrans.DOAnchorPosY(84, 0.5f).SetDelay(0.5f);
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            SoundManager.Instance.PlayEffect(SoundName.ui_item);
            MyUtility.Shake();
        });
    }
    public void RoleBClick()
    {
        MoveDragPanel(-950, false, 0.1f);
        Failed(1f);
        m_RoleB[0].enabled = m_XQ[0].enabled = m_HairTrans.GetComponent<Image>().enabled = false;
        m_RoleB[4].enabled = true;
        SoundManager.Instance.PlayEffect(SoundName.effect_angryb);
    }
    public void SetL19XQ()
    {
        MoveDragPanel(-950, true, 0.1f);
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        m_XQ[2].enabled = true;
        // Timeline: 0.5 s wait and cry, a 0.2 s OutBack pop of m_XQ[3], another 0.5 s wait, then
        // the knife is thrown.
        DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_cry2, 1f);
            }).Append(
            m_XQ[3].rectTransform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack)).AppendInterval(0.5f).AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_throw);
                m_XQKnife.enabled = true;
                // The spin is started inside the callback, not appended, so it runs alongside the
                // appended drop: four 0.5 s turns last 2 s, matching the 1 s down-and-back Yoyo of
                // the drop.
                m_XQKnife.rectTransform.DORotate(new Vector3(0, 0, -360), 0.5f, RotateMode.FastBeyond360).SetLoops(4).SetEase(Ease.Linear);
            }).Append(
            m_XQKnife.rectTransform.DOAnchorPosY(0, 1f).SetLoops(2, LoopType.Yoyo)).AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_mofabaozha);
                m_XQ[2].enabled = m_XQ[3].enabled = false;
                m_XQ[4].enabled = true;
                MyUtility.Shake();
            }).AppendInterval(0.25f).AppendCallback(() =>
            {
                // The burst scales in over 0.25 s, shrinks from 0.5 s to 0.75 s, and keeps
                // spinning until 1 s, after it has vanished.
                m_LightTrans[0].DOScale(Vector3.one, 0.25f);
                m_LightTrans[0].DORotate(new Vector3(0, 0, -360), 1f, RotateMode.FastBeyond360);
                m_LightTrans[0].DOScale(Vector3.zero, 0.25f).SetDelay(0.5f);
                m_TimeTrans.DOScale(Vector3.one, 0.25f);
                // m_TimeTrans pops in and arcs to (169, -183) with one 80-unit jump over 0.5 s;
                // input is unblocked at the same moment, without waiting for these tweens.
                m_TimeTrans.DOJumpAnchorPos(new Vector2(169, -183), 80, 1, 0.5f);
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });
    }
}
