// Stand-in for the Unity engine's GUI (immediate mode, nothing drawn), WWW and WWWForm (real
// HTTP), TouchScreenKeyboard and PlayerPrefs (kept in a file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class GUI
    {
        static Stack<Vector2> offsets = new Stack<Vector2>();
        internal static void BeginFrame() { offsets.Clear(); }

        static Vector2 Offset { get { return offsets.Count == 0 ? Vector2.zero : offsets.Peek(); } }

        /// <summary>True when the mouse went down inside the rect this frame; GUI y runs down from the top.</summary>
        public static bool Button(Rect position, string text)
        {
            if (!Input.GetMouseButtonDown(0)) return false;
            Vector2 m = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) - Offset;
            return position.Contains(m);
        }
        /// <summary>
        /// Box and DrawTexture draw nothing in this stub, and TextField returns the text it was
        /// given, whereas Unity draws them and returns whatever the user typed.
        /// </summary>
        public static void Box(Rect position, string text) { }
        public static string TextField(Rect position, string text) { return text; }
        public static void DrawTexture(Rect position, Texture image) { }

        /// <summary>
        /// The scroll position comes back unchanged in this stub, whereas Unity returns it moved by
        /// the user's scrolling.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            offsets.Push(Offset + new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y));
            return scrollPosition;
        }
        public static void EndScrollView() { if (offsets.Count > 0) offsets.Pop(); }
    }

    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    /// <summary>
    /// A real HTTP request. The environment variable WWW_HOST (such as http://127.0.0.1:5080)
    /// sends every request to that server on this machine, keeping the URL's path; unset, a
    /// request fails as it would offline.
    /// </summary>
    public class WWW
    {
        public const string HostSetting = "WWW_HOST";
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        volatile bool done;
        string _error, _text = string.Empty;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            string host = Environment.GetEnvironmentVariable(HostSetting);
            if (string.IsNullOrEmpty(host))
            {
                _error = "Could not resolve host: " + new Uri(url).Host;
                done = true;
                return;
            }
            Uri target = new Uri(host.TrimEnd('/') + new Uri(url).PathAndQuery);
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage r = form == null ? await client.GetAsync(target)
                        : await client.PostAsync(target, new FormUrlEncodedContent(form.fields));
                    _text = await r.Content.ReadAsStringAsync();
                    if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e) { _error = e.Message; }
                done = true;
            });
        }

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public string error { get { return done ? _error : null; } }
        public string text { get { return done ? _text : string.Empty; } }
        public string data { get { return text; } }
    }

    public enum TouchScreenKeyboardType { Default }

    public class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard last;
        public string text;
        public bool done;
        public bool active;

        /// <summary>
        /// This stub only records the keyboard as last and active, ignoring every argument but
        /// text, and never marks it done, whereas on a device Unity updates text and done as the
        /// user types and finishes.
        /// </summary>
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            last = new TouchScreenKeyboard { text = text, active = true };
            return last;
        }
    }

    /// <summary>Kept in the file named by PLAYERPREFS_FILE, or in the temp folder, so values outlast a run.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(Path.GetTempPath(), "unity-standin-playerprefs.txt"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] kv = line.Split('\t');
                            if (kv.Length == 2) values[Uri.UnescapeDataString(kv[0])] = Uri.UnescapeDataString(kv[1]);
                        }
                }
                return values;
            }
        }

        static void Write()
        {
            File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
        }

        /// <summary>
        /// Each set or delete rewrites the whole file at once, whereas Unity keeps changes in
        /// memory until PlayerPrefs.Save or quit.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Write(); }
        static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

        public static void SetInt(string key, int value) { Set(key, "i" + value); }
        public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s" + value); }

        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key);
            return v != null && v[0] == 'i' ? int.Parse(v.Substring(1)) : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key);
            return v != null && v[0] == 'f' ? float.Parse(v.Substring(1), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        }
        public static string GetString(string key, string defaultValue)
        {
            string v = Get(key);
            return v != null && v[0] == 's' ? v.Substring(1) : defaultValue;
        }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Write(); }
        public static void DeleteAll() { Values.Clear(); Write(); }
    }
}
