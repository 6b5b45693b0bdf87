using Vortice.Direct2D1;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Plugin.Tachie;

/// <summary>A tachie plug-in's settings of one character (saved with the character).</summary>
public interface ITachieCharacterParameter : IFileItem, Commons.IAnimatable
{
}

/// <summary>A tachie plug-in's settings of one tachie item.</summary>
public interface ITachieItemParameter : IFileItem, Commons.IAnimatable
{
}

/// <summary>A tachie plug-in's settings of one face item.</summary>
public interface ITachieFaceParameter : IFileItem, Commons.IAnimatable
{
}

/// <summary>Draws a character's tachie; <see cref="Output"/> holds the picture after <see cref="Update"/>.</summary>
public interface ITachieSource : IDisposable
{
    ID2D1Image Output { get; }

    void Update(TimeSpan tachieTime, TimeSpan tachieLength, TimeSpan faceTime, TimeSpan faceLength, ITachieCharacterParameter characterParameter, ITachieItemParameter itemParameter, ITachieFaceParameter? faceParameter, double kuchipaku);
}
