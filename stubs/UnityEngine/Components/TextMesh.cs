// Stand-in for UnityEngine.TextMesh (text drawn in the scene): nothing is drawn; it holds its text and size.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public float characterSize { get; set; } = 1f;
    }
}
