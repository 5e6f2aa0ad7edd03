// Stands in for the device side of UnityEngine: Application, Screen, Debug, PlayerPrefs (kept in a file),
// Resources (text assets shipped under Resources/), WWW (a real GET) and the Android bridge (recorded only).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Arabic = 1, Chinese = 6, Dutch = 9, English = 10, French = 14, German = 15, Indonesian = 20, Italian = 21,
        Japanese = 22, Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34, Swedish = 35, Turkish = 37, ChineseTraditional = 41
    }

    public static class Application
    {
        public static readonly List<string> openedURLs = new List<string>();
        public static bool quit;
        /// <summary>
        /// Always English here, whereas Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SolitaireFarm");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// The URL is only appended to openedURLs, whereas Unity opens it in the device's browser.
        /// </summary>
        public static void OpenURL(string url) { openedURLs.Add(url); }
        /// <summary>
        /// Only sets the flag, whereas Unity ends the application.
        /// </summary>
        public static void Quit() { quit = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 here, whereas Unity gives the real screen size in pixels; Camera's
        /// screen mapping and orthographic scale use these figures.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    // Saved as key, type and value on one line each (t: text, i: int, f: float), whole file on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                return string.IsNullOrEmpty(path) ? Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt") : path;
            }
        }
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length < 3) continue;
                        string v = Uri.UnescapeDataString(p[2]);
                        prefs[Uri.UnescapeDataString(p[0])] = p[1] == "i" ? int.Parse(v) : p[1] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
                    }
                return prefs;
            }
        }
        static void Set(string key, object value) { Prefs[key] = value; Save(); }
        static T Get<T>(string key, T defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is T t ? t : defaultValue; }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        static void Save()
        {
            var lines = new List<string>();
            foreach (var p in Prefs)
            {
                string type = p.Value is int ? "i" : p.Value is float ? "f" : "t";
                string value = p.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : p.Value.ToString();
                lines.Add(Uri.EscapeDataString(p.Key) + "\t" + type + "\t" + Uri.EscapeDataString(value));
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Resources
    {
        // Only text assets ship here (the level files); sounds, sprites and textures load as null.
        public static Object Load(string path)
        {
            foreach (string ext in new[] { ".txt", ".xml", ".bytes" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    public class AndroidJavaObject : IDisposable
    {
        public void Dispose() { }
    }

    // The Android side: each CallStatic is recorded as "method:arg1,arg2" and nothing more happens.
    public class AndroidJavaClass : AndroidJavaObject
    {
        public static readonly List<string> calls = new List<string>();
        /// <summary>
        /// The class name is dropped, so recorded calls don't say which Java class they were meant
        /// for, whereas Unity binds the object to that class.
        /// </summary>
        public AndroidJavaClass(string className) { }
        public void CallStatic(string methodName, params object[] args) { calls.Add(methodName + ":" + string.Join(",", args)); }
    }

    // A GET started at once: http(s) through HttpClient (the standard proxy settings apply), file:// read from disk;
// it is done by the next frame.
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> task;
        Texture2D tex;

        public WWW(string url)
        {
            task = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)
                ? Task.Run(() => File.ReadAllBytes((Path.DirectorySeparatorChar == '/' ? "/" : "") + Uri.UnescapeDataString(url.Substring(5).TrimStart('/'))))
                : client.GetByteArrayAsync(url);
        }
        // The frames run on the host's clock, so a coroutine yielding this waits here for the answer (see Coroutine.Ready).
        internal void Wait() { try { task.Wait(); } catch (AggregateException) { } }
        public string error { get { Wait(); return task.IsFaulted ? task.Exception.InnerException.Message : task.IsCanceled ? "timeout" : null; } }
        byte[] bytes { get { return error == null ? task.Result : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { return tex ?? (tex = Texture2D.FromBytes(bytes)); } }
        public void Dispose() { }
    }
}
