/*
 * Click or drop target that runs an operation once the required bag item, if one is named, is
 * selected. Do plays the configured sound, or the default item sound when none is set, then
 * vibrates, runs Execute and sends m_OperationName with m_Parameters to the current level object.
 * A click without the required selection either plays the default sound or, with m_FailedPassEvent
 * set, forwards the click to the next raycast hit underneath. A drop runs only while an item is
 * being dragged from the bag and the required item is selected.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OperationClick : OperationBase, IPointerClickHandler, IDropHandler
{
    public string m_SoundName;
    public bool m_FailedPassEvent = false;

    public void Do()
    {
        if (string.IsNullOrEmpty(m_SoundName))
        {
            SoundManager.Instance.PlayEffect(SoundName.ui_item);
        }
        else
        {
            SoundManager.Instance.PlayEffect(m_SoundName);
        }

        MyUtility.Shake(1);

        Execute();

        // Sent after Execute, so the level's handler already sees the bag changes that Execute
        // made.
        LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName, m_Parameters, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (string.IsNullOrEmpty(m_SelectItemName) == false && WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).IsSelect(m_SelectItemName) == false)
        {
            if (m_FailedPassEvent)
            {
                PassClickEvent(eventData, ExecuteEvents.pointerClickHandler);
            }
            else
            {
                SoundManager.Instance.PlayEffect(SoundName.ui_item);
            }
            return;
        }

        Do();
    }

    public void OnDrop(PointerEventData eventData)
    {
        // Unlike a click, a drop on a target that requires no item is ignored.
        if (string.IsNullOrEmpty(m_SelectItemName) == true)
        {
            return;
        }

        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (bag.m_IsDragItemNow == false || bag.IsSelect(m_SelectItemName) == false)
        {
            return;
        }

        Do();
    }

    private void PassClickEvent<T>(PointerEventData eventData, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
    {
        System.Collections.Generic.List<RaycastResult> results = new System.Collections.Generic.List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);

        // RaycastAll returns hits sorted with the topmost first, so index 0 is normally this
        // object and index 1 is the object directly beneath it.
        if (results.Count > 1)
        {
            ExecuteEvents.Execute(results[1].gameObject, eventData, function);
        }
    }
}
