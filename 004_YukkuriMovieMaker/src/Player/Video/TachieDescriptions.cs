using YukkuriMovieMaker.Plugin.Tachie;
using YukkuriMovieMaker.Plugin.Voice;

namespace YukkuriMovieMaker.Player.Video;

/// <summary>One active face of a tachie: its place in its face item, the item's length and layer, and its parameter.</summary>
public record TachieFaceDescription(FrameTime ItemPosition, FrameTime ItemDuration, int Layer, ITachieFaceParameter? FaceParameter);

/// <summary>The parameters a tachie is drawn with: the character's, the item's and the active faces.</summary>
public record TachieDescription(ITachieCharacterParameter? CharacterParameter, ITachieItemParameter? ItemParameter, IReadOnlyList<TachieFaceDescription> Faces);

/// <summary>What <see cref="ITachieSource2.Update"/> gets: the item's description, the tachie, the voice volume (-1 when nobody speaks) and, when the voice's speaker gave lip sync data (HasVowels), the vowel spoken now (null between vowels).</summary>
public class TachieSourceDescription(TimelineItemSourceDescription item, TachieDescription tachie, double voiceVolume, bool hasVowels = false, MouthShape? vowel = null) : TimelineItemSourceDescription(item)
{
    public TachieDescription Tachie { get; } = tachie;
    public double VoiceVolume { get; } = voiceVolume;
    public bool HasVowels { get; } = hasVowels;
    public MouthShape? Vowel { get; } = vowel;
}
