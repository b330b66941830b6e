// Stand-in for the Unity engine's Application, RuntimePlatform, Screen, Debug and Gizmos.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer = 13, Android = 11 }

    public static class Application
    {
        static string dataPath;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Unity's is fixed and read-only; this is a fresh temp folder unless set.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null) dataPath = Path.Combine(Path.GetTempPath(), "unity-data-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        public static AsyncOperation LoadLevelAsync(int index) { return Host.Load(index, null); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return Host.Load(-1, levelName); }
    }

    public static class Screen
    {
        /// <summary>
        /// Unity reports the real screen size instead.
        /// </summary>
        public static int width { get; } = 1280;
        public static int height { get; } = 720;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
