/*
 * Runs a level whose timeout is a DOTween sequence started on enable: after 5 seconds two roles
 * switch to a trembling pose with looping shakes, and after 15 more the level fails with a freeze
 * effect. SetL4Mouse and SetL4Scissor each kill that sequence first, so the timeout cannot also
 * fire, then play a scripted success or failure. OpenSuitCase raises the first mouse image and
 * DoorClick plays a short knock reaction. The shower and tremble shakes loop forever, so OnDisable
 * kills them by target along with the sequence.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using DG.Tweening.Plugins.Options;
public class Level4 : LevelBase
{
    //开始Role
    public Image[] m_RoleA;
    public Image[] m_RoleB;
    public Image[] m_RoleC;
    public Image[] m_HappyFaces;
    public Image[] m_Trembles;
    public Image m_ShowerWater;
    public Image[] m_Waters;
    public Image m_DoorOpen;
    public RectTransform[] m_MouseTrans;
    public RectTransform m_FootTrans;
    public RectTransform m_DoorTrans;

    /// <summary>
    /// Timeout sequence; its last callback is the level's failure.
    /// </summary>
    private Sequence m_Tweener;

    void OnDisable()
    {
        m_Tweener.Kill();
        // Killing by target is needed because these loops are infinite and are not part of
        // m_Tweener.
        m_ShowerWater.rectTransform.DOKill();
        m_Trembles[0].rectTransform.DOKill();
        m_Trembles[1].rectTransform.DOKill();
    }

    void OnEnable()
    {
      

        // A loop count of -1 repeats forever; it stops only in OnDisable.
        m_ShowerWater.rectTransform.DOShakeScale(1f, 0.05f, 1, 90, true).SetLoops(-1);

        m_Tweener = DOTween.Sequence()
           .AppendInterval(5)
           .AppendCallback(() => {
               m_RoleB[0].enabled = m_RoleC[0].enabled = false;
               m_RoleB[1].enabled = m_Trembles[1].enabled = m_Trembles[0].enabled = m_RoleC[1].enabled = true;

               m_Trembles[0].rectTransform.DOShakeScale(1f, 0.1f, 100, 90, true).SetLoops(-1);
               m_Trembles[0].rectTransform.DOShakeRotation(1f, new Vector3(0, 0, 1), 100, 90, true).SetLoops(-1);
               m_Trembles[1].rectTransform.DOShakeScale(1f, 0.1f, 100, 90, true).SetLoops(-1);
               m_Trembles[1].rectTransform.DOShakeRotation(1f, new Vector3(0, 0, 1), 100, 90, true).SetLoops(-1);
           })
           .AppendInterval(15)
           .AppendCallback(()=> {
               Failed(2f);

               // Hides the trembling pose; the shake tweens on these images keep running until
               // OnDisable.
               m_RoleB[1].enabled = m_Trembles[1].enabled = m_Trembles[0].enabled = m_RoleC[1].enabled = false;
               m_RoleB[2].enabled = m_RoleC[2].enabled = true;

               SoundManager.Instance.PlayEffect(SoundName.effect_freeze, 1f);
               MyUtility.Shake();
           });
    }

    public void SetL4Mouse()
    {
        Success(7.5f);
        m_Tweener.Kill();
        MoveDragPanel(-400);
        m_MouseTrans[1].GetComponent<Image>().enabled = true;
        // SetDelay starts the slide 0.5s after the call, together with the trip sound.
        m_MouseTrans[1].DOAnchorPos(new Vector2(-41.5f, -100f), 0.5f).SetDelay(0.5f);


        CoroutineManager.Instance.DelayTime(0.5f, () =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_trip, 1f);
        });
        CoroutineManager.Instance.DelayTime(1.5f, () =>
        {
            MyUtility.Shake();
            m_FootTrans.DORotate(Vector3.zero, 0.5f, RotateMode.Fast);
            m_FootTrans.DOAnchorPosY(-200f, 1f).SetDelay(1f);

            // These delays count from the 1.5s callback, so the door opens 4.5s and the happy
            // faces appear 5.5s after the call.
            CoroutineManager.Instance.DelayTime(3f, () =>
            {
                m_RoleA[1].enabled = m_DoorOpen.enabled = true;
            });

            CoroutineManager.Instance.DelayTime(4f, () =>
            {
                m_RoleB[0].enabled = m_HappyFaces[1].enabled = m_HappyFaces[0].enabled = m_RoleC[0].enabled =  true;
                m_RoleB[1].enabled = m_Trembles[1].enabled = m_Trembles[0].enabled = m_RoleC[1].enabled=  false;

                SoundManager.Instance.PlayEffect(SoundName.effect_jerrySmile, 1f);
            });

        });
    }

    public void SetL4Scissor()
    {
        Failed(4f);
        m_Tweener.Kill();
        MoveDragPanel(-450);

        SoundManager.Instance.PlayEffect(SoundName.effect_jiandao, 1f);

        // The water image grows to full size in 0.25s before the spill pieces appear and the
        // trembles hide.
        m_Waters[0].rectTransform.DOScale(Vector2.one, 0.25f).OnComplete(()=> {

            SoundManager.Instance.PlayEffect(SoundName.effect_water, 1f);

            m_Waters[1].enabled = m_Waters[2].enabled = true;
            m_Trembles[0].enabled = m_Trembles[1].enabled = false;

        });

        CoroutineManager.Instance.DelayTime(1f, () =>
        {
            m_ShowerWater.enabled = false;
        });
        CoroutineManager.Instance.DelayTime(2f, () =>
        {
            m_RoleA[0].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_angrya, 1f);
        });

    }

    public void OpenSuitCase()
    {
        m_MouseTrans[0].DOAnchorPosY(-20f,1f).SetEase(Ease.OutBack);
        // Sets the inherited step value to 1 once the suitcase opens.
        m_StepNow = 1;
    }

    public void DoorClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_qiaomen, 1f);
        // The angry image shows at 0.25s and is hidden when the 1s punch ends, so it stays up for
        // about 0.75s.
        m_DoorTrans.DOPunchScale(new Vector2(0.025f, 0.025f), 1f, 20, 1f).OnComplete(() =>{ m_RoleA[0].enabled = false; });

        CoroutineManager.Instance.DelayTime(0.25f, () =>
        {
            m_RoleA[0].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_angrya, 1f);
        });
    }



}
