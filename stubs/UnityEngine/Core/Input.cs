// Stand-in for UnityEngine.Input and KeyCode: no keyboard, mouse or touch reaches the stand-in, so no
// key is ever down and there are no touches.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
    }

    public static class Input
    {
        public static int touchCount { get { return 0; } }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetMouseButton(int button) { return false; }
    }
}
