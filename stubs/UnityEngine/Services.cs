// Stand-in for the Unity engine's static services (UnityEngine, UnityEngine.SceneManagement):
// time, input set by the host, logging, the web request, scene loading (recorded only: the scenes
// are not in this code) and the leaderboard service (records the best score per board).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForFixedUpdate { }

    public static class Time
    {
        public static float deltaTime { get { return 1f / 60f; } }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        /// <summary>Set by the host for the frame in which the button goes up.</summary>
        public static bool buttonUp;
        public static bool GetMouseButtonUp(int button) { return button == 0 && buttonUp; }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Console.WriteLine("[" + Time.frameCount + "] " + message); }
    }

    public static class Application
    {
        public static string identifier { get { return "com.example.game"; } }
    }

    public static class Social
    {
        public static readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("report score " + score + " to " + board);
            if (!best.TryGetValue(board, out long top) || score > top)
                best[board] = score;
            callback(true);
        }
    }

    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string fieldName, string value) { fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value)); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
    }

    /// <summary>Posts the form when made and is done once the answer (or the failure) is in; a host that can't be reached gives empty text.</summary>
    public class WWW : IDisposable
    {
        public string text { get; private set; } = "";
        public bool isDone { get; private set; }

        public WWW(string url, WWWForm form)
        {
            try
            {
                using HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                ByteArrayContent body = new ByteArrayContent(form.data);
                body.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                text = client.PostAsync(url, body).Result.Content.ReadAsStringAsync().Result;
            }
            catch (Exception e)
            {
                Debug.Log("WWW " + url + ": " + e.GetBaseException().Message);
            }
            isDone = true;
        }

        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string loadedScene;

        public static void LoadScene(string sceneName)
        {
            loadedScene = sceneName;
            Debug.Log("LoadScene " + sceneName);
        }
    }
}
