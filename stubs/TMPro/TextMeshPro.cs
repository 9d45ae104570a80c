// Stand-in for TextMesh Pro's TMP_Text and TextMeshProUGUI (TMPro is not available here).
using UnityEngine.UI;

namespace TMPro;

public class TMP_Text : MaskableGraphic { }

public class TextMeshProUGUI : TMP_Text { }
