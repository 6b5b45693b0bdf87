/*
 * A settings object with a category and change notification. Name, HasSettingView and SettingView
 * carry Newtonsoft's JsonIgnore. Initialize and Save handle its setup and persistence.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace YukkuriMovieMaker.Plugin;

public interface ISetting : INotifyPropertyChanged
{
    SettingsCategory Category { get; }
    [JsonIgnore]
    string Name { get; }
    [JsonIgnore]
    bool HasSettingView { get; }
    [JsonIgnore]
    object SettingView { get; }

    void Initialize();
    void Save();
}
