// Stand-in for UnityEngine.Debug: logging and gizmo drawing do nothing (the console shows the
// screen, not the log).
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
