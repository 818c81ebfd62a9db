/*
 * Keypad lock: each trigger press appends its index to a typed string shown in m_Text. When the
 * string equals any key the lock opens with that key's index as parameter; once it reaches the
 * longest key's length without a match, the text flashes red and the input is cleared.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LockClickBase : LockBase
{
    public Text m_Text;
    public string[] m_Keys;

    protected string m_MyKey = string.Empty;
    protected int m_MaxLength;

    public override void Init(params object[] paramters)
    {
        base.Init(paramters);
        // m_MaxLength becomes the longest key, so keys "12" and "4031" give 4.
        for (int i = 0; i < m_Keys.Length; i++)
        {
            if (m_Keys[i].Length > m_MaxLength)
            {
                m_MaxLength = m_Keys[i].Length;
            }
        }
    }

    public virtual void Failed(string paramters = null)
    {
        // Four yoyo loops of 0.1 s go red, back, red, back, ending on the original colour;
        // triggers are blocked for the whole flash and the input is cleared at its end.
        m_Text.DOColor(Color.red, 0.1f)
            .SetLoops(4, LoopType.Yoyo)
            .OnStart(() =>
            {
                for (int i = 0; i < m_Triggers.Length; i++)
                {
                    m_Triggers[i].raycastTarget = false;
                }
            })
            .OnComplete(() =>
            {
                for (int i = 0; i < m_Triggers.Length; i++)
                {
                    m_Triggers[i].raycastTarget = true;
                }
                m_Text.text = m_MyKey = string.Empty;
            });
    }

    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_item);
        // The index is appended as decimal text, so index 12 adds two characters.
        m_MyKey += index;
        m_Text.text = m_MyKey;
        for (int i = 0; i < m_Keys.Length; i++)
        {
            if (m_MyKey.Equals(m_Keys[i]))
            {
                LockOpen($"{i}");
                return;
            }
        }
        // With keys "12" and "4031", typing "1","3" does not fail at two characters; failure comes
        // only at four.
        if (m_MyKey.Length >= m_MaxLength)
        {
            Failed();
        }
    }

    public virtual void Btn_Back()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_item);
        // Pressing back on empty input only plays the sound.
        if (m_MyKey.Length <= 0) return;
        m_Text.text = m_MyKey = m_MyKey.Substring(0, m_MyKey.Length - 1);
    }
}
