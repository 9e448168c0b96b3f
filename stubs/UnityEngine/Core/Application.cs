// Stand-in for Unity's Application (UnityEngine): platform facts, the data folder, old level loading, Quit and OpenURL.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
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
        /// <summary>
        /// Fixed names here, whereas Unity returns the names set in the player settings.
        /// </summary>
        public static string productName { get { return "Game"; } }
        public static string companyName { get { return "Company"; } }

        public static string persistentDataPath { get { return s_PersistentPath; } }

        /// <summary>
        /// This stub only logs a line, whereas Unity's Quit shuts the player down.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
        }

        // ---- old level API ----
        public static string loadedLevelName { get { return Engine.currentScene; } }

        public static void LoadLevel(string name) { Engine.LoadScene(name); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.LoadSceneAsync(levelName); }
    }
}
