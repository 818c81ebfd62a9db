/*
 * Level 23 lets the player feed eggs from the bag to character 1, which reveals birds, and then
 * take a crown. It places the crown on character 2 for success, or spins a turntable for failure.
 * RoleAClick advances m_StepNow from 4 to 5 across repeated clicks. The egg sequences are stored
 * in m_Tweener so OnDisable can kill them. SetL23Egg1 only makes m_GetEggTrigger clickable after
 * its fade ends.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 第23关
/// </summary>
public class Level23 : LevelBase
{
    public Image[]              m_RoleA;   //人物1
    public Image[]              m_RoleB;   //人物2
    public Image[]              m_Eggs;    //鸡蛋
    public Image[]              m_Birds;   //鸟
    public Image                m_GetEggTrigger;  //取出鸡蛋的触发
    public Text[]               m_Texts;   //士气增加
    public RectTransform[]      m_Banners; //人物出现的横幅
    public RectTransform        m_Pointer; //指针
    /// <summary>
    /// Holds the latest egg sequence from RoleAClick; each new egg branch replaces the previous
    /// reference.
    /// </summary>
    private Sequence             m_Tweener; //动画
    /// <summary>
    /// 禁用
    /// </summary>
    private void OnDisable()
    {
        m_Tweener.Kill();
    }
    /// <summary>
    /// 点击角色1
    /// </summary>
    public void RoleAClick()
    {

        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // Branches are checked in order, so a selected egg takes priority over the bird state. The
        // third branch is reached only after egg 2 has shown m_Birds[1].
        if (bag.IsSelect("L23Egg1"))
        {
            bag.UseItem(true);
            m_Eggs[0].enabled = true;
            // Staged reveal: at 1s m_Eggs[1] appears with a sound, and at 2s m_Birds[0] appears.
            m_Tweener = DOTween.Sequence().AppendInterval(1f).AppendCallback(()=>
                        {
                            m_Eggs[1].enabled = true;
                            SoundManager.Instance.PlayEffect(SoundName.effect_chipingguo,1f);
                        }).
                        AppendInterval(1f).AppendCallback(() =>
                        {
                            m_Birds[0].enabled = true;
                            SoundManager.Instance.PlayEffect(SoundName.effect_niaojiao, 1f);
                        });
                        
        }
        else if (bag.IsSelect("L23Egg2") )
        {
            m_StepNow = 4;
            bag.UseItem(true);
            m_Eggs[2].enabled = true;
            m_Tweener = DOTween
                        .Sequence().
                          
                        AppendInterval(1f).
                        AppendCallback(()=>
                        {
                            m_Eggs[3].enabled = true;
                            SoundManager.Instance.PlayEffect(SoundName.effect_chipingguo,1f);
                        }).
                        AppendInterval(1f).AppendCallback(() =>
                        {
                            m_Birds[1].enabled = true;
                            SoundManager.Instance.PlayEffect(SoundName.effect_niaojiao, 1f);
                        });
                        

        }
        else if (m_Birds[1].enabled)
        {
            m_StepNow = 5;
            bag.GetItem("L23Crown");
            m_Birds[1].enabled = false;
            m_Birds[2].enabled = true;
        }
        else
        {
            // With no matching item or bird, the click returns here and skips the shake and item
            // sound below.
            return;
        }
        MyUtility.Shake();
        SoundManager.Instance.PlayEffect(SoundName.ui_item,1f);
    }
    /// <summary>
    /// 设置L23Crown
    /// </summary>
    public void SetL23Crown()
    {
        Success(5f);
        MoveDragPanel(-1600f, false, 0.1f);
        SoundManager.Instance.PlayEffect(SoundName.effect_mofa,1f);
        for (int i = 0; i < m_Banners.Length; i++)
        {
            // Each banner waits i*0.15s, so with three banners the last starts at 0.3s, and each
            // overshoots as it scales to 1.
            m_Banners[i].DOScale(Vector3.one,0.25f).SetDelay(i*0.15f).SetEase(Ease.OutBack);
        }
        CoroutineManager.Instance.DelayTime(2f, () =>
        {
            m_RoleB[0].enabled = false;
            m_RoleB[2].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_cry2,1f);
            for (int i = 0; i < m_Texts.Length; i++)
            {
                // Random.Range with ints excludes the upper bound, so each text shows a value from
                // -100 to -499.
                m_Texts[i].text = (-UnityEngine.Random.Range(100, 500)).ToString();
                // Texts are staggered by 0.5s each and rise to y 350 over 3s.
                m_Texts[i].DOFade(1f,0.1f).SetDelay(i*0.5f);
                m_Texts[i].rectTransform.DOAnchorPosY(350, 3f).SetDelay(i * 0.5f).SetEase(Ease.Linear);
            }
        }, null);
    }

    //设置角色2的皇冠
    public void SetRoleBCrown()
    {
        m_RoleB[0].enabled = false;
        m_RoleB[1].enabled = true;
    }
    /// <summary>
    /// 设置L23Egg1
    /// </summary>
    public void SetL23Egg1()
    {
        m_Eggs[5].DOFade(1f,1f).OnComplete(()=>
        {
            // Enabled only after the 1s fade, so m_GetEggTrigger cannot be clicked while the egg
            // is still invisible.
            m_GetEggTrigger.raycastTarget = true;
        });
    }
    /// <summary>
    /// 点击到TurnTable
    /// </summary>
    public void TurnTableClick()
    {
        Failed(6f);
        MoveDragPanel(-1600f, false, 0.1f);
        SoundManager.Instance.PlayEffect(SoundName.effect_zp,1f);
        MyUtility.Shake();
        // Four loops of a 0.5s full turn give 2s of spinning before the settle rotation.
        m_Pointer.DORotate(new Vector3(0,0,-360),0.5f,RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(4).OnComplete(() =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_wa,1f);
            m_RoleB[0].enabled = false;
            m_RoleB[1].enabled = true;
            // -1125 is three full turns plus 45 degrees; this rotation uses the default rotate
            // mode, unlike the FastBeyond360 spin above.
            m_Pointer.DORotate(new Vector3(0,0,-1125),2f).SetEase(Ease.OutCubic);
        });
        m_Texts[0].text = "+100";
        // The 4s delay matches the 2s spin plus the 2s settle, so "+100" appears as the pointer
        // stops.
        m_Texts[0].DOFade(1f,0.1f).SetDelay(4f);
        m_Texts[0].rectTransform.DOAnchorPosY(350, 3f).SetDelay(4f);
    }
}
