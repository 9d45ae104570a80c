// Stand-in for UnityEngine.EventSystems: pointer handlers and UIBehaviour (Unity is not available here).
namespace UnityEngine.EventSystems;

public class UIBehaviour : MonoBehaviour { }
/// <summary>A pointer event; the host's "click" sends one to the clicked object.</summary>
public class PointerEventData { }
public interface IEventSystemHandler { }
public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
