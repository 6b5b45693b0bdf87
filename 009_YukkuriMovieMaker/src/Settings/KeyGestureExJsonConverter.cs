/*
 * Serializes a KeyGestureEx as a JSON object whose Key and Modifiers are stored as enum names, and
 * reads it back the same way. A null value is written and read as JSON null.
 */
using System.Windows.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Settings
{
    internal class KeyGestureExJsonConverter : JsonConverter<KeyGestureEx?>
    {
        public override KeyGestureEx? ReadJson(JsonReader reader, Type objectType, KeyGestureEx? existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            var jobj = JObject.Load(reader);
            // Both properties are required: a missing one throws at the null-forgiving access, and
            // a name not in the enum makes Enum.Parse throw. Combined modifiers round-trip because
            // ToString writes a form such as "Control, Shift", which Enum.Parse accepts.
            var key = Enum.Parse<Key>(jobj["Key"]!.Value<string>()!);
            var mod = Enum.Parse<ModifierKeys>(jobj["Modifiers"]!.Value<string>()!);
            return new KeyGestureEx(key, mod);
        }

        public override void WriteJson(JsonWriter writer, KeyGestureEx? value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName("Key");
            writer.WriteValue(value.Key.ToString());
            writer.WritePropertyName("Modifiers");
            writer.WriteValue(value.Modifiers.ToString());
            writer.WriteEndObject();
        }
    }
}
