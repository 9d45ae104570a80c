// Stand-in for TextMesh Pro's TextMeshProUGUI (TMPro is not available here).
using UnityEngine.UI;

namespace TMPro;

public class TextMeshProUGUI : Graphic { }
