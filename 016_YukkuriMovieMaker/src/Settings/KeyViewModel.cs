/*
 * Pairs a key name with the Key it parses to; Enum.Parse throws on an unknown name.
 */
using System.Windows.Input;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings;

public class KeyViewModel(string value)
{
    public string DisplayName { get; } = value;
    public Key Value { get; } = Enum.Parse<Key>(value);
}
