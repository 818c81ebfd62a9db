/*
 * Target that sends m_OperationName with m_Parameters to the current level on any click, or on a
 * drop only while a bag item is being dragged. It never calls Execute, so no bag items are added
 * or removed here.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OperationDragClick : OperationBase, IPointerClickHandler, IDropHandler
{
    bool m_DragDo = false;

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName, m_Parameters, SendMessageOptions.DontRequireReceiver);
    }

    public void OnDrop(PointerEventData eventData)
    {
        //没有目标不动作
        if (WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).m_IsDragItemNow == false)
        {
            return;
        }

        LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName, m_Parameters, SendMessageOptions.DontRequireReceiver);
    }
}
