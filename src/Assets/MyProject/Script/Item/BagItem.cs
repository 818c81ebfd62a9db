/*
 * Bag slot UI element that shows one item's sprite and reports clicks and drags to the bag window
 * that owns it. Init must run before Refresh, Clear or Select, because those methods use the bag
 * reference and the cached icon transform. Refresh fills the slot and adds it to the bag's busy
 * collection. Clear empties the slot, removes it from the busy collection and pushes it onto the
 * bag's free stack for reuse.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BagItem : MonoBehaviour, IDragHandler, IPointerClickHandler
{
    public Image m_Icon;

    private RectTransform m_IconTrans;

    public ItemInfo m_Info { get; private set; }

    public Window_Bag m_WindowBag { get; private set; }

    public void Init(Window_Bag bag)
    {
        m_WindowBag = bag;
        m_IconTrans = m_Icon.rectTransform;
    }

    public void Refresh(ItemInfo info)
    {
        m_Info = info;

        m_Icon.sprite = info.m_Sprite;
        m_Icon.enabled = true;

        gameObject.SetActive(true);

        m_WindowBag.m_BusyItems.Add(this);
    }

    public void Clear()
    {
        m_Info = null;

        m_Icon.sprite = null;
        m_Icon.enabled = false;

        gameObject.SetActive(false);

        m_WindowBag.m_BusyItems.Remove(this);
        m_WindowBag.m_FreeItems.Push(this);
    }

    public void Select()
    {
        // Selection is shown only by scaling the icon to 1.75 times its size; UnSelect puts the
        // scale back to 1.
        m_IconTrans.localScale = new Vector3(1.75f, 1.75f, 1.75f);
    }

    public void UnSelect()
    {
        m_IconTrans.localScale = Vector3.one;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        m_WindowBag.SelectItem(this);
        SoundManager.Instance.PlayEffect(SoundName.ui_item);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Reads m_Info, so a drag on a cleared slot (info null) would fail here. Only Normal items
        // start a drag, and while the bag's m_IsDraged flag is set, further drag events skip
        // DragStart and the sound.
        if (m_Info.m_ItemType == ItemType.Normal)
        {
            if (m_WindowBag.m_IsDraged == false)
            {
                SoundManager.Instance.PlayEffect(SoundName.ui_item);
                m_WindowBag.DragStart(this);
            }
        }
    }
}
