/*
 * YamlDotNet converter that reads a plugin-type field as a comma-separated list of fixed labels
 * and combines the matching PluginType values with bitwise OR. It only deserializes, and writing
 * throws NotSupportedException. A label that is not in the table maps to Other, and a field with
 * no tokens also yields Other.
 */
using YamlDotNet.Core;
using YamlDotNet.Core.Events;
using YamlDotNet.Serialization;

namespace YukkuriMovieMaker.Plugin.Update
{
    public class PluginTypeYamlConverter : IYamlTypeConverter
    {
        public PluginTypeYamlConverter()
        {
        }

        /// <summary>
        /// Claims only PluginType, so every other member is deserialized the default way.
        /// </summary>
        public bool Accepts(Type type)
        {
            return type == typeof(PluginType);
        }

        public object? ReadYaml(IParser parser, Type type, ObjectDeserializer rootDeserializer)
        {
            // Expects the field to be a single scalar value.
            var text = parser.Consume<Scalar>().Value;
            // Empty and whitespace-only pieces are dropped, so "A, ,B" gives two tokens.
            var tokens = text?.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            var items = tokens?.Select(ParsePluginType).ToArray();
            if (items is null || items.Length == 0)
            {
                return PluginType.Other;
            }
            // Two recognized labels give their two flags OR'ed together. An unknown label adds
            // Other to the combination.
            return items.Aggregate((a, b) => a | b);
        }

        private static PluginType ParsePluginType(string type)
        {
            // Matching is exact and case-sensitive, and any other text falls through to Other.
            return type switch
            {
                "映像エフェクト" => PluginType.VideoEffect,
                "音声エフェクト" => PluginType.AudioEffect,
                "音声合成" => PluginType.Voice,
                "動画出力" => PluginType.VideoWriter,
                "動画読み込み" => PluginType.VideoSource,
                "音声読み込み" => PluginType.AudioSource,
                "画像読み込み" => PluginType.ImageSource,
                "場面切り替え" => PluginType.Transition,
                "図形" => PluginType.Shape,
                "立ち絵" => PluginType.Tachie,
                "ツール" => PluginType.Tool,
                "テキスト補完" => PluginType.TextCompletion,
                "模様" => PluginType.Brush,
                "文字起こし" => PluginType.Transcription,
                _ => PluginType.Other
            };
        }

        public void WriteYaml(IEmitter emitter, object? value, Type type, ObjectSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
