// Stand-in for the Unity engine (UnityEngine): application, input, saved preferences, log,
// vibration, analytics and Social. Devices print one line when used; PlayerPrefs is a JSON file.
using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>Where saves live; the host may set it.</summary>
        public static string persistentDataPath =
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-game");

        public static void OpenURL(string url) => Console.WriteLine("open url: " + url);
    }

    /// <summary>The host sets it for one frame through Engine.SetInput.</summary>
    public static class Input
    {
        internal static KeyCode? key;
        internal static float? drag;

        public static bool GetKeyDown(KeyCode k) => key == k;
        /// <summary>
        /// The button number is ignored: any button reads as held while a drag is set.
        /// </summary>
        public static bool GetMouseButton(int button) => drag.HasValue;
        /// <summary>
        /// Any axis name other than Mouse X reads 0 in this stub, while Unity throws for axis names
        /// not set up in its input manager.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? drag ?? 0 : 0;
    }

    public static class PlayerPrefs
    {
        static string Path => System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        public static int GetInt(string key) => (int?)JsonFile.Read(Path)[key] ?? 0;

        /// <summary>
        /// The file is rewritten at once, while Unity keeps changes in memory until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            JsonObject prefs = JsonFile.Read(Path);
            prefs[key] = value;
            JsonFile.Write(Path, prefs);
        }

        public static void DeleteAll() => File.Delete(Path);
    }

    internal static class JsonFile
    {
        public static JsonObject Read(string path) => File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();

        public static void Write(string path, JsonObject json)
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            File.WriteAllText(path, json.ToJsonString());
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("vibrate");
    }

    /// <summary>Forwards to the active platform.</summary>
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;

        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName) => Console.WriteLine("analytics: " + customEventName);
    }
}
