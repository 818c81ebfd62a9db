/*
 * Phone keypad lock. A failed call shows the next name from the list, blocks back, call and keypad
 * during a red flash, then clears all text. Opening shows the last name with a green flash. The
 * call button always counts as a failure.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class L3Phone : LockClickBase
{
    public Image m_BackTrigger;
    public Image m_CallTrigger;
    public Text m_ChName;

    string[] m_ChNames = { "Luffy", "Naruto", "Ichigo", "Lelouch", "Eren", "Saitama", "Guts", "KaNoJyo" };

    int m_NameIndex = 1;

    public override void Failed(string paramters = null)
    {
        m_ChName.text = m_ChNames[m_NameIndex];
        // Modulo Length-1 (7) makes the index run 1..6 then 0, so a failure never shows the last
        // name, which LockOpen shows.
        m_NameIndex = (m_NameIndex + 1) % (m_ChNames.Length - 1);

        m_BackTrigger.raycastTarget = m_CallTrigger.raycastTarget = false;
        for (int k = 0; k < m_Triggers.Length; k++)
        {
            m_Triggers[k].raycastTarget = false;
        }

        m_Text.DOColor(Color.red, 0.25f).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
        {
            for (int k = 0; k < m_Triggers.Length; k++)
            {
                m_Triggers[k].raycastTarget = true;
            }
            m_BackTrigger.raycastTarget = m_CallTrigger.raycastTarget = true;
            // Clears the name, the shown digits and the typed key together once the flash ends.
            m_ChName.text = m_Text.text = m_MyKey = string.Empty;
        });
    }
    public override void LockOpen(string paramters = null)
    {
        m_ChName.text = m_ChNames[m_ChNames.Length - 1];
        m_Text.DOColor(Color.green, 0.25f).SetLoops(4, LoopType.Yoyo);
        // The base gets no parameter, so the level's message receives null instead of the key
        // index.
        base.LockOpen();
    }

    public void Btn_Call()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_item);
        Failed();
    }

}
