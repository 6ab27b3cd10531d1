// Stand-in for Unity's editor API (namespace UnityEditor): a placeholder so `using UnityEditor;` compiles.
namespace UnityEditor
{
    public static class EditorPlaceholder { }
}
