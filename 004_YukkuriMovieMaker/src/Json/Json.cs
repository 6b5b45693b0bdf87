using Newtonsoft.Json;

namespace YukkuriMovieMaker.Json
{
    /// <summary>
    /// Reads and writes objects as JSON text with Newtonsoft.Json.
    /// </summary>
    /// <remarks>
    /// Unless other settings are given, type names are written where the runtime type differs from
    /// the declared one (TypeNameHandling.Auto), so polymorphic members such as effects and items
    /// load back as the same types. Stored type names of renamed types are resolved through
    /// <see cref="Commons.RenamedTypeResolver"/>.
    /// </remarks>
    public static class Json
    {
        static readonly JsonSerializerSettings defaultSettings = new()
        {
            TypeNameHandling = TypeNameHandling.Auto,
            TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
            SerializationBinder = new RenamedTypeSerializationBinder(),
            Formatting = Formatting.Indented,
        };

        /// <summary>
        /// Reads the file at <paramref name="path"/> and deserializes it. Returns null for an empty file.
        /// </summary>
        public static T? Load<T>(string path, JsonSerializerSettings? settings = null)
        {
            var text = File.ReadAllText(path);
            return LoadFromText<T>(text, settings);
        }

        /// <summary>
        /// Serializes <paramref name="obj"/> and writes it to the file at <paramref name="path"/>.
        /// </summary>
        public static void Save<T>(T obj, string path, JsonSerializerSettings? settings = null)
        {
            var text = GetJsonText(obj, settings);
            File.WriteAllText(path, text);
        }

        /// <summary>
        /// Deserializes JSON text. Returns null for empty text.
        /// </summary>
        public static T? LoadFromText<T>(string text, JsonSerializerSettings? settings = null)
        {
            return JsonConvert.DeserializeObject<T>(text, settings ?? defaultSettings);
        }

        /// <summary>
        /// Serializes <paramref name="obj"/> to JSON text.
        /// </summary>
        public static string GetJsonText<T>(this T obj, JsonSerializerSettings? settings = null)
        {
            return JsonConvert.SerializeObject(obj, settings ?? defaultSettings);
        }

        /// <summary>
        /// Makes a deep copy by serializing and deserializing as the runtime type of <paramref name="obj"/>.
        /// Returns null when <paramref name="obj"/> is null.
        /// </summary>
        public static T? GetClone<T>(this T obj, JsonSerializerSettings? settings = null)
        {
            if (obj is null)
                return default;

            settings ??= defaultSettings;
            var type = obj.GetType();
            var text = JsonConvert.SerializeObject(obj, type, settings);
            return (T?)JsonConvert.DeserializeObject(text, type, settings);
        }
    }
}
