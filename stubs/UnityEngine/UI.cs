// Stand-in of Unity (UnityEngine): UnityEngine.UI (Graphic, Image, Text, Button) and UnityEngine.Events. Not Unity's code; written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { if (call != null) m_Calls.Add(call); }
        public void Invoke() { foreach (var c in m_Calls.ToArray()) c(); }
    }
}

namespace UnityEngine.UI
{
    /// <summary>A UI picture: state only (nothing is drawn). Its screen rect is what raycasts test.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : Behaviour
    {
        Color m_Color = Color.white;
        bool m_RaycastTarget = true;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        Sprite m_Sprite;
        float m_FillAmount = 1f;
        int m_FillOrigin;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public int fillOrigin { get => m_FillOrigin; set => m_FillOrigin = value; }
    }

    public class Text : Graphic
    {
        string m_Text = "";
        int m_FontSize = 14;
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }

        /// <summary>Width from the text's length: half the font size per Latin character, the full size per wide (CJK) one.</summary>
        public virtual float preferredWidth
        {
            get
            {
                float w = 0, line = 0;
                foreach (char c in m_Text)
                {
                    if (c == '\n') { w = Math.Max(w, line); line = 0; continue; }
                    line += c >= 0x2E80 ? m_FontSize : m_FontSize * 0.5f;
                }
                return Math.Max(w, line);
            }
        }
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!enabled || !gameObject.activeInHierarchy) return;
            m_OnClick.Invoke();
        }
    }
}
