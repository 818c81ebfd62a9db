/*
 * Draggable UI piece that follows the pointer inside its parent and is clamped to the m_Min/m_Max
 * range. A drag starts only when no bag item is required or the required item is selected. On
 * release, the anchored position is tested against the target rectangles. A hit sends
 * <name><index> to the current level and runs Execute, which changes bag items and toggles
 * visibility and raycast flags on the listed images. A miss with m_FailedReverse set snaps the
 * piece back to where it started and sends <name>Reverse. Clicks and drops are passed to the next
 * raycast hit underneath, unless that hit is also a drag piece.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class OperationDrag : OperationBase, IDragHandler, IBeginDragHandler, IEndDragHandler, IDropHandler, IPointerClickHandler
{
    public RectTransform m_trans { get; protected set; }

    public RectTransform m_parent { get; protected set; }

    public Image[] m_InVisiable;

    public Image[] m_Visiable;

    public Image[] m_Raycast;

    public Image[] m_InRaycast;

    /// <summary>
    /// Each index i pairs m_TargetPosMin[i] with m_TargetPosMax[i] to form one target rectangle.
    /// The min array needs at least as many entries as the max array, or CheckSuccess indexes past
    /// its end.
    /// </summary>
    public Vector2[] m_TargetPosMax;  //触发合法位置最大值

    public Vector2[] m_TargetPosMin;  //触发合法位置最小值

    /// <summary>
    /// The ±9999 defaults make the movement range unbounded in practice.
    /// </summary>
    public Vector2 m_Max = new Vector2(9999, 9999);  //活动范围最大值

    public Vector2 m_Min = new Vector2(-9999, -9999);  //活动范围最小值

    public bool m_FailedReverse = false;    //失败后是否恢复到拖动前的位置

    protected Vector2 m_OriginPos;   //拖拽前的位置记录

    protected Vector2 m_Offset;  //父节点锚点为中心点时的偏移

    protected bool m_StartDrag = false;

    private void Start()
    {
        // The drag handlers use m_trans and m_parent cached here, so they depend on Start having
        // run; the parent must also have a RectTransform.
        m_trans = GetComponent<RectTransform>();
        m_parent = m_trans.parent.GetComponent<RectTransform>();

        // The whole size of this element is used as the offset, not half of it.
        m_Offset = m_trans.sizeDelta;
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        if (string.IsNullOrEmpty(m_SelectItemName) == false && WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).IsSelect(m_SelectItemName) == false)
        {
            return;
        }

        m_StartDrag = true;
        m_OriginPos = m_trans.anchoredPosition;
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        if (m_StartDrag == false)
        {
            return;
        }

        Vector2 pos;
        // Converts the pointer's screen position, through Camera.main, into a point in the
        // parent's local space.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_parent, eventData.position, Camera.main, out pos);

        // Shifts the point left by the width and up by the height. For example, size (100,50) with
        // the pointer at (300,200) gives (200,250) before clamping.
        pos.x -= m_Offset.x;
        pos.y += m_Offset.y;

        // For example, with m_Max.x = 150, an x of 200 becomes 150; this happens after the offset
        // is applied.
        pos.x = Mathf.Clamp(pos.x, m_Min.x, m_Max.x);
        pos.y = Mathf.Clamp(pos.y, m_Min.y, m_Max.y);

        m_trans.anchoredPosition = pos;
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        if (m_StartDrag == false)
        {
            return;
        }
        m_StartDrag = false;

        // CheckSuccess sends the level message itself, so on success the level is notified before
        // Execute changes the items and images.
        if (CheckSuccess())
        {
            Execute();
        }
        else if (m_FailedReverse)
        {
            // m_OriginPos was recorded in OnBeginDrag, so this restores the position from before
            // this drag.
            m_trans.anchoredPosition = m_OriginPos;
            LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName + "Reverse", null, SendMessageOptions.DontRequireReceiver);
        }
    }

    protected override void Execute()
    {
        base.Execute();

        // Hiding runs before showing, so an image in both lists ends visible. Raycasts are enabled
        // before they are disabled, so an image in both raycast lists ends unclickable.
        for (int i = 0; i < m_InVisiable.Length; i++)
        {
            m_InVisiable[i].InVisiable();
        }

        for (int i = 0; i < m_Visiable.Length; i++)
        {
            m_Visiable[i].Visiable();
        }

        for (int i = 0; i < m_Raycast.Length; i++)
        {
            m_Raycast[i].raycastTarget = true;
        }

        for (int i = 0; i < m_InRaycast.Length; i++)
        {
            m_InRaycast[i].raycastTarget = false;
        }
    }

    //在合法拖拽范围
    private bool CheckSuccess()
    {
        // The first rectangle that matches wins, and its bounds are inclusive. For example,
        // position (10,5) with min (0,0) and max (10,10) at index 0 stops here with i = 0.
        int i = 0;
        for (; i < m_TargetPosMax.Length; i++)
        {
            if (m_trans.anchoredPosition.x >= m_TargetPosMin[i].x
                && m_trans.anchoredPosition.x <= m_TargetPosMax[i].x
                && m_trans.anchoredPosition.y >= m_TargetPosMin[i].y
                && m_trans.anchoredPosition.y <= m_TargetPosMax[i].y)
            {
                break;
            }
        }

        // i reaches the array length only when the loop ends without finding a match.
        if (i >= m_TargetPosMax.Length)
        {
            return false;
        }

        // The index is appended as text, so a hit on target 2 of an operation named op sends op2.
        LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName + i, null, SendMessageOptions.DontRequireReceiver);
        return true;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);

        // Skips the hit the pointer is over, normally this piece, and acts only on the next hit.
        // If that hit is another drag piece nothing is forwarded, and the loop stops either way.
        for (int i = 0; i < results.Count; i++)
        {
            if (results[i].gameObject == eventData.pointerCurrentRaycast.gameObject)
            {
                continue;
            }

            if (results[i].gameObject.GetComponent<OperationDrag>() == null)
            {
                ExecuteEvents.Execute(results[i].gameObject, eventData, ExecuteEvents.pointerClickHandler);
            }
            break;
        }
    }

    /// <summary>
    /// Forwards a drop the same way OnPointerClick forwards a click: only to the first hit below
    /// the current one, and only if that hit isn't another drag piece.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);

        for (int i = 0; i < results.Count; i++)
        {
            if (results[i].gameObject == eventData.pointerCurrentRaycast.gameObject)
            {
                continue;
            }

            if (results[i].gameObject.GetComponent<OperationDrag>() == null)
            {
                ExecuteEvents.Execute(results[i].gameObject, eventData, ExecuteEvents.dropHandler);
            }
            break;
        }
    }
}
