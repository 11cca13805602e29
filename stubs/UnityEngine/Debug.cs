// Stand-in for Unity's Debug: log lines printed to the console.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { System.Console.Out.WriteLine("[log] " + message); }
        public static void LogWarning(object message) { Log(message); }
        public static void LogError(object message) { Log(message); }

        // Editor scene-view drawing: there is no scene view here, so nothing is drawn.
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
