// Stand-in for TextMesh Pro's TMP_Text and TextMeshProUGUI: the text is what the host's screen shows (TMPro is not available here).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro;

public class TMP_Text : MaskableGraphic
{
    [SerializeField] protected string m_text = "";
    public string text => m_text;
}

public class TextMeshProUGUI : TMP_Text { }
