// Stand-in for the Unity engine (UnityEngine): Application, Time, Debug, Input, Screen and their enums.
using System;
using System.Globalization;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        LinuxPlayer
    }

    public enum SystemLanguage
    {
        English,
        Portuguese,
        Vietnamese
    }

    public enum ApplicationInstallMode
    {
        Unknown,
        Store
    }

    public static class Application
    {
        public static string persistentDataPath => Engine.DataPath;

        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Fixed here; Unity returns the version set in the player settings.
        /// </summary>
        public static string version => "1.0";

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Only Vietnamese and Portuguese are told apart here, and every other UI language
                // gives English, where Unity reports each language as its own enum value.
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "vi":
                        return SystemLanguage.Vietnamese;
                    case "pt":
                        return SystemLanguage.Portuguese;
                    default:
                        return SystemLanguage.English;
                }
            }
        }

        public static string installerName => string.Empty;

        public static ApplicationInstallMode installMode => ApplicationInstallMode.Unknown;

        public static void OpenURL(string url)
        {
            // Only logs the address; Unity hands it to the system to open.
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            // Nothing stops running here; the host has to check Engine.HasQuit.
            Engine.Quit();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float time { get; internal set; }

        public static float unscaledTime { get; internal set; }

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    /// <summary>Writes to standard output unless unityLogger.logEnabled is false.</summary>
    public static class Debug
    {
        private sealed class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }

        public static ILogger unityLogger { get; } = new Logger();

        public static void Log(object message)
        {
            Write(message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Write("Error: " + message);
        }

        private static void Write(object message)
        {
            if (unityLogger.logEnabled)
            {
                Console.WriteLine(message);
            }
        }
    }

    /// <summary>Plain state that the host sets: the mouse position and which buttons are held.</summary>
    public static class Input
    {
        private static readonly bool[] _held = new bool[3];
        private static readonly bool[] _pressed = new bool[3];
        private static readonly bool[] _released = new bool[3];

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button)
        {
            return _held[button];
        }

        /// <summary>True during the frame after the button was pressed.</summary>
        public static bool GetMouseButtonDown(int button)
        {
            return _pressed[button];
        }

        /// <summary>True during the frame after the button was released.</summary>
        public static bool GetMouseButtonUp(int button)
        {
            return _released[button];
        }

        public static void SetMouseButton(int button, bool held)
        {
            _pressed[button] |= !_held[button] && held;
            _released[button] |= _held[button] && !held;
            _held[button] = held;
        }

        internal static void EndFrame()
        {
            Array.Clear(_pressed, 0, _pressed.Length);
            Array.Clear(_released, 0, _released.Length);
        }

        internal static void Reset()
        {
            EndFrame();
            Array.Clear(_held, 0, _held.Length);
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
