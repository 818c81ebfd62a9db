/*
 * A pop-up whose buttons route open and close through LevelManager; opening moves it to last
 * sibling so it draws above its siblings. Init takes free parameters.
 */
using UnityEngine;

public class PopBase : MonoBehaviour
{
    public virtual void Init(params object[] paramters)
    {

    }

    public virtual void Btn_Open()
    {
        LevelManager.Instance.OpenPop(this);
    }

    public virtual void Btn_Close()
    {
        LevelManager.Instance.ClosePop();
    }

    public virtual void OnOpen()
    {
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
    }

    public virtual void OnClose()
    {
        gameObject.SetActive(false);
    }
}
