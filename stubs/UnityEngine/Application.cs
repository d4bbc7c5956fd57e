// Stands in for Unity's engine (UnityEngine): Application (paths, platform, quit, log callbacks), Screen and SleepTimeout.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9, XBOX360 = 10, Android = 11, LinuxPlayer = 13, WP8Player = 20
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }


    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static string s_DataPath;
        internal static string s_PersistentDataPath;
        static LogCallback s_Handler;
        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback h = s_Handler;
            if (h != null) h(condition, stackTrace, type);
            LogCallback e = logMessageReceived;
            if (e != null) e(condition, stackTrace, type);
        }
        public static void RegisterLogCallback(LogCallback handler) { s_Handler = handler; }

        // Until PlayerLoop.Setup is called: the Assets folder of the repo above the program, and .persistent beside it.
        static string RepoRoot()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Assets")) && Directory.Exists(Path.Combine(d.FullName, "stubs"))) return d.FullName;
            return Directory.GetCurrentDirectory();
        }
        public static string dataPath { get { if (s_DataPath == null) s_DataPath = Path.Combine(RepoRoot(), "Assets"); return s_DataPath; } }
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    s_PersistentDataPath = Path.Combine(RepoRoot(), ".persistent");
                    Directory.CreateDirectory(s_PersistentDataPath);
                }
                return s_PersistentDataPath;
            }
        }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        /// <summary>
        /// Platform is fixed at Android here, and isEditor, isPlaying and systemLanguage below are
        /// fixed at false, true and English. Unity reports the platform it runs on, whether it runs
        /// in the editor, and the device's language.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        /// <summary>
        /// Quit here only sets PlayerLoop.QuitRequested. Unity's player closes the application.
        /// </summary>
        public static void Quit() { PlayerLoop.QuitRequested = true; }
        // No browser here: the address is only logged.
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }

    public static class Screen
    {
        /// <summary>
        /// Width, height and dpi are fixed at 960, 640 and 160 here, where Unity reports the actual
        /// screen. The sleepTimeout below is only stored; Unity applies it to the device's screen
        /// sleep.
        /// </summary>
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
        public static float dpi { get { return 160f; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }


    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
