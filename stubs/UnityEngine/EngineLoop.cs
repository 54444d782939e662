// The stand-in's own engine loop and scene registry (no Unity counterpart): the host and the tests
// register scene builders by name, load a scene and tick frames.
//   EngineLoop.RegisterScene(name, build)  a builder creating the scene's GameObjects in code
//   EngineLoop.LoadScene(name)             = Application.LoadLevel(name)
//   EngineLoop.Tick(dt)                    one frame of dt seconds (real time; game time is scaled)
//   EngineLoop.Run(seconds, step)          ticks frames of `step` seconds for `seconds`
//   EngineLoop.Build(build)                runs code as a scene builder (scripts wake when it returns)
//   EngineLoop.SendToAll(message, value)   sends a message to every active script
//   EngineLoop.Reset()                     destroys everything, forgets scenes, time and input
//   EngineLoop.ResourcesFolder             where Resources.Load reads (default: 002_Engine/Resources)
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineLoop
    {
        class PendingLoad
        {
            public string Name;
            public bool Additive;
            public AsyncOperation Operation;
        }

        static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();
        static float fixedAccumulator;
        static int loadDepth;
        static string resourcesFolder;

        internal static bool InFrame { get; private set; }

        public static string ResourcesFolder
        {
            get
            {
                if (resourcesFolder == null)
                    resourcesFolder = FindResources(Directory.GetCurrentDirectory()) ?? FindResources(AppContext.BaseDirectory);
                return resourcesFolder;
            }
            set { resourcesFolder = value; }
        }

        static string FindResources(string start)
        {
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                string p = Path.Combine(d.FullName, "002_Engine", "Resources");
                if (Directory.Exists(p))
                    return p;
            }
            return null;
        }

        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name))
                sceneNames.Add(name);
            scenes[name] = build;
        }

        public static void LoadScene(string name)
        {
            Application.LoadLevel(name);
        }

        internal static int SceneCount
        {
            get { return sceneNames.Count; }
        }

        internal static bool LoadPending
        {
            get { return pendingLoads.Count > 0; }
        }

        internal static string SceneName(int index)
        {
            return index >= 0 && index < sceneNames.Count ? sceneNames[index] : "#" + index;
        }

        // Queues a level load for the end of the frame, or loads at once outside a frame.
        internal static AsyncOperation RequestLoad(string name, bool additive)
        {
            if (name == null || !scenes.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            PendingLoad load = new PendingLoad { Name = name, Additive = additive, Operation = new AsyncOperation() };
            pendingLoads.Add(load);
            if (!InFrame && loadDepth == 0)
                RunPendingLoads();
            return load.Operation;
        }

        static void RunPendingLoads()
        {
            while (pendingLoads.Count > 0)
            {
                PendingLoad load = pendingLoads[0];
                pendingLoads.RemoveAt(0);
                loadDepth++;
                try
                {
                    Load(load);
                }
                finally
                {
                    loadDepth--;
                }
            }
        }

        static void Load(PendingLoad load)
        {
            int index = sceneNames.IndexOf(load.Name);
            if (!load.Additive)
            {
                SceneRegistry.DestroyScene(false);
                Application.loadedLevelName = load.Name;
                Application.loadedLevel = index;
                Time.levelLoadTime = Time.time;
            }
            Lifecycle.BeginDefer();
            try
            {
                scenes[load.Name]();
            }
            finally
            {
                Lifecycle.EndDefer();
            }
            load.Operation.done = true;
            if (!load.Additive)
                foreach (MonoBehaviour mb in SceneRegistry.Behaviours())
                    if (!mb.destroyed && mb.gameObject.activeInHierarchy)
                        Messages.Send1(mb, "OnLevelWasLoaded", index);
        }

        // Runs `build` as a scene builder does: the scripts it adds wake after it returns.
        public static void Build(Action build)
        {
            Lifecycle.BeginDefer();
            try
            {
                build();
            }
            finally
            {
                Lifecycle.EndDefer();
            }
        }

        // Sends a message (OnApplicationFocus, OnApplicationPause, ...) to every active script.
        public static void SendToAll(string methodName, object value)
        {
            foreach (MonoBehaviour mb in SceneRegistry.Behaviours())
                if (!mb.destroyed && mb.gameObject.activeInHierarchy)
                    Messages.Send1(mb, methodName, value);
        }

        public static void Run(float seconds, float step = 1f / 30f)
        {
            for (float t = 0f; t < seconds - step * 0.001f; t += step)
                Tick(step);
        }

        // One frame.
        public static void Tick(float deltaTime)
        {
            InFrame = true;
            try
            {
                Input.NewFrame();
                Time.frameCount++;
                Time.unscaledDeltaTime = deltaTime;
                Time.unscaledTime += deltaTime;
                // Advances by the given frame time, not by wall-clock time as Unity's
                // realtimeSinceStartup does.
                Time.realtimeSinceStartup += deltaTime;
                Time.frameDeltaTime = deltaTime * Time.timeScale;
                Time.time += Time.frameDeltaTime;

                RunStarts();
                fixedAccumulator += Time.frameDeltaTime;
                // Unity clamps a frame's time to Time.maximumDeltaTime, which bounds fixed steps
                // per frame; here no cap applies, so a long frame runs as many FixedUpdate steps
                // as fit.
                while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime * 0.9999f)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.fixedTime += Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    try
                    {
                        CallAll("FixedUpdate");
                        Physics.Simulate(Time.fixedDeltaTime);
                        Coroutines.Run(Coroutine.Wait.FixedUpdate);
                    }
                    finally
                    {
                        Time.inFixedStep = false;
                    }
                }

                RunStarts();
                CallAll("Update");
                Animator.UpdateAll(Time.frameDeltaTime);
                NavMeshAgent.UpdateAll(Time.frameDeltaTime);
                foreach (MonoBehaviour mb in SceneRegistry.Behaviours())
                    if (mb.invokes.Count > 0)
                        mb.RunDueInvokes();
                Coroutines.Run(Coroutine.Wait.NextFrame);
                CallAll("LateUpdate");
                Coroutines.Run(Coroutine.Wait.EndOfFrame);
                SceneRegistry.ProcessDestroys();
            }
            finally
            {
                InFrame = false;
            }
            RunPendingLoads();
            Input.EndFrame();
        }

        // Start, once, for active and enabled scripts that have not started (also ones added meanwhile).
        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in SceneRegistry.Behaviours())
                {
                    if (mb.started || !mb.awoken || mb.destroyed || !mb.isActiveAndEnabled)
                        continue;
                    mb.started = true;
                    any = true;
                    Messages.Call(mb, "Start");
                }
            }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in SceneRegistry.Behaviours())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                    Messages.Call(mb, message);
        }

        // Destroys every object (also those kept across loads) and forgets scenes, time and input.
        public static void Reset()
        {
            InFrame = false;
            loadDepth = 0;
            pendingLoads.Clear();
            SceneRegistry.DestroyScene(true);
            SceneRegistry.behaviours.Clear();
            Coroutines.Clear();
            Lifecycle.Reset();
            ScriptableObject.live.Clear();
            Resources.ClearCache();
            scenes.Clear();
            sceneNames.Clear();
            fixedAccumulator = 0f;
            Time.Reset();
            Input.Reset();
            Application.Reset();
            Debug.Reset();
            Physics.Reset();
            AudioListener.Reset();
        }
    }
}
