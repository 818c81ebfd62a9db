/*
 * Shows a countdown on enable, then runs a 10 s race in which m_MoveTrans and a flag slide left;
 * if the race finishes, the level fails. Clicking RoleB or RoleC with the bag's shield or DaLi
 * item places that item on the role, and some clicks return a placed shield to the bag. Each
 * change sets m_Tweener.timeScale from which roles hold which items. Shield and DaLi both on RoleB
 * replace the race with a 3 s slide the other way that ends in Success. m_Tweener is shared by all
 * handlers and is replaced or killed in place.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Level12 : LevelBase
{
    public Image[] m_RoleB;
    public Image[] m_RoleC;
    public Image[] m_Shield;
    public Image[] m_DaLi;
    public Image[] m_Flags;
    public Text m_Text;
    public RectTransform m_MoveTrans;
    public ParticleSystem[] m_ZP;
    private Sequence m_Tweener;

    private void OnDisable()
    {
        m_Text.rectTransform.DOKill();
        m_Tweener.Kill();
    }

    void OnEnable()
    {
        // Blocks input through the loading background until the countdown ends after 2 s.
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        int count = 3;
        SoundManager.Instance.PlayEffect(SoundName.effect_deng1);
        // Four 0.5 s loops. Each step decrements count, which goes 2, 1, 0, -1, so the text shows
        // 2, 1, Fight, Fight, with effect_deng2 on the last two steps.
        m_Text.rectTransform.DOScale(Vector3.one, 0.5f).SetLoops(4,LoopType.Restart).OnStepComplete(() => 
        {
            count--;
            if (count < 1)
            {
                m_Text.text = "Fight";
                SoundManager.Instance.PlayEffect(SoundName.effect_deng2);
            }
            else 
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_deng1);
                m_Text.text = count.ToString();
            }
            
        }).OnComplete(()=> 
        {
            UIRoot.Instance.m_LoadingBg.raycastTarget = m_Text.enabled = false;
            // Both moves take 10 s, and the 1 s punch looped 10 times covers the same span, so the
            // bobbing stops when the slide ends.
            m_Tweener = DOTween.Sequence()
            .Append(m_Flags[1].rectTransform.DOAnchorPosX(-230, 10).SetEase(Ease.Linear))
            .Insert(0,m_MoveTrans.DOAnchorPosX(-170, 10).SetEase(Ease.Linear))
            .Insert(0,m_MoveTrans.DOPunchAnchorPos(new Vector2(0, 5), 1).SetLoops(10)).OnComplete(()=> 
            {
                // Reaching the end of the race without it being replaced is the failure path.
                m_MoveTrans.gameObject.SetActive(false);
                m_RoleB[2].enabled = m_RoleC[1].enabled = true;
                m_Flags[0].enabled = m_Flags[1].enabled = false;
                MoveDragPanel(-950);
                Failed(2);
            });
        });
    }

    public void RoleBClick()
    {
        Window_Bag tBag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (tBag.IsSelect("L12DaLi"))
        {
            tBag.UseItem(true);
            m_StepNow = 3;
            MyUtility.Shake(1);
            m_DaLi[0].enabled = true;
            // With the shield already on RoleB, the DaLi completes the pair. The race is killed
            // and replaced by a 3 s slide to +230 and +170 that ends in Success; the 0.5 s punch
            // looped 6 times matches the slide length.
            if (m_Shield[0].enabled)
            {
                m_Tweener.Kill();
                SoundManager.Instance.PlayEffect(SoundName.effect_angryb2);
                m_Tweener = DOTween.Sequence()
           .Append(m_Flags[1].rectTransform.DOAnchorPosX(230, 3).SetEase(Ease.Linear))
           .Insert(0, m_MoveTrans.DOAnchorPosX(170, 3).SetEase(Ease.Linear))
           .Insert(0, m_MoveTrans.DOPunchAnchorPos(new Vector2(0, 5), 0.5f).SetLoops(6))
           .OnComplete(() =>
           {
               m_MoveTrans.gameObject.SetActive(false);
               m_RoleB[1].enabled = m_RoleC[2].enabled = true;
               m_Flags[0].enabled = m_Flags[1].enabled = false;
               MoveDragPanel(-950);
               Success(2);
           });
            }
            else if (m_Shield[1].enabled)
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_angryb);
                // timeScale scales the race: 0.5 stretches its 10 s to 20 s of real time, and 0.25
                // stretches it to 40 s.
                m_Tweener.timeScale = 0.5f;
            }
            else
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_angryb);
                m_Tweener.timeScale = 0.25f;
            }
        }else if (tBag.IsSelect("L12Shield"))
        {
            tBag.UseItem(true);
            m_StepNow = 1;
            m_Shield[0].enabled = true;
            m_ZP[0].Play();
            MyUtility.Shake(1);
            // Mirrors the DaLi branch above: a shield added to a RoleB that already holds DaLi
            // starts the same winning slide.
            if (m_DaLi[0].enabled)
            {
                m_Tweener.Kill();
                SoundManager.Instance.PlayEffect(SoundName.effect_angryb2);
                m_Tweener = DOTween.Sequence()
                .Append(m_Flags[1].rectTransform.DOAnchorPosX(230, 3).SetEase(Ease.Linear))
                .Insert(0, m_MoveTrans.DOAnchorPosX(170, 3).SetEase(Ease.Linear))
                .Insert(0, m_MoveTrans.DOPunchAnchorPos(new Vector2(0, 5), 0.5f).SetLoops(6))
                .OnComplete(() =>
                {
                    m_MoveTrans.gameObject.SetActive(false);
                    m_RoleB[1].enabled = m_RoleC[2].enabled = true;
                    m_Flags[0].enabled = m_Flags[1].enabled = false;
                    MoveDragPanel(-950);
                    Success(2);
                });
            }
            else if (m_DaLi[1].enabled)
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_angryb);
                m_Tweener.timeScale = 0.5f;
                
            }
            else
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_angryb);
                m_Tweener.timeScale = 0.25f;
            }
        }
        else if (m_Shield[0].enabled)
        {
            m_Shield[0].enabled = false;
            tBag.GetItem("L12Shield");
            SoundManager.Instance.PlayEffect(SoundName.ui_item);
            MyUtility.Shake(1);
            m_ZP[0].Stop();
            if (m_DaLi[0].enabled)
            {
                m_Tweener.timeScale = 0.25f;
            }
            else
            {
                m_Tweener.timeScale = 0.5f;
            }
        }
    }
    public void RoleCClick()
    {
        Window_Bag tBag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (tBag.IsSelect("L12DaLi"))
        {
            tBag.UseItem(true);
            m_DaLi[1].enabled = true;
            MyUtility.Shake(1);
            SoundManager.Instance.PlayEffect(SoundName.effect_angryc);
            // DaLi on RoleC sets the rate from the shields: 0.5 with RoleB shielded, 2 with RoleC
            // shielded (the race then runs in 5 s), and 1 otherwise.
            if (m_Shield[0].enabled)
            {
                m_Tweener.timeScale = 0.5f;
            }
            else if (m_Shield[1].enabled)
            {
                m_Tweener.timeScale = 2;
            }
            else
            {
                m_Tweener.timeScale = 1;
            }
        }
        else if (m_Shield[1].enabled)
        {
            tBag.GetItem("L12Shield");
             m_StepNow = 0;
            SoundManager.Instance.PlayEffect(SoundName.ui_item);
            MyUtility.Shake(1);
            m_Tweener.timeScale/=2;
            m_Shield[1].enabled = false;
            m_ZP[1].Stop();
            // After the shield leaves RoleC, the rate depends on where DaLi is: 0.25 on RoleB, 1
            // on RoleC, 0.5 otherwise.
            if (m_DaLi[0].enabled)
            {
                m_Tweener.timeScale = 0.25f;
            }
            else if (m_DaLi[1].enabled)
            {
                m_Tweener.timeScale = 1;
            }
            else
            {
                m_Tweener.timeScale = 0.5f;
            }
        }
        else if (tBag.IsSelect("L12Shield"))
        {
            tBag.UseItem(true);
            MyUtility.Shake(1);
            m_Shield[1].enabled = true;
            m_Tweener.timeScale *= 2;
            m_ZP[1].Play();
            SoundManager.Instance.PlayEffect(SoundName.effect_angryc);
            // With the shield now on RoleC, the rate is 0.5 if RoleB holds DaLi, 2 if RoleC holds
            // DaLi, and 1 otherwise.
            if (m_DaLi[0].enabled)
            {
                m_Tweener.timeScale = 0.5f;
            }
            else if (m_DaLi[1].enabled)
            {
                m_Tweener.timeScale = 2;
            }
            else
            {
                m_Tweener.timeScale = 1;
            }
        }
    }
}
