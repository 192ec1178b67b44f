// Stand-in for UnityEngine.Application: OpenURL and Quit are logged (Quit also sets quitRequested, a
// stand-in-only flag the Player reads); persistentDataPath is the folder named by the environment variable
// UNITY_DATA_PATH, else PersistentData in the current directory. logMessageReceived hears what Debug logs, until StandIn.Reset.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static bool quitRequested { get; private set; }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static Application() { StandIn.Resetting += () => logMessageReceived = null; }
        internal static void Logged(string condition, LogType type) { logMessageReceived?.Invoke(condition, "", type); }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "PersistentData" : path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitRequested = true;
        }
    }
}
