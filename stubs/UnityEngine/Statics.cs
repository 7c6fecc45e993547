// Stand-in for the engine (Unity); this is not the engine. Time, Input, Screen, SystemInfo,
// Application, GUI and Debug, with what the host sets and what the scripts asked for recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        private static bool _mouseButtonDown;
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && _mouseButtonDown;
        }

        /// <summary>Host: whether the left button counts as pressed (until set again).</summary>
        public static void SetMouseButtonDown(bool value)
        {
            _mouseButtonDown = value;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        /// <summary>Host: the key counts as pressed down during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        internal static void BeginFrame()
        {
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
        }

        internal static void ResetAll()
        {
            _mouseButtonDown = false;
            pressed.Clear();
            down.Clear();
        }
    }

    public static class Screen
    {
        public static int height { get { return 960; } }
        public static int sleepTimeout { get; set; }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return "Android OS"; } }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>URLs the scripts asked to open (nothing is opened).</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>Set when the scripts asked to quit (the process goes on).</summary>
        public static bool QuitRequested;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
        }

        public static void Quit()
        {
            QuitRequested = true;
        }

        /// <summary>Host: the builder that makes the scene's objects.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Builds the scene on the next frame; the operation is done after that.</summary>
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            Action build;
            if (!scenes.TryGetValue(levelName, out build))
            {
                Debug.LogError("Level '" + levelName + "' couldn't be loaded");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            EngineLoop.Later(delegate()
            {
                EngineLoop.Load(build);
                op.isDone = true;
            });
            return op;
        }

        internal static void ResetAll()
        {
            scenes.Clear();
            OpenedUrls.Clear();
            QuitRequested = false;
        }
    }

    public static class GUI
    {
        /// <summary>Texts drawn by GUI.Label in this frame's OnGUI pass.</summary>
        public static readonly List<string> LabelsThisFrame = new List<string>();

        public static void Label(Rect position, string text)
        {
            LabelsThisFrame.Add(text);
        }
    }

    public static class Debug
    {
        /// <summary>Every line logged ("Warning: ", "Error: ", "Exception: " before the others).</summary>
        public static readonly List<string> Lines = new List<string>();

        public static void Log(object message)
        {
            Write("" + message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Write("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Write("Exception: " + exception);
        }

        private static void Write(string line)
        {
            lock (Lines)
            {
                Lines.Add(line);
            }
        }
    }
}
