// Stand-in for Unity's engine services: Time (advanced by Host.Frame), Application (levels,
// data folders), Debug, PlayerPrefs (kept in a file), Resources (text files shipped under the
// output's Resources/ folder, prefabs the host made; art is a blank placeholder), the asset types,
// and the attributes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        private static readonly Stopwatch clock_ = Stopwatch.StartNew();

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return (float)clock_.Elapsed.TotalSeconds; } }

        /// <summary>One frame at the target frame rate (60 when none is set).</summary>
        internal static void Advance()
        {
            deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            time += deltaTime;
        }
    }

    public static class Application
    {
        internal static string loadedLevelName_ = string.Empty;

        public static int targetFrameRate { get; set; }
        public static string loadedLevelName { get { return loadedLevelName_; } }
        public static string persistentDataPath { get { return Folder("persistent"); } }
        public static string temporaryCachePath { get { return Folder("cache"); } }

        /// <summary>Loads the level at the end of the frame, through the builder the host registered.</summary>
        public static void LoadLevel(string name)
        {
            Host.LoadLevel(name);
        }

        /// <summary>As on the device, the app ends: the host's run ends (Host.Ended).</summary>
        public static void Quit()
        {
            Host.Quit();
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        private static string Folder(string name)
        {
            string path = Path.Combine(Host.DataRoot, name);
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }

    /// <summary>Held in memory; Save writes them to a file under the data folder, read back on first use.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values_;

        private static string FilePath { get { return Path.Combine(Host.DataRoot, "PlayerPrefs.json"); } }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values_ == null)
                {
                    values_ = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values_;
            }
        }

        internal static void Unload()
        {
            values_ = null;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out string value) ? value : string.Empty;
        }

        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteKey(string key) { Values.Remove(key); }

        public static void Save()
        {
            Directory.CreateDirectory(Host.DataRoot);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class Resources
    {
        /// <summary>
        /// A TextAsset is read from the output's Resources folder (null when there is no such
        /// file); a GameObject is the prefab the host made under that path (null when none); any
        /// other asset is a blank placeholder.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                string file = Directory.Exists(folder)
                    ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault()
                    : null;
                return file == null ? null : (T)(Object)new TextAsset(File.ReadAllBytes(file)) { name = path };
            }
            if (typeof(T) == typeof(GameObject)) return (T)(Object)Host.FindPrefab(path);
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = path;
            return asset;
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] bytes_;

        public TextAsset(byte[] bytes)
        {
            bytes_ = bytes;
        }

        public byte[] bytes { get { return bytes_; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes_); } }
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }

        /// <summary>Takes any PNG or JPEG data; nothing is decoded.</summary>
        public bool LoadImage(byte[] data)
        {
            return data != null && data.Length > 0;
        }
    }

    public class Font : Object
    {
    }

    public class Material : Object
    {
        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
        }
    }

    public class ScriptableObject : Object
    {
    }

    public static class Screen
    {
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
    }

    public struct LayerMask
    {
        private static readonly List<string> layers_ = new List<string> { "Default" };

        public static int NameToLayer(string layerName)
        {
            if (!layers_.Contains(layerName)) layers_.Add(layerName);
            return layers_.IndexOf(layerName);
        }
    }

    public class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
