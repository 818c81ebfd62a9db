/*
 * Runs level 6, where a spinning character settles and the player uses bag items on it through
 * RoleClick. OnEnable builds one rotation tween kept alive with SetAutoKill(false), so RoleClick
 * can Restart it whenever the scene resets to spinning. RoleClick picks its branch by which
 * m_Poles image is enabled, checked in order 0, 1, 2, and accepts the pole item only when none is
 * enabled; any unmatched case falls through to the reset at the end.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Level6 : LevelBase
{
    public Image[] m_RoleC;
    public Image[] m_Dreams;
    public Image[] m_Poles;
    public Image m_Trigger;

    Tweener m_Tweener;

    

    private void OnEnable()
    {
        // Twelve turns of 0.25 seconds spin the character for 3 seconds before it settles.
        m_Tweener = m_RoleC[2].rectTransform.DORotate(new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360).
            SetEase(Ease.Linear).
            SetLoops(12).
            OnPlay(()=> {
                SoundManager.Instance.PlayEffect(SoundName.effect_fan);
            }).
            OnComplete(()=> {
                m_RoleC[0].enabled = m_Dreams[1].enabled = true;
                m_RoleC[1].enabled = m_Dreams[0].enabled = m_RoleC[2].enabled = false;
                // Clicks on the trigger are blocked while spinning and allowed again only once the
                // character has settled.
                m_Trigger.raycastTarget = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_hu);
            }).SetAutoKill(false);
    }

    public void RoleClick()
    {
        Window_Bag m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // With pole 0 showing but neither chicken nor goddess selected, no branch returns and
        // control drops to the reset at the end.
        if (m_Poles[0].enabled)
        {
            if (m_Bag.IsSelect("L6Chicken"))
            {
                m_Bag.UseItem(true);
                m_Poles[0].enabled = false;
                m_Poles[2].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.ui_item);
                MyUtility.Shake();
                return;
            }
            else if (m_Bag.IsSelect("L6Goddess"))
            {
                m_Bag.UseItem(true);
                m_Poles[0].enabled = false;
                m_Poles[1].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.ui_item);
                MyUtility.Shake();
                // The goddess puts pole 1 in place; the next click takes the success branch.
                m_StepNow = 6;
                return;
            }
        }
        else if (m_Poles[1].enabled)
        {
            m_RoleC[1].enabled = m_RoleC[2].enabled = true;
            m_RoleC[0].enabled = m_Dreams[0].enabled = m_Dreams[1].enabled = m_Dreams[2].enabled = false;
            // Loops forever; this spin is separate from m_Tweener and is not stopped here.
            m_RoleC[2].rectTransform.DORotate(new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360).SetLoops(-1);

            SoundManager.Instance.PlayEffect(SoundName.effect_fan);
            MyUtility.Shake();

            //通关
            Success(2);
            // Success path ends at step 7.
            MoveDragPanel(-400, false, 0.1f);
            m_StepNow = 7;
            return;
        }                       
        else if (m_Poles[2].enabled)
        {
            m_RoleC[1].enabled = m_RoleC[2].enabled = true;
            m_RoleC[0].enabled = m_Dreams[0].enabled = m_Dreams[1].enabled = m_Dreams[2].enabled = false;
            m_RoleC[2].rectTransform.DORotate(new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360).SetLoops(-1);
            SoundManager.Instance.PlayEffect(SoundName.effect_fan);
            MyUtility.Shake();

            //失败
            CoroutineManager.Instance.DelayTime(3, ()=> {
                // Three seconds after the chicken spin, the level fails and pole 3 is shown.
                Failed(2);
                MoveDragPanel(-400, false, 0.1f);
                m_Poles[2].enabled = m_RoleC[2].enabled = m_RoleC[1].enabled = false;
                m_Poles[3].enabled = m_RoleC[0].enabled = true;
            });
            CoroutineManager.Instance.DelayTime(4, ()=> {
                m_Poles[3].enabled = m_RoleC[0].enabled = false;
                // One second later pole 0 returns, so the player can try another item on it.
                m_Poles[0].enabled = m_RoleC[3].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_wu);
            });
            return;
        }
        else if (m_Bag.IsSelect("L6Pole"))
        {
            m_Bag.UseItem(true);
            m_Poles[0].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.ui_item);
            MyUtility.Shake();
            // The pole is accepted only when no pole image is enabled.
            m_StepNow = 5;
            return;
        }

        // Fallback for every unmatched click: back to the spinning state, trigger disabled until
        // the restarted tween completes, step reset to 1.
        m_RoleC[0].enabled = m_Dreams[1].enabled = false;
        m_RoleC[1].enabled = m_Dreams[0].enabled = m_RoleC[2].enabled = true;
        m_Trigger.raycastTarget = false;
        m_Tweener.Restart();
        m_StepNow = 1;
        
    }    
}
