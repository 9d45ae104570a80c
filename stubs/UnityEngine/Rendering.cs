// Stand-in for Unity's renderer side: Camera, CanvasGroup, MeshRenderer, GUIStyle and GUILayout draw nothing here (Unity is not available here).
namespace UnityEngine;

public class Camera : Behaviour
{
    public float fieldOfView { get; set; } = 60f;
}

public class CanvasGroup : Behaviour
{
    [SerializeField] float m_Alpha = 1f;
    public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
}

public class MeshRenderer : Component
{
    Material m_Material;
    public Material material => m_Material ??= new Material { name = name };
}

public class GUIStyle { }
public sealed class GUILayoutOption { }

/// <summary>Immediate-mode GUI: nothing is drawn and no GUI button is ever pressed.</summary>
public static class GUILayout
{
    public static void BeginArea(Rect screenRect) { }
    public static void EndArea() { }
    public static void BeginHorizontal(params GUILayoutOption[] options) { }
    public static void EndHorizontal() { }
    public static void FlexibleSpace() { }
    public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => false;
    public static GUILayoutOption Width(float width) => new GUILayoutOption();
    public static GUILayoutOption Height(float height) => new GUILayoutOption();
}
