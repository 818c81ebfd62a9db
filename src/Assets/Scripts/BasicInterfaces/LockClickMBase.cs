/*
 * Dial lock: each trigger cycles its own digit from 0 to 9, and after each press all digits are
 * joined in order and compared to every key. A match opens the lock with that key's index; there
 * is no failure state.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LockClickMBase : LockBase
{
    public Text[] m_Text;
    public string[] m_Keys;

    protected int[] m_MyKey;

    public override void Init(params object[] paramters)
    {
        base.Init(paramters);
        m_MyKey = new int[m_Text.Length];
    }

    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_item);
        // Wraps 9 back to 0. The trigger index must be below m_Text.Length.
        m_MyKey[index] = (m_MyKey[index] + 1) % 10;
        m_Text[index].text = m_MyKey[index].ToString();
        string result = string.Empty;
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            result += m_MyKey[i];
        }
        for (int i = 0; i < m_Keys.Length; i++)
        {
            if (result.Equals(m_Keys[i]))
            {
                LockOpen($"{i}");
                return;
            }
        }
    }
}
