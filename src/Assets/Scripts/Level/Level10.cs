/*
 * Plays an idle loop of a bubble and a character on enable. SetL10Wood runs the winning chain:
 * Success, a panel move, then a wood image flies in and a chain of callbacks swaps images and
 * plays sounds. Each stage starts from the OnComplete or delay of the stage before it, so the
 * order is fixed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Level10 : LevelBase
{
    public Image[] m_RolaA;
    public Image[] m_RoleC;
    public Image m_RoleAFace;
    public Image[] m_Bubbles;
    public Image m_Wood;

    private Sequence m_Tweener;

    void OnEnable()
    {
        // One 3 s pass scales the bubble to 1.05 while the role tilts to -5 degrees. Yoyo with -1
        // loops plays this back and forth without end.
        m_Tweener = DOTween.Sequence()
           .Append(m_Bubbles[0].rectTransform.DOScale(new Vector3(1.05f, 1.05f, 1.05f), 3).SetEase(Ease.Linear))
           .Insert(0, m_RolaA[0].rectTransform.DORotate(new Vector3(0, 0, -5), 3).SetEase(Ease.Linear))
           .SetLoops(-1, LoopType.Yoyo);
        m_Bubbles[3].rectTransform.DORotate(new Vector3(0, 0, -360), 0.25f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
    }

    public  void SetL10Wood()
    {
        Success(4);
        MoveDragPanel(-1100);
        // Rewind puts the bubble and role back to their start scale and angle before the win
        // images replace them.
        m_Tweener.Rewind();
        m_Wood.enabled = true;
        // Starts 0.5 s after the call and lasts 0.25 s, so the burst below begins about 0.75 s in.
        m_Wood.rectTransform.DOAnchorPos(new Vector2(-100, 250), 0.25f).SetDelay(0.5f).OnComplete(() =>
        {
            MyUtility.Shake(1);
            m_Wood.enabled = m_Bubbles[3].enabled = m_Bubbles[2].enabled = m_Bubbles[0].enabled = false;
            m_Bubbles[1].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_qiqiubaozha);
            m_Bubbles[1].rectTransform.DOScale(Vector3.one, 0.25f).OnComplete(() => 
            {
                m_Bubbles[1].enabled = false;
                m_RoleC[0].enabled = false;
                m_RoleC[1].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_chicken);
                CoroutineManager.Instance.DelayTime(1, () =>
                {
                    m_RoleAFace.enabled = true;
                    SoundManager.Instance.PlayEffect(SoundName.effect_jerrySmile);
                });
            });
        });
    }
}
