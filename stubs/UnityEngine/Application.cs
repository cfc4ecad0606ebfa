// Stand-in for the Unity engine: time, screen, input, application, prefs, log and social API.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static int sleepTimeout { get; set; }
    }

    public enum KeyCode { None, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>The host has a mouse: a press, a release or a key counts for the one frame after it.</summary>
    public static class Input
    {
        /// <summary>
        /// There are never any touches: touchCount is always 0 and GetTouch always throws, while
        /// Unity counts the fingers on a touch screen.
        /// </summary>
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentOutOfRangeException(nameof(index));
        /// <summary>
        /// Only button 0 can read true here, while Unity reports the other mouse buttons as well.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && Host.mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && Host.mouseUp;
        /// <summary>
        /// Any key but Escape reads false, unlike Unity.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && Host.escape;
    }

    public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, Android, IPhonePlayer }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer, unlike Unity, which reports the platform that is running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        /// <summary>The current culture's language where the enum has it, else Unknown.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string language = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                string english = language == "iv" ? "" : new CultureInfo(language).EnglishName;
                return Enum.TryParse(english, out SystemLanguage result) ? result : SystemLanguage.Unknown;
            }
        }

        /// <summary>There is no browser: the address is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);

        /// <summary>Sends OnApplicationQuit to every behaviour, saves the prefs and stops the host.</summary>
        public static void Quit()
        {
            Host.Broadcast("OnApplicationQuit", null, true);
            PlayerPrefs.Save();
            Host.HasQuit = true;
        }
    }

    /// <summary>Kept in memory; loaded from and saved to the file that the host names.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static string file;

        internal static string FilePath
        {
            get => file;
            set
            {
                file = value;
                ints.Clear();
                if (file == null || !File.Exists(file)) return;
                foreach (string line in File.ReadAllLines(file))
                {
                    int tab = line.LastIndexOf('\t');
                    if (tab > 0 && int.TryParse(line.Substring(tab + 1), out int v)) ints[line.Substring(0, tab)] = v;
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static bool HasKey(string key) => ints.ContainsKey(key);

        public static void Save()
        {
            // With no file set, Save does nothing, unlike Unity, which always writes the prefs to
            // its own storage.
            if (file == null) return;
            var lines = new List<string>();
            foreach (var pair in ints) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(file, lines);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        /// <summary>
        /// Active starts null here, so these calls fail until a platform is set, while Unity starts
        /// Social.Active with a built-in platform.
        /// </summary>
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}
