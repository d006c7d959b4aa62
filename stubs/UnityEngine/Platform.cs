// Stand-in for the Unity engine: Application, Screen, Time, QualitySettings and Debug, set and advanced by the host.
// Not Unity's code; only the members this project calls.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string s_dataPath;
        static string s_persistentDataPath;

        public static int targetFrameRate = -1;
        // Set by Quit; the host stops when it sees it.
        public static bool isQuitting;

        public static void Quit()
        {
            isQuitting = true;
        }

        // The repo's data folder: the first "data" folder holding "Resources", looking up from the current
        // directory, then from the program's own directory (else "data" in the current directory). Tests may set it.
        public static string dataPath
        {
            get
            {
                if (s_dataPath == null)
                {
                    s_dataPath = FindData(Directory.GetCurrentDirectory()) ?? FindData(AppContext.BaseDirectory)
                        ?? Path.Combine(Directory.GetCurrentDirectory(), "data");
                }
                return s_dataPath;
            }
            set { s_dataPath = value; }
        }

        // The save folder, created if missing on every read. Tests may point it elsewhere.
        public static string persistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null)
                {
                    s_persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "adventure-runtime");
                }
                Directory.CreateDirectory(s_persistentDataPath);
                return s_persistentDataPath;
            }
            set { s_persistentDataPath = value; }
        }

        static string FindData(string start)
        {
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string data = Path.Combine(dir.FullName, "data");
                if (Directory.Exists(Path.Combine(data, "Resources")))
                {
                    return data;
                }
            }
            return null;
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static bool fullScreen;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.fullScreen = fullscreen;
        }
    }

    public static class Time
    {
        // Seconds of the last frame, seconds since the start, frames begun.
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        // The host calls this once at the start of each frame.
        public static void Advance(float seconds)
        {
            frameCount++;
            deltaTime = seconds;
            time += seconds;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }
}
