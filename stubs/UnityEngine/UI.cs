// Stand-in for UnityEngine.UI (Text, Image, Button, Slider, InputField, Toggle): the text is what the host's screen shows (Unity is not available here).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public class Graphic : MonoBehaviour
{
    [SerializeField] Color m_Color = Color.white;
    public virtual Color color { get => m_Color; set => m_Color = value; }
}

public class Text : Graphic
{
    [SerializeField] string m_Text = "";
    public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
}

public class Image : Graphic { }

public class Button : MonoBehaviour, IPointerClickHandler
{
    [Serializable] public class ButtonClickedEvent : UnityEvent { }
    [SerializeField] ButtonClickedEvent m_OnClick = new();
    public ButtonClickedEvent onClick => m_OnClick;
    /// <summary>
    /// Only being active and enabled is checked here; Unity's Button also requires the button to be
    /// interactable.
    /// </summary>
    public virtual void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled) m_OnClick.Invoke(); }
}

public class Slider : MonoBehaviour
{
    [Serializable] public class SliderEvent : UnityEvent<float> { }
    [SerializeField] float m_MaxValue = 1f, m_Value;
    [SerializeField] SliderEvent m_OnValueChanged = new();
    public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
    public float value { get => m_Value; set => Set(value); }
    public SliderEvent onValueChanged => m_OnValueChanged;
    void Set(float input)
    {
        // The lower bound is always 0 in this stub, unlike Unity's Slider, whose minValue can be
        // set.
        var v = Mathf.Clamp(input, 0f, m_MaxValue);
        if (v == m_Value) return;
        m_Value = v;
        m_OnValueChanged.Invoke(v);
    }
}

public class Toggle : MonoBehaviour { }

public class InputField : MonoBehaviour
{
    [SerializeField] string m_Text = "";
    public string text { get => m_Text; set => m_Text = value ?? ""; }
}
