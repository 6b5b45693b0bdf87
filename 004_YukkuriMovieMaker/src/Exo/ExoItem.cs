using System.Text;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Tachie;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// One object of an AviUtl .exo file: its frames (1-based, inclusive), layer, group and the
    /// filter sections written under it.
    /// </summary>
    public class ExoItem(int start, int end, int layer, int subLayer, int group, IEnumerable<string> filters, bool isClipping, bool isChained)
    {
        public int Start { get; } = start;
        public int End { get; } = end;
        public int Layer { get; set; } = layer;
        public int SubLayer { get; set; } = subLayer;
        public int Group { get; set; } = group;
        public List<string> Filters { get; } = filters.ToList();
        public bool IsClipping { get; } = isClipping;
        /// <summary>A section after a key frame continues the object before it (exo "chain").</summary>
        public bool IsChained { get; } = isChained;
        public int Audio { get; set; }
        public int LayerOffset { get; private set; }

        public void SetLayerOffset(int layerOffset) => LayerOffset = layerOffset;

        public ExoItem GetClone()
        {
            var clone = new ExoItem(Start, End, Layer, SubLayer, Group, Filters, IsClipping, IsChained) { Audio = Audio };
            clone.SetLayerOffset(LayerOffset);
            return clone;
        }

        /// <summary>
        /// Splits start..end at the item's key frames (relative to the item's start) into one object
        /// per section; the sections after the first are chained to the one before.
        /// </summary>
        public static IEnumerable<ExoItem> CreateExoItems(int start, int end, int layer, int group, int[] keyFrames, bool isClipping)
        {
            var bounds = keyFrames.Where(x => x > 0 && start + x <= end).Distinct().Order().Select(x => start + x).ToList();
            var sectionStart = start;
            foreach (var bound in bounds.Append(end + 1))
            {
                yield return new ExoItem(sectionStart, bound - 1, layer, 0, group, [], isClipping, sectionStart != start);
                sectionStart = bound;
            }
        }

        public string GetExoItemString(int index)
        {
            var sb = new StringBuilder();
            sb.Append($"[{index}]\r\n");
            sb.Append($"start={Start}\r\n");
            sb.Append($"end={End}\r\n");
            sb.Append($"layer={Layer + LayerOffset + SubLayer}\r\n");
            if (Group > 0) sb.Append($"group={Group}\r\n");
            sb.Append("overlay=1\r\n");
            if (IsClipping) sb.Append("clipping=1\r\n");
            if (IsChained) sb.Append("chain=1\r\n");
            if (Audio != 0) sb.Append("audio=1\r\n");
            else sb.Append("camera=0\r\n");
            for (int i = 0; i < Filters.Count; i++)
            {
                sb.Append($"[{index}.{i}]\r\n");
                sb.Append(Filters[i]);
                if (!Filters[i].EndsWith("\r\n", StringComparison.Ordinal)) sb.Append("\r\n");
            }
            return sb.ToString().TrimEnd('\r', '\n');
        }
    }

    /// <summary>A tachie item handed to <see cref="ITachiePlugin.CreateExoItems"/>: one key-frame section of it.</summary>
    public record TachieItemExoDescription(int Index, ExoItem ExoItem, string CharacterName, ITachieCharacterParameter? CharacterParameter, ITachieItemParameter? ItemParameter, IEnumerable<string> VideoFilters, string DrawingFilter);

    /// <summary>A face item handed to <see cref="ITachiePlugin.CreateExoItems"/>.</summary>
    public record TachieFaceItemExoDescription(int Index, ExoItem ExoItem, ITachieFaceParameter? FaceParameter, IEnumerable<string> FaceFilters);

    /// <summary>A voice handed to <see cref="ITachiePlugin.CreateExoItems"/>, with the voice file written for it.</summary>
    public record TachieVoiceItemExoDescription(ExoItem ExoItem, string? VoiceFilePath);
}

namespace YukkuriMovieMaker.Exo
{
    /// <summary>What a shape plug-in writes for a mask: whether it is on, position, rotation, blur and inversion.</summary>
    public record ShapeMaskExoOutputDescription(bool IsEnabled, Animation X, Animation Y, Animation Rotation, Animation Blur, bool IsInverted);

    /// <summary>What an audio spectrum plug-in writes: the audio file, volume, offset into it and frequency resolution.</summary>
    public record AudioSpectrumExoOutputDescription(string? FilePath, Animation Volume, TimeSpan ContentOffset, Animation FrequencyResolution);
}
