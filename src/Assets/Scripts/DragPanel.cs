/*
 * Horizontal pan of a level panel. Dragging moves the anchored x, always forced through Clamp,
 * with y held at 0; Move tweens to a clamped target and re-enables dragging only when the tween
 * finishes. Start also clamps the starting position, and m_CanDrag is shared with LevelBase, which
 * clears it on success or failure.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class DragPanel : MonoBehaviour, IDragHandler, IEndDragHandler {
    /// <summary>
    /// unity计算坐标点与图集素材有偏差，这个点以内图片才在屏幕内显示.
    /// </summary>
    public Vector2 m_BoundX;

    internal bool m_CanDrag = true;

    private RectTransform m_Trans;

    private void Start()
    {
        m_Trans = GetComponent<RectTransform>();
        m_Trans.anchoredPosition = new Vector2(Clamp(m_Trans.anchoredPosition.x), 0);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!m_CanDrag) return;
        // Pointer delta is doubled, so the panel moves twice as far as the pointer.
        m_Trans.anchoredPosition = new Vector2(Clamp(m_Trans.anchoredPosition.x + eventData.delta.x * 2), 0);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    public void Move(float targetPos, bool canDrag, float time)
    {
        // Dragging is off during the tween; at the end it takes the canDrag argument, not its old
        // value.
        m_CanDrag = false;
        m_Trans.DOAnchorPosX(Clamp(targetPos), time).OnComplete(() =>
        {
            m_CanDrag = canDrag;
        });
    }

    /// <summary>
    /// Each bound pair holds the upper limit in x and the lower in y. The panel's own range is
    /// applied first and UIRoot's second, so UIRoot's wins: own (0,-1000), root (0,-800) turn -950
    /// into -800.
    /// </summary>
    public float Clamp(float posX)
    {
        if (posX > m_BoundX.x)
        {
            posX = m_BoundX.x;
        }
        else if (posX < m_BoundX.y)
        {
            posX = m_BoundX.y;
        }

        if (posX > UIRoot.Instance.m_BoundX.x)
        {
            posX = UIRoot.Instance.m_BoundX.x;
        }
        else if (posX < UIRoot.Instance.m_BoundX.y)
        {
            posX = UIRoot.Instance.m_BoundX.y;
        }

        return posX;
    }
}
