/*
 * Plays the level's ending once three items are placed. Each setter raises its own flag and calls
 * CheckFinish, which starts a chain of fades only when all three flags are set. The ending shows
 * the final scene and types three lines split from a localized string. It then leaves a share
 * button and a finish button that opens the result window.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Level26 : LevelBase
{
    public Image m_RoleC;
    public Image m_Computer;
    public Image[] m_Finals;
    public Image m_FinalBG;
    public Image[] m_DrakMasks;
    public Image m_Share;
    public Text[] m_Texts;
    public RectTransform m_Shower;
    public RectTransform m_Fire;
    bool m_SetPlug;
    bool m_SetShelf;
    bool m_SetTape;

    private void OnDisable()
    {
        m_Shower.DOKill();
        m_Fire.DOKill();
    }

    private void OnEnable()
    {
        // Both loops are infinite (-1), so OnDisable must kill them.
        m_Shower.DOShakeScale(1, 0.1f, 5).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        m_Fire.DOShakeScale(1, 0.1f, 5).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }

    public void SetL26Tape()
    {
        m_SetTape = true;
        CheckFinish();
    }

    public void SetL26Plug()
    {
        m_SetPlug = true;
        CheckFinish();
    }

    public void SetL26Shelf()
    {
        m_SetShelf = true;
        CheckFinish();
    }

    public void CheckFinish()
    {
        if (m_SetTape && m_SetPlug && m_SetShelf)
        {
            // Input stays blocked through the whole ending and is released only after the texts
            // fade.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
            WindowManager.Instance.CloseWindow(WindowName.Window_Common);
            // Mask timeline: fade to black over 2 s, swap in the final scene while it is hidden,
            // reveal over 2 s, wait 1 s, then fade to black again over 2 s.
            m_DrakMasks[1].DOFade(1, 2).OnComplete(() =>
            {
                MoveDragPanel(-1550, false, 0);
                for (int a = 0; a < m_Finals.Length; ++a)
                {
                    m_Finals[a].enabled = true;
                }
                m_RoleC.enabled = false;
                m_DrakMasks[1].DOFade(0, 2).OnComplete(() =>
                {
                    m_DrakMasks[1].DOFade(1, 2).SetDelay(1).OnComplete(() =>
                    {
                        m_Share.enabled = true;
                        m_DrakMasks[0].enabled = m_FinalBG.enabled = true;
                        string[] str = LanguageManager.Instance.GetString(LanguageID.FinalText).Split('|');
                        // Every piece except the last loses its final character, so "ab;|cd" gives
                        // "ab" and "cd". The string needs at least three pieces for the typing
                        // below.
                        for (int a = 0; a < str.Length - 1; ++a)
                        {
                            str[a] = str[a].Substring(0, str[a].Length - 1);
                        }
                        // Typing is staggered: text 0 runs over 0–2 s, text 1 over 3–4 s, and text
                        // 2 over 5–7 s.
                        m_Texts[0].DOText(str[0], 2);
                        m_Texts[1].DOText(str[1], 1).SetDelay(3);
                        m_Texts[2].DOText(str[2], 2).SetDelay(5).OnComplete(() =>
                        {

                            for (int a = 0; a < m_Texts.Length; ++a)
                            {
                                m_Texts[a].DOFade(0, 2).SetDelay(1);
                            }
                            m_DrakMasks[1].DOFade(0, 2).SetDelay(1).OnComplete(() =>
                            {
                                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                            });
                        });
                    });
                });
            });
        }
    }

    public void Btn_Finish()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_item, 1);
        UIRoot.Instance.CaptureShare(() =>
        {
            WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).LateSuccess();
        });
    }

    public void Btn_Share()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_item, 1);
        m_Share.enabled = false;
        // Hiding the button and waiting a frame keeps it out of the screenshot; sharing waits one
        // more frame because the capture happens at the end of a frame.
        CoroutineManager.Instance.DelayFrame(() =>
         {
             ScreenCapture.CaptureScreenshot("ScreenShot.jpg");
             CoroutineManager.Instance.DelayFrame(() =>
              {
                  MyUtility.Share();
              });
         });
    }
}
