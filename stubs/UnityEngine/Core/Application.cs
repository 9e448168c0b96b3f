// Stand-in for Unity's Application (UnityEngine): platform facts, the data folder, old level loading, Quit and OpenURL.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public static class Application
    {
        static string s_PersistentPath;

        static Application()
        {
            string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
            if (string.IsNullOrEmpty(env))
            {
                string home = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (string.IsNullOrEmpty(home)) home = AppContext.BaseDirectory;
                env = Path.Combine(home, companyName, productName);
            }
            SetDataPath(env);
        }

        internal static void SetDataPath(string folder)
        {
            s_PersistentPath = Path.GetFullPath(folder);
            try { Directory.CreateDirectory(s_PersistentPath); }
            catch (Exception ex) { Console.WriteLine("Data folder " + s_PersistentPath + ": " + ex.Message); }
        }

        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isFocused { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "2019.4.0f1"; } }
        public static string productName { get { return "Game"; } }
        public static string companyName { get { return "Company"; } }
        public static string identifier { get { return "com.company.game"; } }
        public static string bundleIdentifier { get { return identifier; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static string persistentDataPath { get { return s_PersistentPath; } }
        public static string temporaryCachePath { get { return s_PersistentPath; } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        public static void Quit(int exitCode) { Quit(); }

        // ---- old level API ----
        public static string loadedLevelName { get { return Engine.currentScene; } }
        public static int loadedLevel { get { return Engine.currentSceneIndex; } }
        public static int levelCount { get { return Engine.SceneNames.Count; } }
        public static bool isLoadingLevel { get { return false; } }

        public static void LoadLevel(string name) { Engine.LoadScene(name); }
        public static void LoadLevel(int index) { Engine.LoadScene(Engine.SceneName(index)); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.LoadSceneAsync(levelName); }
        public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadSceneAsync(Engine.SceneName(index)); }
    }
}
