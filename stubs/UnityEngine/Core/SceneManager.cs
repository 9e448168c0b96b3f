// Stand-in for Unity's SceneManagement (UnityEngine.SceneManagement): the active scene and scene loading.
using System;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal string m_Name;
        internal int m_Index;

        public string name { get { return m_Name; } }
        public int buildIndex { get { return m_Index; } }
        public bool isLoaded { get { return m_Name != null; } }
        public bool IsValid() { return m_Name != null; }
    }

    public static class SceneManager
    {
        public static int sceneCount { get { return 1; } }
        public static int sceneCountInBuildSettings { get { return Engine.SceneNames.Count; } }

        public static Scene GetActiveScene()
        {
            Scene s = new Scene();
            s.m_Name = Engine.currentScene;
            s.m_Index = Engine.currentSceneIndex;
            return s;
        }

        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.LoadScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(Engine.SceneName(sceneBuildIndex)); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Engine.LoadScene(Engine.SceneName(sceneBuildIndex)); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.LoadSceneAsync(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.LoadSceneAsync(sceneName); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Engine.LoadSceneAsync(Engine.SceneName(sceneBuildIndex)); }
    }
}
