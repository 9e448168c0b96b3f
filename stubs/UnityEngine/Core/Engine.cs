// Stand-in for the Unity player loop (UnityEngine.StandIn, the stand-in's own host API): frames, scenes, resources, reset.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    // Marks a static parameterless method that registers scenes and resources (see Engine.RegisterFrom).
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RegisterAssetsAttribute : Attribute
    {
        // Lower runs first; the first scene registered is the one LoadFirstScene loads.
        public int Order { get; set; }
    }

    public static partial class Engine
    {
        /// <summary>
        /// Every RunFrame passes this fixed step to Time.BeginFrame, whereas Unity's frame length
        /// follows real time.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly List<AsyncOperation> loadingOps = new List<AsyncOperation>();
        static string pendingScene;
        static AsyncOperation pendingSceneOp;
        static bool loading;
        internal static bool inFrame;
        internal static string currentScene = "";
        internal static int currentSceneIndex = -1;

        static readonly List<string> logLines = new List<string>();

        // Raised at the end of Reset; every stand-in with static state clears itself here.
        public static event Action OnReset;

        // Captured Debug output, one entry per call.
        public static List<string> LogLines { get { return logLines; } }

        // Whether Debug output is also written to the console.
        public static bool EchoLog = true;

        public static string CurrentScene { get { return currentScene; } }

        // Live scene objects (also inactive and DontDestroyOnLoad ones; not assets), in creation order.
        public static IEnumerable<GameObject> Objects
        {
            get { return live.Where(g => !g.m_Destroyed).ToArray(); }
        }

        // ---- registration ----
        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
            scenes[name] = build;
        }

        public static void RegisterResource(string path, Func<Object> make)
        {
            path = Resources.NormalizePath(path);
            Resources.factories[path] = make;
            Resources.ForgetCached(path);
        }

        // Calls every static method marked [RegisterAssets] in the assembly.
        public static void RegisterFrom(Assembly assembly)
        {
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            List<KeyValuePair<RegisterAssetsAttribute, MethodInfo>> found = new List<KeyValuePair<RegisterAssetsAttribute, MethodInfo>>();
            foreach (Type t in types)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    RegisterAssetsAttribute a = m.GetCustomAttribute<RegisterAssetsAttribute>();
                    if (a != null && m.GetParameters().Length == 0) found.Add(new KeyValuePair<RegisterAssetsAttribute, MethodInfo>(a, m));
                }
            }
            foreach (var pair in found.OrderBy(p => p.Key.Order).ThenBy(p => p.Value.DeclaringType.FullName, StringComparer.Ordinal).ThenBy(p => p.Value.Name, StringComparer.Ordinal))
            {
                pair.Value.Invoke(null, null);
            }
        }

        // ---- scenes ----
        public static bool LoadFirstScene()
        {
            if (sceneOrder.Count == 0) return false;
            LoadScene(sceneOrder[0]);
            return true;
        }

        // Loads a scene now (or at the end of the running frame).
        public static void LoadScene(string name)
        {
            // Unity finishes a LoadScene call in the next frame; here the scene loads at once
            // outside a frame, and otherwise right after the running frame ends, when RunFrame
            // calls ProcessPendingLoad.
            pendingScene = name;
            if (!inFrame && !loading) ProcessPendingLoad();
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            op.m_SceneName = name;
            loadingOps.Add(op);
            return op;
        }

        static void ProcessPendingLoad()
        {
            while (pendingScene != null || pendingSceneOp != null)
            {
                if (pendingScene != null)
                {
                    string n = pendingScene;
                    pendingScene = null;
                    DoLoadScene(n);
                }
                else
                {
                    AsyncOperation op = pendingSceneOp;
                    pendingSceneOp = null;
                    DoLoadScene(op.m_SceneName);
                    op.Finish();
                }
            }
        }

        static void DoLoadScene(string name)
        {
            Action build;
            if (name == null || !scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            loading = true;
            try
            {
                foreach (GameObject go in live.ToArray())
                {
                    if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_KeepOnLoad) DestroyGameObject(go);
                }
                live.RemoveAll(g => g.m_Destroyed);
                currentScene = name;
                currentSceneIndex = sceneOrder.IndexOf(name);
                deferDepth++;
                try { build(); }
                catch (Exception ex) { Debug.LogException(ex); }
                finally { deferDepth--; }
                FlushPending();
                object[] args = { currentSceneIndex };
                foreach (GameObject go in live.ToArray())
                {
                    if (go.m_Destroyed || !go.activeInHierarchy) continue;
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        if (c.m_Destroyed) continue;
                        MethodInfo m = Messages.Find(c.GetType(), "OnLevelWasLoaded", currentSceneIndex, true);
                        if (m != null) Messages.Invoke(c, m, m.GetParameters().Length == 0 ? null : args, true);
                    }
                }
            }
            finally { loading = false; }
        }

        // ---- frames ----
        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) RunFrame();
        }

        // Runs frames for that many unscaled seconds (60 frames a second).
        public static void RunSeconds(float seconds)
        {
            // For example, 0.5 seconds gives Math.Round(30.0), which is 30 frames.
            RunFrames((int)Math.Round(seconds * 60.0));
        }

        // Physics.StepTriggers (physics stand-in) sends OnTriggerEnter/OnTriggerExit.
        static void StepPhysics()
        {
            try { Physics.StepTriggers(); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        static void RunFrame()
        {
            inFrame = true;
            try
            {
                Time.BeginFrame(FrameTime);
                // Start comes before a script's first FixedUpdate and physics step, as in Unity
                CallAll(Messages.StartMessage);
                // fixed steps
                while (Time.s_FixedTime + Time.s_FixedDeltaTime <= Time.s_Time + 1e-6)
                {
                    Time.s_FixedTime += Time.s_FixedDeltaTime;
                    Time.s_InFixedStep = true;
                    try
                    {
                        CallAll(Messages.FixedUpdateMessage);
                        StepPhysics();
                        Coroutines.Resume(Coroutines.PhaseFixed);
                    }
                    finally { Time.s_InFixedStep = false; }
                }
                CallAll(Messages.StartMessage);
                CallAll(Messages.UpdateMessage);
                Invokes.Run();
                Coroutines.Resume(Coroutines.PhaseUpdate);
                ProgressLoads();
                CallAll(Messages.LateUpdateMessage);
                // WaitForEndOfFrame coroutines resume right after LateUpdate with no rendering in
                // between, whereas Unity resumes them after the frame is rendered.
                Coroutines.Resume(Coroutines.PhaseEndOfFrame);
                ProcessDestroys();
                Input.EndFrame();
                PlayerPrefs.Flush();
            }
            finally { inFrame = false; }
            ProcessPendingLoad();
        }

        // Sends a frame message to every enabled component of the active scene objects (Start: to the ones not started).
        static void CallAll(int message)
        {
            bool isStart = message == Messages.StartMessage;
            List<Component> list = new List<Component>();
            foreach (GameObject go in live)
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null) Collect(go, message, isStart, list);
            }
            foreach (Component c in list)
            {
                if (c.m_Destroyed || !c.m_OnEnableSent) continue;
                if (isStart)
                {
                    if (c.m_Started) continue;
                    c.m_Started = true;
                }
                else if (!c.m_Started) continue;
                Messages.CallFrame(c, message);
            }
        }

        static void Collect(GameObject go, int message, bool isStart, List<Component> list)
        {
            if (!go.m_ActiveSelf || go.m_Destroyed) return;
            List<Component> comps = go.m_Components;
            for (int i = 0; i < comps.Count; i++)
            {
                Component c = comps[i];
                if (!c.m_OnEnableSent) continue;
                if (isStart ? !c.m_Started : c.m_Started && Messages.FrameMessages(c)[message] != null) list.Add(c);
            }
            List<Transform> children = go.transform.m_Children;
            for (int i = 0; i < children.Count; i++) Collect(children[i].gameObject, message, isStart, list);
        }

        static void ProgressLoads()
        {
            foreach (AsyncOperation op in loadingOps.ToArray())
            {
                if (op.m_Progress < 0.9f)
                {
                    // Progress is simulated here, not measured as in Unity: a new operation reads
                    // 0.3, 0.6 and 0.9 after frames one to three. In the first later frame where
                    // allowSceneActivation is true, it moves to pendingSceneOp, and
                    // ProcessPendingLoad loads the scene after that frame and calls Finish.
                    op.m_Progress = Math.Min(0.9f, op.m_Progress + 0.3f);
                }
                else if (op.m_AllowSceneActivation)
                {
                    loadingOps.Remove(op);
                    pendingSceneOp = op;
                }
            }
        }

        // ---- reset ----
        // Destroys every object (also DontDestroyOnLoad ones and assets), clears the caches, sets the time back,
        // points the data folder (PlayerPrefs, persistentDataPath) at dataFolder, then raises OnReset.
        public static void Reset(string dataFolder)
        {
            inFrame = false;
            loading = false;
            pendingScene = null;
            pendingSceneOp = null;
            loadingOps.Clear();
            deferDepth = 0;
            pending.Clear();
            foreach (GameObject go in live.ToArray())
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyGameObject(go);
            }
            foreach (GameObject go in live) go.m_Destroyed = true;
            live.Clear();
            foreach (GameObject go in assets)
            {
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
                go.m_Destroyed = true;
            }
            assets.Clear();
            assetDepth = 0;
            pending.Clear();
            destroyQueue.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Resources.ClearCache();
            currentScene = "";
            currentSceneIndex = -1;
            Time.Reset();
            Input.Reset();
            logLines.Clear();
            if (dataFolder != null) Application.SetDataPath(dataFolder);
            PlayerPrefs.Reload();
            Action handler = OnReset;
            if (handler != null) handler();
        }

        // ---- input for the host ----
        // Sets the pointer (mouse button 0 and one touch) position and state.
        public static void SetPointer(Vector2 position, bool pressed) { Input.SetPointer(position, pressed); }
    }
}
