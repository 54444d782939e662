// Stand-in for UnityEngine.Application: data paths (persistentDataPath settable by the host and
// tests), player flags, and level loading through the scenes registered with EngineLoop.
using System;
using System.Collections.Generic;
using System.IO;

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
        LinuxPlayer = 13
    }

    public static class Application
    {
        static string persistentPath;

        public static bool isEditor = false;
        public static bool isPlaying = true;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        public static string loadedLevelName = "";
        public static int loadedLevel = -1;
        public static bool quitRequested;
        public static readonly List<string> openedURLs = new List<string>();

        // UNITY_PERSISTENT_DATA_PATH, else a folder under the user's local application data.
        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                {
                    persistentPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(persistentPath))
                        persistentPath = Path.Combine(
                            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BallGame");
                    Directory.CreateDirectory(persistentPath);
                }
                return persistentPath;
            }
            set
            {
                persistentPath = value;
                if (value != null)
                    Directory.CreateDirectory(value);
            }
        }

        public static string dataPath
        {
            get { return EngineLoop.ResourcesFolder == null ? AppContext.BaseDirectory : Path.GetDirectoryName(EngineLoop.ResourcesFolder); }
        }

        public static string temporaryCachePath
        {
            // Unity gives an application-specific cache folder here, but this stub returns the
            // shared system temp folder from Path.GetTempPath.
            get { return Path.GetTempPath(); }
        }

        public static int levelCount
        {
            get { return EngineLoop.SceneCount; }
        }

        public static bool isLoadingLevel
        {
            get { return EngineLoop.LoadPending; }
        }

        public static void Quit()
        {
            // Unity's Quit closes the player, while this stub only sets quitRequested, which Reset
            // clears again.
            quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Unity's OpenURL hands the address to the system to open, while this stub only
            // appends it to openedURLs, which Reset empties.
            openedURLs.Add(url);
        }

        public static void LoadLevel(string name)
        {
            EngineLoop.RequestLoad(name, false);
        }

        public static void LoadLevel(int index)
        {
            EngineLoop.RequestLoad(EngineLoop.SceneName(index), false);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return EngineLoop.RequestLoad(name, false);
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return EngineLoop.RequestLoad(EngineLoop.SceneName(index), false);
        }

        public static void LoadLevelAdditive(string name)
        {
            EngineLoop.RequestLoad(name, true);
        }

        public static void LoadLevelAdditive(int index)
        {
            EngineLoop.RequestLoad(EngineLoop.SceneName(index), true);
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            return EngineLoop.RequestLoad(name, true);
        }

        public static AsyncOperation LoadLevelAdditiveAsync(int index)
        {
            return EngineLoop.RequestLoad(EngineLoop.SceneName(index), true);
        }

        internal static void Reset()
        {
            loadedLevelName = "";
            loadedLevel = -1;
            quitRequested = false;
            openedURLs.Clear();
            targetFrameRate = -1;
        }
    }
}
