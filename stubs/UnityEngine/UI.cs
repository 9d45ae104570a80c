// Stand-in for UnityEngine.UI (Text, Image, Button, Slider, InputField, Toggle): the text is what the host's screen shows (Unity is not available here).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public class Graphic : UIBehaviour
{
    [SerializeField] Color m_Color = Color.white;
    public virtual Color color { get => m_Color; set => m_Color = value; }
    public bool raycastTarget { get; set; } = true;
}

public class MaskableGraphic : Graphic { }

public class Text : MaskableGraphic
{
    [SerializeField] string m_Text = "";
    public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
}

public class Image : MaskableGraphic
{
    [SerializeField] Sprite m_Sprite;
    [SerializeField] float m_FillAmount = 1f;
    public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
}

public class Selectable : UIBehaviour
{
    [SerializeField] bool m_Interactable = true;
    public bool interactable { get => m_Interactable; set => m_Interactable = value; }
}

public class Button : Selectable, IPointerClickHandler
{
    [Serializable] public class ButtonClickedEvent : UnityEvent { }
    [SerializeField] ButtonClickedEvent m_OnClick = new();
    public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    public virtual void OnPointerClick(PointerEventData eventData) { if (interactable && isActiveAndEnabled) m_OnClick.Invoke(); }
}

public class Slider : Selectable
{
    [Serializable] public class SliderEvent : UnityEvent<float> { }
    [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
    [SerializeField] SliderEvent m_OnValueChanged = new();
    public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
    public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
    public float value { get => m_Value; set => Set(value); }
    public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
    void Set(float input)
    {
        var v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
        if (v == m_Value) return;
        m_Value = v;
        m_OnValueChanged.Invoke(v);
    }
}

public class Toggle : Selectable
{
    [SerializeField] bool m_IsOn;
    public bool isOn { get => m_IsOn; set => m_IsOn = value; }
}

public class InputField : Selectable
{
    [SerializeField] string m_Text = "";
    public string text { get => m_Text; set => m_Text = value ?? ""; }
}
