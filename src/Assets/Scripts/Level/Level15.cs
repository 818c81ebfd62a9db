/*
 * Runs a timed level. Water rises for 40 s and then drowns the role unless something stops it
 * first. SetL15Key kills the rise and lowers the water, which is the success path. In RoleAClick,
 * the mouse and balloon items each fail the level and also kill the rise. OpenSuitcase starts a 5
 * s mouse move that ends in failure unless GetL15Mouse kills it first. A swimmer patrols back and
 * forth for as long as the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Level15 : LevelBase
{
    public Image[] m_RoleA;//0正常，1溺水，2死
    public Image[] m_Locks;//锁
    public Image[] m_Balloon;
    public Image m_Water;
    public RectTransform m_KeyTrans;
    public RectTransform m_SwimTrans;
    public RectTransform m_WashTrans;
    public RectTransform[] m_MouseTrans;

    /// <summary>
    /// DOKill's default does not complete the tweens, so the drowning callback does not run when
    /// the object is disabled.
    /// </summary>
    private void OnDisable() {
        m_Water.rectTransform.DOKill();
        m_MouseTrans[0].DOKill();
        m_SwimTrans.DOKill();
    }

    private void OnEnable() {
        // The height grows to 1200 over 40 s at linear speed. OnComplete is the drowning failure
        // and fires only if nothing kills this tween.
        m_Water.rectTransform.DOSizeDelta(new Vector2(2250, 1200), 40f).SetEase(Ease.Linear).OnComplete(() => {
            Failed(3);
            MoveDragPanel(-940, false, 0.1f);
            m_RoleA[0].enabled = false;
            m_RoleA[2].enabled = true;
            m_RoleA[2].rectTransform.DOAnchorPosY(-600, 5).SetEase(Ease.Linear);
            SoundManager.Instance.PlayEffect(SoundName.effect_trip);
        });
        // Two tweens share this transform. The endless shake adds a vertical bob while the tween
        // below moves x.
        m_SwimTrans.DOShakeAnchorPos(1, new Vector2(0, 10), 1, 90, false, true).SetLoops(-1);
        // Each leg takes 15 s. At each end OnStepComplete flips the x scale so the swimmer faces
        // the other way, and it resets the y scale to 1.
        m_SwimTrans.DOAnchorPosX(720, 15).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).OnStepComplete(()=> {
            m_SwimTrans.localScale = new Vector2(-1 * m_SwimTrans.localScale.x, 1);
        });
    }

    public void SetL15Key() {
        Success(2);
        // The 40 s rise is killed first so its failure callback cannot fire. The water then
        // shrinks to height 660 over 5 s.
        m_Water.rectTransform.DOKill();
        m_Water.rectTransform.DOSizeDelta(new Vector2(2250, 660), 5).SetEase(Ease.Linear);
        SoundManager.Instance.PlayEffect(SoundName.effect_water);
    }

    public void SetL15Balloon() {
        m_WashTrans.DOAnchorPosY(1000, 5);
    }
    public void SetL15Mouse() {
        m_MouseTrans[1].GetComponent<Image>().enabled=true;
        // Mouse 1 is shown, waits 0.5 s, and then moves for 0.5 s.
        m_MouseTrans[1].DOAnchorPos(new Vector2(-24, -100), 0.5f).SetDelay(0.5f);
        SoundManager.Instance.PlayEffect(SoundName.effect_down);
        // After a 3 s wait the key jumps for 0.5 s. The callback at 3.5 s lands as the jump ends
        // and plays the impact sound and shake.
        DOTween.Sequence().AppendInterval(3).Append(m_KeyTrans.DOJumpAnchorPos(new Vector2(0, -41.5f), 60, 1, 0.5f)).InsertCallback(3.5f, () => {
            SoundManager.Instance.PlayEffect(SoundName.effect_pa);
            MyUtility.Shake(1);
        });
    }

    /// <summary>
    /// Any selection other than the two listed items does nothing.
    /// </summary>
    public void RoleAClick() {
        Window_Bag window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (window.IsSelect("L15Mouse")) {
            window.UseItem();
            Failed(2);
            MoveDragPanel(-940, false, 0.1f);
            // Killing the water rise keeps the drowning failure from also firing.
            m_Water.rectTransform.DOKill();
            MyUtility.Shake(1);
            m_MouseTrans[2].GetComponent<Image>().enabled = true;
            m_MouseTrans[2].DOAnchorPosY(350, 1);
            m_RoleA[0].enabled = false;
            m_RoleA[1].enabled = true;
            m_RoleA[1].rectTransform.DOAnchorPosY(-600, 5).SetEase(Ease.Linear);
            SoundManager.Instance.PlayEffect(SoundName.effect_trip);

        } else if (window.IsSelect("L15Balloon")) {
            window.UseItem();
            Failed(2);
            MoveDragPanel(-940, false, 0.1f);
            m_Water.rectTransform.DOKill();
            MyUtility.Shake(1);
            m_Balloon[0].enabled = true;
            m_RoleA[0].rectTransform.DOAnchorPosY(950, 5);
            SoundManager.Instance.PlayEffect(SoundName.effect_xiadao);
        }
    }

    public void GetL15Mouse() {
        // Stops mouse 0's move; done within 5 s of OpenSuitcase, it cancels that failure.
        m_MouseTrans[0].DOKill();
    }

    public void OpenSuitcase() {
        m_MouseTrans[0].DOAnchorPosY(250, 5).OnComplete(() => {
            Failed(2);
        }); 
    }

    public void LockClick1() {
        // DORewind resets the previous punch, so repeated clicks start from the original rotation
        // instead of stacking.
        m_Locks[0].rectTransform.DORewind();
        m_Locks[0].rectTransform.DOPunchRotation(new Vector3(0, 0, 10), 1, 10, 1);
    }
}
