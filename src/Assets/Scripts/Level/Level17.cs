/*
 * Drives a level in which bag items are applied to several characters: an axe on RoleA or the
 * demon fails at once, the Achelous item on the demon reveals the treasure, an axe on Achelous
 * swaps its image, and a seed on RoleC starts a long timed sequence whose ending depends on which
 * seed was used. SetL17Seed1 drops the seed, fades Achelous in and makes both axes clickable. Each
 * click handler consumes the selected item only when it matches, and several of them set
 * m_StepNow. m_SetSeed is shared between RoleCClick and the callbacks of the sequence it builds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;

public class Level17 : LevelBase
{
    public Image[] m_RoleA;
    public Image[] m_RoleC;
    /// <summary>
    /// Index 0 is animated in by SetL17Seed1, index 1 replaces it after an axe hit, and index 2
    /// appears with the treasure.
    /// </summary>
    public Image[] m_Achelous;
    public Image[] m_Axes;
    public Image[] m_Fruits;
    public Image m_Treasure;
    public Image m_DemonTrigger;
    public Image m_DarkMask;
    public RectTransform m_SeedTrans;
    public RectTransform m_HitTrans;
    public RectTransform m_TreeTrans;
    public RectTransform m_FireBallTrans;

    private Sequence m_Tweener;
    /// <summary>
    /// -1 until RoleCClick accepts a seed; it is then 0 or 1, used both as the index into m_Fruits
    /// and to choose the sequence ending.
    /// </summary>
    private int m_SetSeed = -1;

    public void RoleCClick()
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        // Any other selection returns before the item is consumed or anything changes.
        if (bag.IsSelect("L17Seed1"))
        {
            m_SetSeed = 0;
        }
        else if (bag.IsSelect("L17Seed2"))
        {
            m_StepNow = 7;
            m_SetSeed = 1;
        }
        else
        {
            return;
        }
        SoundManager.Instance.PlayEffect(SoundName.ui_item); 
        MyUtility.Shake();
        bag.UseItem(true);
        MoveDragPanel(-375);
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;

        // Timeline traced from the steps: RoleC frames at 0 and 0.5 seconds, mask darkens from 1.0
        // to 2.0, fruit and tree appear at 2.0 to 2.2, screen fades to the loading background from
        // 3.2 to 5.2, back out by 6.3, the eating frame at 6.3, a second fade from 6.8 to 7.8, the
        // ending callback at 7.8, and the failure callback at 9.8.
        m_Tweener = DOTween.Sequence().AppendCallback(()=> {
            m_RoleC[0].enabled = false;
            m_RoleC[1].enabled = true;
        }).AppendInterval(0.5f).AppendCallback(()=> {
            m_RoleC[1].enabled = false;
            m_RoleC[2].enabled = true;
        }).AppendInterval(0.5f).
            Append(m_DarkMask.DOFade(0.4f, 1f)).AppendCallback(()=> {
            m_Fruits[m_SetSeed].enabled = true;
        }).
        Append(m_TreeTrans.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack)).AppendInterval(0.5f).AppendCallback(()=> {
        SoundManager.Instance.PlayEffect(SoundName.effect_wa);
        m_RoleA[1].enabled = true;
        MoveDragPanel(-950);
        }).AppendInterval(0.5f).
        Append(UIRoot.Instance.m_LoadingBg.DOFade(1, 2f))
        .AppendCallback(()=> {
            MoveDragPanel(-375);
            m_RoleC[2].enabled = m_RoleA[1].enabled = false;
            m_RoleA[2].enabled = m_RoleA[4].enabled = true;
        }).AppendInterval(0.1f).Append(UIRoot.Instance.m_LoadingBg.DOFade(0, 1f)).
        AppendCallback(()=>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_chipingguo);
            m_RoleA[4].enabled = m_Fruits[m_SetSeed].enabled = false;
            m_RoleA[5].enabled = true;
            // m_RoleA[6] is shown only for the second seed, and the next callback hides it again.
            if (m_SetSeed == 1) m_RoleA[6].enabled = true;
        }).AppendInterval(0.5f).
        Append(UIRoot.Instance.m_LoadingBg.DOFade(1, 1f)).
        AppendCallback(()=> {
            UIRoot.Instance.m_LoadingBg.DOFade(0, 2f);
            m_DarkMask.DOFade(0, 2f);
            m_RoleA[6].enabled = m_RoleA[5].enabled = false;
            if(m_SetSeed == 1)
            {
                // Killing the running sequence from inside its own callback stops the remaining
                // 2-second interval, so the Failed callback at the end never runs for the second
                // seed.
                m_Tweener.Kill();
                m_RoleA[7].enabled = true;
                Success(3f);
            }
            else
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_cry);
                m_RoleA[2].enabled = m_RoleA[0].enabled = m_RoleC[4].enabled = m_RoleC[3].enabled = true;
                m_RoleC[4].rectTransform.DOScale(Vector3.one, 0.2f).SetDelay(0.5f).OnComplete(()=> {
                    m_RoleC[4].rectTransform.DOShakeScale(2, 0.1f, 100, 90, true);
                });
            }
        }).AppendInterval(2f).AppendCallback(()=> {
            // Reached only for the first seed, 2 seconds after the crying scene starts.
            SoundManager.Instance.PlayEffect(SoundName.effect_ks);
            MoveDragPanel(-950);
            Failed(2);
        });
    }
    public void RoleAClick()
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // Either axe works; selecting anything else leaves the click without effect.
        if(bag.IsSelect("L17AxeGold") || bag.IsSelect("L17AxeMetal"))
        {
            bag.UseItem(true);
            MoveDragPanel(-940f);
            m_RoleA[0].enabled = false;
            m_RoleA[3].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_angryb);
            Failed(1f);
        }
    }
    public void DemonClick()
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (bag.IsSelect("L17AxeGold") || bag.IsSelect("L17AxeMetal"))
        {
            bag.UseItem(true);
            MoveDragPanel(-1500);
            // Failed is called right away, before the fireball animation below has played.
            Failed(2f);
            SoundManager.Instance.PlayEffect(SoundName.effect_magicCircle);
            MyUtility.Shake();
            // Loops forever: -1 gives no loop limit, and no code in this class stops it.
            m_FireBallTrans.DORotate(new Vector3(0, 0, -360), 0.25f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
            m_FireBallTrans.DOScale(new Vector3(0.25f, 0.25f, 0.25f), 1f).
                OnComplete(()=>
                {
                // After shrinking to a quarter size over 1 second, the fireball moves to x 400
                // while growing to ten times size in 0.5 seconds, then the screen shakes and the
                // loading background turns black.
                m_FireBallTrans.DOAnchorPos(new Vector2(400f, 0f), 0.5f, false);
                    m_FireBallTrans.DOScale(new Vector3(10f, 10f, 10f), 0.5f).
                    OnComplete(() =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_stick);
                        MyUtility.Shake();
                        UIRoot.Instance.m_LoadingBg.color = Color.black;
                    });
                });
        }
        else if(bag.IsSelect("L17Achelous"))
        {
            m_StepNow = 5;
            bag.UseItem(true);
            m_Treasure.enabled = m_Achelous[2].enabled = true;
            // Turns off raycasting on the demon trigger after the treasure appears.
            m_DemonTrigger.raycastTarget = false;
            SoundManager.Instance.PlayEffect(SoundName.ui_item);
            MyUtility.Shake();
        }
    }
    public void SetL17Seed1()
    {
        // The seed falls to y -290 after a 0.5-second delay; Achelous then rises and fades in, and
        // only when that fade completes do the two axes fade in and begin receiving raycasts.
        m_SeedTrans.DOAnchorPosY(-290f, 1f).SetDelay(0.5f).
            OnComplete(()=>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_luoshui);
                m_Achelous[0].rectTransform.DOAnchorPosY(-10f, 1f).SetDelay(0.5f);
                m_Achelous[0].DOFade(1, 1f).SetDelay(0.5f).OnComplete(()=> {
                    SoundManager.Instance.PlayEffect(SoundName.effect_magic);

                    m_Axes[0].DOFade(1, 1f);
                    m_Axes[1].DOFade(1, 1f);
                    m_Axes[0].raycastTarget = m_Axes[1].raycastTarget = true;
                });
            });
    }
    public void AchelousClick()
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if(bag.IsSelect("L17AxeGold") || bag.IsSelect("L17AxeMetal"))
        {
            m_StepNow = 3;
            bag.UseItem(true);
            SoundManager.Instance.PlayEffect(SoundName.effect_stick);
            MyUtility.Shake();
            // The hit image pops in over 0.15 seconds; on completion it and the first Achelous
            // image are hidden and the second Achelous image is shown.
            m_HitTrans.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack)
                .OnComplete(()=> {
                    m_Achelous[0].enabled = m_HitTrans.GetComponent<Image>().enabled = false;
                    m_Achelous[1].enabled = true;
                });
        }
    }

}
