/*
 * Stand-in for Unity's engine services (not Unity itself): Time, Debug, Application, PlayerPrefs
 * (a JSON file, setting ONELINE_PLAYERPREFS), JsonUtility (over Newtonsoft.Json), Resources.Load
 * (Resources/NAME.json beside the game), RemoteSettings (none fetched), Canvas, Camera,
 * AudioSource, AudioClip, Texture2D and SerializeField.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Always this fixed 0.02 seconds, whereas Unity gives each frame's measured length.
        /// </summary>
        public static float deltaTime => EngineLoop.FrameSeconds;
        public static float fixedDeltaTime => EngineLoop.FrameSeconds;
    }

    public static class Debug
    {
        /// <summary>
        /// Fixed at false; Unity gives true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;

        public static void Log(object message) => Console.WriteLine("[Log] " + message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Console.WriteLine("[Error] " + message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Console.WriteLine("[Exception] " + exception);
    }

    public enum SystemLanguage
    {
        English = 10,
        Japanese = 22,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        /// <summary>Setting ONELINE_LANGUAGE: Japanese when it says so, else English.</summary>
        public static SystemLanguage systemLanguage =>
            string.Equals(Environment.GetEnvironmentVariable("ONELINE_LANGUAGE"), "Japanese", StringComparison.OrdinalIgnoreCase)
                ? SystemLanguage.Japanese
                : SystemLanguage.English;

        /// <summary>
        /// Always reports a local network, whereas Unity reports the device's actual connection,
        /// including NotReachable.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url) => Console.WriteLine("[Application] OpenURL " + url);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Environment.GetEnvironmentVariable("ONELINE_PLAYERPREFS") is string path && path != "" ? path : "playerprefs.json";

        static Dictionary<string, object> Values =>
            values ??= File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                : new Dictionary<string, object>();

        internal static void Reload() => values = null;

        public static void SetInt(string key, int value) => Values[key] = (long)value;
        public static void SetFloat(string key, float value) => Values[key] = (double)value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v is double d ? (float)d : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, Settings);

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, Settings);

        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, Settings);

        /// <summary>Unity's rule: the serialized fields, no properties; objects built without a constructor when they have no parameterless one.</summary>
        sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
                => Cloner.Fields(objectType).Where(f => !f.IsStatic && Cloner.IsSerialized(f) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    .Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }

            /// <summary>An asset is an object of fields, even when it is also a collection.</summary>
            protected override JsonContract CreateContract(Type objectType)
                => typeof(Object).IsAssignableFrom(objectType) ? CreateObjectContract(objectType) : base.CreateContract(objectType);

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                var constructor = objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                contract.DefaultCreatorNonPublic = false;
                contract.DefaultCreator = constructor != null
                    ? () => constructor.Invoke(null)
                    : () => RuntimeHelpers.GetUninitializedObject(objectType);
                return contract;
            }
        }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/NAME.json beside the game into a new asset: fields first, then Awake.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            // Each call builds a new asset, so two Loads of one path give two separate objects,
            // whereas Unity hands back the asset it already loaded.
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
            // The name keeps any folders in the path, whereas Unity names an asset after its file
            // alone.
            asset.name = path;
            EngineLoop.Send(asset, "Awake");
            return asset;
        }
    }

    /// <summary>No remote settings are fetched: GetInt gives the default and Updated is never raised.</summary>
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        public static int GetInt(string key, int defaultValue = 0) => defaultValue;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Any camera found counts here, whereas Unity takes only an enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
    }

    public class AudioClip : Object
    {
    }

    public class Texture : Object
    {
    }

    /// <summary>No image is decoded: LoadImage takes any bytes.</summary>
    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are ignored; Unity keeps them as the texture's size.
        /// </summary>
        public Texture2D(int width, int height)
        {
        }

        public bool LoadImage(byte[] data) => data.Length > 0;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop even with loop off, whereas Unity turns it false once a
        /// non-looping clip has played through.
        /// </summary>
        public void Play() => isPlaying = clip != null;

        public void Stop() => isPlaying = false;

        /// <summary>The blank clips have no length, so a one-shot is over at once.</summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
