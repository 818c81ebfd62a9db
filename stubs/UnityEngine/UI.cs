// Stand-in of Unity (UnityEngine): UnityEngine.UI (Graphic, Image, Text, Button) and UnityEngine.Events. Not Unity's code; written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { if (call != null) m_Calls.Add(call); }
        public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
        public void RemoveAllListeners() { m_Calls.Clear(); }
        public void Invoke() { foreach (var c in m_Calls.ToArray()) c(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { if (call != null) m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
        public void RemoveAllListeners() { m_Calls.Clear(); }
        public void Invoke(T0 arg0) { foreach (var c in m_Calls.ToArray()) c(arg0); }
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
        public void SetAllDirty() { }
        public virtual void SetNativeSize() { }
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        Sprite m_Sprite;
        Type m_Type;
        FillMethod m_FillMethod = FillMethod.Radial360;
        float m_FillAmount = 1f;
        int m_FillOrigin;
        bool m_FillClockwise = true;
        bool m_PreserveAspect;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Sprite overrideSprite { get => m_Sprite; set => m_Sprite = value; }
        public Type type { get => m_Type; set => m_Type = value; }
        public FillMethod fillMethod { get => m_FillMethod; set => m_FillMethod = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public int fillOrigin { get => m_FillOrigin; set => m_FillOrigin = value; }
        public bool fillClockwise { get => m_FillClockwise; set => m_FillClockwise = value; }
        public bool preserveAspect { get => m_PreserveAspect; set => m_PreserveAspect = value; }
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
        public virtual float preferredHeight => (m_Text.Split('\n').Length) * m_FontSize * 1.15f;
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        bool m_Interactable = true;

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!enabled || !gameObject.activeInHierarchy || !m_Interactable) return;
            m_OnClick.Invoke();
        }
    }
}
