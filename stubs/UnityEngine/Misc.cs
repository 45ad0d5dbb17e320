// Stand-in for Unity's UnityEngine engine API: attributes, Application, Time, Debug, SystemInfo, Resources, TextAsset, WWW.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public class Application
    {
        static string s_PersistentDataPath;

        /// <summary>
        /// Settable here, and on first read it becomes a new temporary folder. In Unity it is
        /// read-only and fixed for the app on that device.
        /// </summary>
        public static string persistentDataPath
        {
            get => s_PersistentDataPath ??= Host.NewTempFolder();
            set => s_PersistentDataPath = value;
        }

        public static string version { get; set; } = "1.0.0";
        /// <summary>
        /// Always Android here, whatever machine runs the code, unlike Unity, which reports the
        /// platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static void OpenURL(string url)
        {
            Host.openedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }
    }

    public class Time
    {
        public static float time => (float)Host.s_Time;
        public static float deltaTime => Host.s_DeltaTime;
        public static float unscaledDeltaTime => Host.s_UnscaledDeltaTime;
        public static float realtimeSinceStartup => (float)Host.s_Unscaled;
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public class Debug
    {
        public static void Log(object message) => Host.Write(message == null ? "Null" : message.ToString());
        /// <summary>
        /// Warnings and errors go to the same plain log as Log here, with no log type kept, while
        /// Unity tags them as warning or error entries.
        /// </summary>
        public static void LogWarning(object message) => Log(message);
        public static void LogError(object message) => Log(message);

        public static void LogException(Exception exception)
        {
            Host.log.Add(exception.GetType().Name + ": " + exception.Message);
            if (Host.echo) Console.WriteLine(exception);
        }
    }

    public sealed class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; } = "device-0001";
    }

    public sealed class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public byte[] bytes => Encoding.UTF8.GetBytes(text);
        public override string ToString() => text;
    }

    public sealed class Resources
    {
        // Reads AppContext.BaseDirectory/Resources/<path>.* (first match); only TextAssets are found.
        public static T Load<T>(string path) where T : Object
        {
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            var name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, name + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
            return file == null ? null : (T)(Object)new TextAsset(File.ReadAllText(file)) { name = name };
        }
    }

    // Finds no network: done at once with an error; a coroutine yielding it resumes next frame.
    public class WWW : IDisposable
    {
        public WWW(string url) { this.url = url; }
        public string url { get; }
        public string error => "Cannot connect: no network";
        public string text => "";
        public byte[] bytes => new byte[0];
        public Texture2D texture => null;
        public void LoadImageIntoTexture(Texture2D texture) { }
        public void Dispose() { }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
        public string oldName { get; }
    }
}
