/*
 * Level 22's click handlers swap which Image variant of each character is shown and chain DOTween
 * animations: one path fails at the ice or at RoleD, and the other succeeds through the hole and
 * then the hair. The handlers share m_RoleB, m_RoleD and the light arrays. HoleClick shows
 * m_RoleB[5] and [6], which HairClick hides again. HoleClick also raises m_DragPanel to y 1624,
 * and HairClick returns it to 0 after its light show.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 第22关
/// </summary>
public class Level22 : LevelBase
{
    /// <summary>
    /// Variants of character 1; the handlers show one index and hide another to change its pose.
    /// </summary>
    public Image[]                       m_RoleB;       //人物1
    public Image[]                       m_RoleD;       //人物2
    public Image[]                       m_Lights;      //光柱1
    public Image                         m_Ice;         //冰块
    public Image                         m_Atmosphere;  //雰囲気
    /// <summary>
    /// 点击到了冰块
    /// </summary>
    public void IceClick()
    {
        // Converts the click into m_DragPanel's local space so the frozen variant appears where
        // the player clicked.
        Failed(2f);
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            m_DragPanel.GetComponent<RectTransform>(), Input.mousePosition,
            Camera.main, out localPos);
        MoveDragPanel(-localPos.x, false, 0.1f);
        // The panel is shifted by -localPos.x, and 1125 is subtracted to place m_RoleB[1]; a click
        // at local x 1500 puts it at x 375, keeping its own y.
        localPos.x -= 1125f;
        m_RoleB[0].enabled = false;
        m_RoleB[1].enabled = true;
        localPos.y         = m_RoleB[1].rectTransform.anchoredPosition.y;
        m_RoleB[1].rectTransform.anchoredPosition = localPos;
        SoundManager.Instance.PlayEffect(SoundName.effect_freeze, 1f);
        MyUtility.Shake();
    }
    /// <summary>
    /// 点击到了洞
    /// </summary>
    public void HoleClick()
    {
        m_StepNow = 2;
        MoveDragPanel(-950f, false, 0.1f);
        // Input is blocked from here until the m_RoleB[4] tween completes: a 2s delay plus 2s of
        // movement, so about 4s.
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        m_RoleB[0].enabled                        = false;
        m_RoleB[3].enabled                        = true;
        m_RoleB[3].rectTransform.DOJumpAnchorPos(new Vector2(-168.5f, -800f), 600f, 1, 2f);
        // Starts after 1s and runs 4s, scrolling the view up while m_RoleB[3] falls.
        m_DragPanel.GetComponent<RectTransform>().DOAnchorPosY(1624f, 4f).SetDelay(1f);
        SoundManager.Instance.PlayEffect(SoundName.effect_throw, 1f);
        MyUtility.Shake();
        m_RoleB[4].rectTransform.DOAnchorPosY(-280f, 2f).SetDelay(2f).OnComplete(() =>
        {
            m_RoleB[4].enabled = false;
            m_RoleB[5].enabled = m_RoleB[6].enabled = true;
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
        });

    }
    /// <summary>
    /// 点击到RoleD
    /// </summary>
    public void RoleDClick()
    {
        // Any selected bag item is consumed before the angry variant shows; with no selection,
        // nothing is used.
        Failed(2f);
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (bag.m_SelectedItem  != null)
        {
            bag.UseItem(true);
        }
        m_RoleD[0].enabled = false;
        m_RoleD[1].enabled = true;
        SoundManager.Instance.PlayEffect(SoundName.effect_angryc3, 1f);
        MyUtility.Shake();
    }
    /// <summary>
    /// 点击到毛发
    /// </summary>
    public void HairClick()
    {
        m_StepNow = 3;
        Success(11f);
        m_RoleD[0].enabled = m_RoleB[5].enabled = m_RoleB[6].enabled = false;
        m_RoleD[2].enabled = m_Lights[0].enabled = true;
        // Three restart loops of a 1s sequence: fade in over 0.25s, move to y -10 over 1s, fade
        // out from 0.75s. The light pulses for about 3s.
        m_Lights[0].rectTransform.DOShakeScale(3f, 0.1f, 100).SetEase(Ease.Linear);
        SoundManager.Instance.PlayEffect(SoundName.effect_mofa, 1f);
        MyUtility.Shake();
        DOTween.Sequence().
            Append(m_Lights[1].DOFade(1f, 0.25f)).
            Insert(0f, m_Lights[1].rectTransform.DOAnchorPosY(-10f, 1f)).
            Insert(0.75f, m_Lights[1].DOFade(0f, 0.25f)).
            SetLoops(3,LoopType.Restart).
            OnComplete(() =>
            {
                // Undoes the HoleClick scene: panel back to y 0, m_RoleB[4] up to 880, then
                // m_RoleB[3] jumps out and becomes m_RoleB[2] while the ice fades away.
                m_RoleD[2].enabled = m_Lights[0].enabled = m_Lights[1].enabled = false;
                m_RoleD[0].enabled = m_RoleB[4].enabled = true;
                m_DragPanel.GetComponent<RectTransform>().DOAnchorPosY(0f, 4f);
                SoundManager.Instance.PlayEffect(SoundName.effect_throw,1f);
                m_RoleB[4].rectTransform.DOAnchorPosY(880f, 2f).OnComplete(() =>
                {
                    m_RoleB[3].rectTransform.DOJumpAnchorPos(new Vector2(127f,-290f),400f,1,2f).OnComplete(() =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_baoqi, 1f);
                        m_RoleB[3].enabled = false;
                        m_RoleB[2].enabled = true;
                        m_Atmosphere.DOFade(0.2f,3f);
                        m_Ice.DOFade(0f,3f);
                    });
                });
            });

    }
}
