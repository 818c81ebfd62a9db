/*
 * Base for scene operations set up in the inspector. Execute asks the bag window to delete each
 * name in m_DeleteItemNames and then to add each name in m_GetItemNames; subclasses call it before
 * their own effects.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class OperationBase : MonoBehaviour
{
    public string m_OperationName;
    public string m_SelectItemName;
    public string[] m_GetItemNames;
    public string[] m_DeleteItemNames;

    public string m_Parameters;

    protected virtual void Execute()
    {
        //删道具
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        for (int i = 0; i < m_DeleteItemNames.Length; i++)
        {
            bag.DeleteItem(m_DeleteItemNames[i]);
        }


        //获得道具
        for (int i = 0; i < m_GetItemNames.Length; i++)
        {
            bag.GetItem(m_GetItemNames[i]);
        }
    }
}
