using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI根节点：关卡层、弹窗层、各层级窗口、黑幕与飘字
/// </summary>
public class UIRoot : MonoBehaviour
{
    public static UIRoot Instance { get; private set; }

    public RectTransform m_LevelPanel;
    public RectTransform m_PopPanel;
    /// <summary>
    /// 每个Depth一个窗口层
    /// </summary>
    public RectTransform[] m_WindowPanels;
    /// <summary>
    /// 全屏黑幕，raycastTarget开启时挡住点击
    /// </summary>
    public Image m_LoadingBg;
    public Text m_FloatingText;
    /// <summary>
    /// 设计分辨率
    /// </summary>
    private Vector2 m_DesignSize = new Vector2(1080, 1920);
    private float m_BlackTime = 0.5f;

    public Vector2 m_FullScreenSize { get; private set; }
    public Vector3 m_FullScreenScale { get; private set; }
    /// <summary>
    /// 屏幕允许关卡DragPanel移动的范围，x：最右，y：最左
    /// </summary>
    public Vector2 m_BoundX { get; private set; }

    public void Init()
    {
        Instance = this;
        //按高度适配，宽屏时放大铺满
        m_FullScreenSize = new Vector2(m_DesignSize.y * Screen.width / Screen.height, m_DesignSize.y);
        float scale = Mathf.Max(1f, m_FullScreenSize.x / m_DesignSize.x);
        m_FullScreenScale = new Vector3(scale, scale, 1f);
        //关卡左边缘不能移进屏幕，最左由关卡自己的m_BoundX限制
        m_BoundX = new Vector2((m_DesignSize.x * scale - m_FullScreenSize.x) / 2f, float.MinValue);
    }

    /// <summary>
    /// 渐变到黑幕并挡住点击，完成后回调
    /// </summary>
    public void ShowBlack(bool IsIndependentUpdate, Action CallBack)
    {
        m_LoadingBg.raycastTarget = true;
        m_LoadingBg.DOKill();
        m_LoadingBg.DOFade(1f, m_BlackTime).SetUpdate(IsIndependentUpdate).OnComplete(() =>
        {
            if (CallBack != null)
            {
                CallBack();
            }
        });
    }

    /// <summary>
    /// 黑幕渐隐并放开点击，完成后回调
    /// </summary>
    public void HideBlack(bool IsIndependentUpdate = false, Action CallBack = null)
    {
        m_LoadingBg.DOKill();
        m_LoadingBg.DOFade(0f, m_BlackTime).SetUpdate(IsIndependentUpdate).OnComplete(() =>
        {
            m_LoadingBg.raycastTarget = false;
            if (CallBack != null)
            {
                CallBack();
            }
        });
    }

    /// <summary>
    /// 截屏到ScreenShot.jpg（MyUtility.Share分享的文件），下一帧回调
    /// </summary>
    public void CaptureShare(Action CallBack)
    {
        CoroutineManager.Instance.DelayFrame(() =>
        {
            ScreenCapture.CaptureScreenshot("ScreenShot.jpg");
            CoroutineManager.Instance.DelayFrame(() =>
            {
                if (CallBack != null)
                {
                    CallBack();
                }
            });
        });
    }

    public void ShowPops()
    {
        m_PopPanel.gameObject.SetActive(true);
    }

    public void HidePops()
    {
        m_PopPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 飘字提示
    /// </summary>
    public void ShowFloatingText(string Text)
    {
        m_FloatingText.DOKill();
        m_FloatingText.text = Text;
        m_FloatingText.Visiable();
        m_FloatingText.DOFade(0f, 1f).SetDelay(1f).SetUpdate(true);
    }
}
