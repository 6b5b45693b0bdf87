/*
 * Converts a KeyGesture to and from a JSON object with Key and Modifiers properties, and a JSON
 * null reads back as null. Enum.Parse accepts names or numeric strings, and comma-separated names
 * such as "Control, Shift" for the flag modifiers.
 */
using System.Windows.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace YukkuriMovieMaker.Project
{
    internal class KeyGestureJsonConverter : JsonConverter<KeyGesture?>
    {
        public override KeyGesture? ReadJson(JsonReader reader, Type objectType, KeyGesture? existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            var jobj = JObject.Load(reader);
            var key = Enum.Parse<Key>(jobj["Key"]!.Value<string>()!);
            var mod = Enum.Parse<ModifierKeys>(jobj["Modifiers"]!.Value<string>()!);
            return new KeyGesture(key, mod);
        }

        public override void WriteJson(JsonWriter writer, KeyGesture? value, JsonSerializer serializer)
        {
            if (value == null)
            {
                return;
            }

            // Writes Key and then Modifiers, the two property names that ReadJson looks up.
            writer.WriteStartObject();
            writer.WritePropertyName("Key");
            writer.WriteValue(value.Key);
            writer.WritePropertyName("Modifiers");
            writer.WriteValue(value.Modifiers);
            writer.WriteEndObject();
        }
    }
}
