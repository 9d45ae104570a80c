// Stand-in for UnityEngine.EventSystems: pointer handlers (Unity is not available here).
namespace UnityEngine.EventSystems;

/// <summary>A pointer event; the host's "click" sends one to the clicked object.</summary>
public class PointerEventData { }
public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
