/*
 * Exposes one character group's expanded state for binding, storing it only as the presence of the
 * group name in the shared collapsed-groups list of the character settings. The setter edits that
 * list and raises a change only when the state actually flips. A weak listener on the settings
 * re-raises IsExpanded whenever the settings report a change to that list.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.ViewModels
{
    internal class CharacterGroupViewModel : Bindable
    {
        public string Name { get; }

        public bool IsExpanded
        {
            // Groups are expanded by default and count as collapsed only while their name is in
            // the list.
            get => !SettingsBase<CharacterSettings>.Default.CollapsedGroups.Contains(Name);
            set
            {
                if (value)
                {
                    if (SettingsBase<CharacterSettings>.Default.CollapsedGroups.Contains(Name))
                    {
                        SettingsBase<CharacterSettings>.Default.CollapsedGroups.Remove(Name);
                        OnPropertyChanged(nameof(IsExpanded));
                    }
                }
                else
                {
                    if (!SettingsBase<CharacterSettings>.Default.CollapsedGroups.Contains(Name))
                    {
                        SettingsBase<CharacterSettings>.Default.CollapsedGroups.Add(Name);
                        OnPropertyChanged(nameof(IsExpanded));
                    }
                }
            }
        }

        public CharacterGroupViewModel(string name)
        {
            // A null or empty name falls back to the localized catch-all group name, so all
            // unnamed characters share one collapse entry.
            Name = !string.IsNullOrEmpty(name) ? name : Texts.CharacterGroupNameEtc;
            System.ComponentModel.PropertyChangedEventManager.AddHandler(SettingsBase<CharacterSettings>.Default, OnPropertyChanged, nameof(SettingsBase<CharacterSettings>.Default.CollapsedGroups));
        }

        private void OnPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(IsExpanded));
        }
    }
}
