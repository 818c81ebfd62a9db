/*
 * Level 24 hands bag items between two characters. The scissor step adds "L24Hair" to the bag, and
 * RoleBClick accepts that hair for success, or the mirror or scissor for two different failure
 * poses. SetL24Paper and OpenSuitcase play scripted movements of the photo, key and mouse. The one
 * delayed step is kept in m_Tweener so OnDisable can kill it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 第24关
/// </summary>
public class Level24 : LevelBase
{
    public Image[]              m_RoleA;   //人物1
    public Image[]              m_RoleB;   //人物2
    public Image[]              m_Papers;  //老照片
    public Image[]              m_Dreams;  //意象
    public RectTransform        m_KeyTrans;//钥匙
    public RectTransform        m_MouseTrans;//老鼠
    private Sequence            m_Tweener;//动画
    /// <summary>
    /// 禁用
    /// </summary>
    private void OnDisable()
    {
        m_Tweener.Kill();
    }
    /// <summary>
    /// 打开行李
    /// </summary>
    private void OpenSuitcase()
    {
        // Slides the mouse graphic to y -15 over 1s.
        m_MouseTrans.DOAnchorPosY(-15f, 1f);
    }
    /// <summary>
    /// 设置L24Paper
    /// </summary>
    public void SetL24Paper()
    {
        m_Dreams[1].enabled = false;
        // Three steps chained by OnComplete: the photo moves in 1s, swaps to its second image and
        // slides to y -130 in 1s, then the key jumps in 0.5s. The sound plays about 2.5s after the
        // call.
        m_Papers[0].rectTransform.DOAnchorPos(new Vector2(-706f,336f),1f).OnComplete(() =>
        {
            m_Papers[1].enabled = true;
            m_Papers[0].enabled = false;
            m_Papers[1].rectTransform.DOAnchorPosY(-130,1f).OnComplete(()=>
            {
                m_KeyTrans.DOJumpAnchorPos(new Vector2(0, -41.5f), 60f, 1, 0.5f).OnComplete(()=>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_pa,1f);
                });
            });
        });
    }
    /// <summary>
    /// 设置L24Scissor
    /// </summary>
    public void SetL24Scissor()
    {
        m_RoleA[0].enabled = false;
        m_RoleA[1].enabled = true;
        SoundManager.Instance.PlayEffect(SoundName.effect_jiandao,1f);
        // The hair is granted only after the 1s cut pose, and then character 1 switches to
        // m_RoleA[2].
        m_Tweener = DOTween.Sequence().AppendInterval(1f).AppendCallback(
            ()=>
            {
                m_RoleA[1].enabled = false;
                m_RoleA[2].enabled = true;
                WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).GetItem("L24Hair");
            });

    }
    /// <summary>
    /// 点击角色2
    /// </summary>
    public void RoleBClick()
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (bag.IsSelect("L24Hair"))
        {
            // A success also replaces the m_RoleA[2] pose set by SetL24Scissor with m_RoleA[3].
            m_StepNow = 7;
            Success(2f);
            MoveDragPanel(-950f, false, 0.1f);
            m_RoleB[0].enabled = false;
            m_RoleB[3].enabled = true;
            m_RoleA[2].enabled = false;
            m_RoleA[3].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_wa,1f);
        }
        else if (bag.IsSelect("L24Mirrow"))
        {
            Failed(2f);
            MoveDragPanel(-950f, false, 0.1f);
            m_RoleB[0].enabled = false;
            m_RoleB[1].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_cry2,1f);
        }
        else if (bag.IsSelect("L24Scissor"))
        {
            Failed(2f);
            MoveDragPanel(-950f, false, 0.1f);
            m_RoleB[0].enabled = false;
            m_RoleB[2].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_cry,1f);
        }
        else
        {
            // Any other selection returns here, so only the three named items are consumed and
            // hide m_Dreams[0].
            return;
        }
        bag.UseItem(true);
        m_Dreams[0].enabled = false;
        MyUtility.Shake();
    }
    
}
