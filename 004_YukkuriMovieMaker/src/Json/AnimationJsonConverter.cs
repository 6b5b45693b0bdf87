using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Json
{
    /// <summary>
    /// Reads an <see cref="Animation"/> into a new instance bounded by the range given to the
    /// converter, instead of the unbounded one the parameterless constructor makes.
    /// </summary>
    public class AnimationJsonConverter(int minValue, int maxValue) : JsonConverter<Animation>
    {
        public override Animation? ReadJson(JsonReader reader, Type objectType, Animation? existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            var animation = new Animation(0, minValue, maxValue);
            serializer.Populate(reader, animation);
            return animation;
        }

        public override void WriteJson(JsonWriter writer, Animation? value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value);
        }
    }
}
