/*
 * Pairs a fixed command value with its display label; the constructor takes the value first.
 */
namespace YukkuriMovieMaker.Settings;

public class CommandViewModel(string value, string displayName)
{
    public string DisplayName { get; } = displayName;

    public string Value { get; } = value;
}
