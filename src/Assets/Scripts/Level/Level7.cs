/*
 * Drives the wood pile and role C by branching on which item is selected in the bag window. Each
 * used item is consumed, plays a sound and a shake, then sets m_StepNow or reports Success/Failed.
 * After that a DOTween sequence or a delayed callback swaps images on and off. A plain click on
 * the wood grants wood once, and m_RoleFire appears only from the third flute blow on.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Level7 : LevelBase
{
    public Image[] m_RoleC;
    public Image m_RoleSound;
    public Image m_RoleFire;
    public Image[] m_Faces;
    public Image[] m_Woods;
    public Image[] m_Kun;
    public Image[] m_WoodFire;
    public Image[] m_Flutes;

    /// <summary>
    /// Counts accepted flute blows and is never reset here, so the third and every later blow take
    /// the m_RoleFire branch.
    /// </summary>
    int m_FluteTime;
    /// <summary>
    /// Set after the plain click, so L7Wood is granted only once.
    /// </summary>
    bool m_GetWood;

    void OnEnable()
    {
        // Grows the sound image to 1.05 over 2 s and back, forever.
        m_RoleSound.rectTransform.DOScale(Vector3.one * 1.05f, 2).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }

    public void WoodClick()
    {
        Window_Bag win = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (win.IsSelect("L7Lighter"))
        {
            Failed(7);

            MoveDragPanel(-550);

            win.UseItem();
            SoundManager.Instance.PlayEffect(SoundName.effect_burn);
            MyUtility.Shake();

            // Timeline: the fire grows from 0 to 0.25 s and the faces appear at 0.25. The fire
            // then shakes three 1 s loops until 3.25 while m_Kun[0] shakes in parallel. The wood
            // fills from 3.25 to 4.25, the fire shrinks from 4 to 4.25, and the second fill runs
            // 4.25 to 4.75 before the last callback.
            Sequence seq = DOTween.Sequence();
            seq.Append(m_WoodFire[0].rectTransform.DOScale(Vector3.one, 0.25f));
            seq.AppendCallback(() =>
            {
                m_Faces[0].enabled = m_Faces[1].enabled = true;
            });
            seq.Append(m_WoodFire[0].rectTransform.DOShakeScale(1, 0.1f, 1).SetLoops(3));
            seq.Insert(0.25f, m_Kun[0].rectTransform.DOShakeScale(1, 0.1f, 1).SetLoops(3));
            seq.Append(m_Woods[1].DOFillAmount(1, 1));
            seq.Insert(4, m_WoodFire[0].rectTransform.DOScale(Vector3.zero, 0.25f));
            seq.Append(m_Woods[2].DOFillAmount(1, 0.5f));
            seq.AppendCallback(() =>
            {
                m_Faces[1].enabled = m_Faces[0].enabled = m_Woods[2].enabled = false;
                SoundManager.Instance.PlayEffect(SoundName.effect_crow);
            });
        }
        else if (win.IsSelect("L7FireWood"))
        {
            MoveDragPanel(-550, true);
			win.UseItem();
            // The wood stops taking clicks, so this burn runs only once.
            m_Woods[0].raycastTarget = false;
            // Raycasts on the loading background stay on until the sequence's final callback at
            // 4.75 s turns them off.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_burn);
            MyUtility.Shake();
            m_StepNow = 4;
            // Same timing as the lighter branch, except m_Kun[1] appears at 3.25 s and fills
            // alongside the wood until 4.25 s.
            Sequence seq = DOTween.Sequence();
            seq.Append(m_WoodFire[1].rectTransform.DOScale(Vector3.one, 0.25f));
            seq.AppendCallback(() =>
            {
                m_Faces[0].enabled = m_Faces[1].enabled = true;
            });
            seq.Append(m_WoodFire[1].rectTransform.DOShakeScale(1, 0.1f, 1).SetLoops(3));
            seq.Insert(0.25f, m_Kun[0].rectTransform.DOShakeScale(1, 0.1f, 1).SetLoops(3));
            seq.AppendCallback(() =>
            {
                m_Kun[1].enabled = true;
            });
            seq.Append(m_Woods[1].DOFillAmount(1, 1));
            seq.Insert(3.25f, m_Kun[1].DOFillAmount(1, 1));
            seq.Insert(4, m_WoodFire[1].rectTransform.DOScale(Vector3.zero, 0.25f));
            seq.Append(m_Woods[2].DOFillAmount(1, 0.5f));
            seq.AppendCallback(() =>
            {
                m_Woods[2].enabled = UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });
        }
        else if (!m_GetWood)
        {
            SoundManager.Instance.PlayEffect(SoundName.ui_item);
            MyUtility.Shake();
            WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).GetItem("L7Wood");
            m_GetWood = true;
            m_StepNow = 0;
        }
    }

    Sequence m_Tweener;
    public void RoleCClick()
    {
        Window_Bag win = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (win.IsSelect("L7Flute"))
        {
            // m_Flutes[1] stays enabled until the final callback 1.5 s later (0.25 fill, 0.25
            // wait, 1 s wait), so clicks during a blow are ignored and not counted.
            if (m_Flutes[1].enabled)
                return;

            m_FluteTime++;
            m_Flutes[1].enabled = m_Flutes[0].enabled = true;
            m_Tweener = DOTween.Sequence().Append(m_Flutes[1].DOFillAmount(1, 0.25f)).AppendCallback(() =>
                {
                    m_Flutes[1].fillAmount = 0;
                }).AppendInterval(0.25f).AppendCallback(() =>
                {
                    m_RoleSound.enabled = m_RoleC[0].enabled = m_Flutes[0].enabled = false;
                    m_RoleC[1].enabled = true;
                    // The count is raised before the sequence starts, so the third accepted click
                    // lands here.
                    if (m_FluteTime >= 3)
                    {
                        m_RoleFire.enabled = true;
                        SoundManager.Instance.PlayEffect(SoundName.effect_angryc2);
                        m_StepNow = 2;
                    }
                    else
                        SoundManager.Instance.PlayEffect(SoundName.effect_angryc);
                }).AppendInterval(1).AppendCallback(() =>
                    {
                        m_RoleSound.enabled = m_RoleC[0].enabled = true;
                        m_RoleFire.enabled = m_Flutes[1].enabled = m_RoleC[1].enabled = false;
                    });
            SoundManager.Instance.PlayEffect(SoundName.effect_cfh);
            MyUtility.Shake();
        }
        else if (win.IsSelect("L7Kun"))
        {
            Success(2);
            MoveDragPanel(-1750);

            m_StepNow = 6;   

			win.UseItem();
			m_RoleSound.enabled = m_RoleC[0].enabled = false;
			m_RoleC[2].enabled = true;
			SoundManager.Instance.PlayEffect(SoundName.effect_wu);
			MyUtility.Shake();
        }
        else if(win.IsSelect("L7Wood"))
        {
            Failed(3);

            MoveDragPanel(-1750);

			win.UseItem();
			m_RoleSound.enabled = m_RoleC[0].enabled =  false;
			m_RoleC[3].enabled = true;
			SoundManager.Instance.PlayEffect(SoundName.effect_angryc3);
			MyUtility.Shake();
			// One second later a second shake swaps m_RoleC[3] for m_RoleC[4].
			CoroutineManager.Instance.DelayTime(1, () =>
			{
				MyUtility.Shake();
				m_RoleC[3].enabled = false;
				m_RoleC[4].enabled = true;
			});
        }
    }

}
