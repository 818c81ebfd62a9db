using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 道具背包：获得、选中、使用、拖出道具
/// </summary>
public class Window_Bag : WindowBase
{
    /// <summary>
    /// 关卡标题
    /// </summary>
    public Text m_BagText;
    /// <summary>
    /// 道具格子
    /// </summary>
    public BagItem[] m_Items;
    /// <summary>
    /// 拖动道具时跟随手指的图标
    /// </summary>
    public Image m_DragIcon;

    internal Stack<BagItem> m_FreeItems = new Stack<BagItem>();
    internal List<BagItem> m_BusyItems = new List<BagItem>();
    internal bool m_IsDraged;
    internal bool m_IsDragItemNow;

    public BagItem m_SelectedItem { get; private set; }

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_DragIcon.raycastTarget = m_DragIcon.enabled = false;
        for (int i = m_Items.Length - 1; i >= 0; i--)
        {
            m_Items[i].Init(this);
            m_Items[i].Clear();
        }
    }

    private void Update()
    {
        if (!m_IsDraged)
        {
            return;
        }
        if (Input.GetMouseButton(0))
        {
            m_DragIcon.rectTransform.position = Input.mousePosition;
            return;
        }
        //松手后结束拖动
        DragEnd();
    }

    /// <summary>
    /// 获得道具
    /// </summary>
    public void GetItem(string ItemName)
    {
        var m_Info = GameDataManager.GetBagInfo(ItemName);
        if (m_Info == null || m_FreeItems.Count <= 0)
        {
            return;
        }
        m_FreeItems.Pop().Refresh(m_Info);
    }

    /// <summary>
    /// 删除道具
    /// </summary>
    public void DeleteItem(string ItemName)
    {
        var m_Item = FindItem(ItemName);
        if (m_Item == null)
        {
            return;
        }
        if (m_Item == m_SelectedItem)
        {
            UseItem(false);
        }
        m_Item.Clear();
    }

    public bool HasItem(string ItemName)
    {
        return FindItem(ItemName) != null;
    }

    /// <summary>
    /// 清空背包
    /// </summary>
    public void ClearBag()
    {
        UseItem(false);
        DragEnd();
        for (int i = m_BusyItems.Count - 1; i >= 0; i--)
        {
            m_BusyItems[i].Clear();
        }
    }

    /// <summary>
    /// 点击道具：弹窗道具打开弹窗，其它道具选中，再点一次放下
    /// </summary>
    public void SelectItem(BagItem Item)
    {
        if (Item.m_Info.m_ItemType == ItemType.BagPop)
        {
            LevelManager.Instance.OpenBagPop(Item.m_Info.m_ItemName);
            return;
        }
        if (m_SelectedItem == Item)
        {
            UseItem(false);
            return;
        }
        UseItem(false);
        m_SelectedItem = Item;
        Item.Select();
    }

    public bool IsSelect(string ItemName)
    {
        return m_SelectedItem != null && m_SelectedItem.m_Info.m_ItemName == ItemName;
    }

    /// <summary>
    /// 使用选中的道具，isDelete为false时只放下
    /// </summary>
    public void UseItem(bool isDelete = true)
    {
        if (m_SelectedItem == null)
        {
            return;
        }
        var m_Item = m_SelectedItem;
        m_SelectedItem = null;
        m_Item.UnSelect();
        if (isDelete)
        {
            m_Item.Clear();
        }
    }

    /// <summary>
    /// 开始拖出道具，松手前m_IsDragItemNow保持为true
    /// </summary>
    public void DragStart(BagItem Item)
    {
        if (m_SelectedItem != Item)
        {
            UseItem(false);
            m_SelectedItem = Item;
            Item.Select();
        }
        m_IsDraged = m_IsDragItemNow = true;
        m_DragIcon.sprite = Item.m_Info.m_Sprite;
        m_DragIcon.enabled = true;
        m_DragIcon.rectTransform.position = Input.mousePosition;
    }

    private void DragEnd()
    {
        m_IsDraged = m_IsDragItemNow = false;
        m_DragIcon.enabled = false;
    }

    private BagItem FindItem(string ItemName)
    {
        for (int i = 0; i < m_BusyItems.Count; i++)
        {
            if (m_BusyItems[i].m_Info.m_ItemName == ItemName)
            {
                return m_BusyItems[i];
            }
        }
        return null;
    }
}
