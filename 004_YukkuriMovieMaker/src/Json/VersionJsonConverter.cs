/*
 * Stores a Version as its string form, such as "1.2.3", and parses it back with Version.Parse, so
 * malformed text throws from Parse.
 */
using Newtonsoft.Json;

namespace YukkuriMovieMaker.Json
{
    /// <summary>
    /// Writes a <see cref="Version"/> as its string form and reads it back from that string.
    /// </summary>
    public class VersionJsonConverter : JsonConverter<Version>
    {
        public override Version? ReadJson(JsonReader reader, Type objectType, Version? existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            // Any token other than null or a string, such as a number, is rejected rather than
            // converted.
            if (reader.TokenType != JsonToken.String)
                throw new JsonSerializationException($"Unexpected token {reader.TokenType} when reading {nameof(Version)}.");
            return Version.Parse((string)reader.Value!);
        }

        public override void WriteJson(JsonWriter writer, Version? value, JsonSerializer serializer)
        {
            if (value is null)
                writer.WriteNull();
            else
                writer.WriteValue(value.ToString());
        }
    }
}
