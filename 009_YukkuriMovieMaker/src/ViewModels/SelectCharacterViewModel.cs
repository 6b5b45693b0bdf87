/*
 * Lets the user tick characters in a tri-state checklist: each character is wrapped in an item,
 * and the items are grouped by GroupName into group view models that share those same item
 * instances. A selection change flows upward from an item to its group's IsSelected notification,
 * and then to this class's IsAllSelected and IsAnySelected notifications. Setting a tri-state
 * value on a group or on the whole list pushes it down to every item it covers. ConfirmCommand
 * only sets IsConfirmed, after which callers read SelectedCharacters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.ViewModels
{
    class SelectCharacterViewModel : Bindable
    {
        private readonly List<SelectCharacterItemViewModel> items;

        public List<SelectCharacterGroupViewModel> Groups { get; }

        /// <summary>
        /// Returns true when every item is selected, false when none is, and null when the items
        /// are mixed. With no items, both All checks succeed, so an empty list reads true.
        /// Assigning null does nothing, so a UI checkbox cycling through its indeterminate state
        /// cannot clear or set items.
        /// </summary>
        public bool? IsAllSelected
        {
            get
            {
                if (items.All(x => x.IsSelected))
                {
                    return true;
                }
                else if (items.All(x => !x.IsSelected))
                {
                    return false;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (value is null)
                {
                    return;
                }
                foreach (var item in items)
                {
                    item.IsSelected = value.Value;
                }
            }
        }

        public bool IsAnySelected => items.Any(x => x.IsSelected);

        public IEnumerable<Character> SelectedCharacters => items.Where(x => x.IsSelected).Select(x => x.Character);

        public bool IsConfirmed { get; private set; }

        public ICommand ConfirmCommand { get; }

        public SelectCharacterViewModel(IEnumerable<Character> characters)
        {
            items = characters.Select(x => new SelectCharacterItemViewModel(x)).ToList();

            // The groups reuse the item instances from items, so a change made through a group is
            // seen by IsAllSelected and SelectedCharacters. Groups appear in the order in which
            // each GroupName first occurs.
            Groups = items.GroupBy(x => x.Character.GroupName).Select(x => new SelectCharacterGroupViewModel(x.Key, x)).ToList();

            foreach (var group in Groups)
            {
                // No handler is attached to the items here, so an item change reaches this class
                // only through its group's relayed IsSelected notification.
                group.PropertyChanged += (s, a) =>
                {
                    if (a.PropertyName == nameof(group.IsSelected))
                    {
                        OnPropertyChanged(nameof(IsAllSelected));
                        OnPropertyChanged(nameof(IsAnySelected));
                    }
                };
            }

            // The command can always execute and has no other effect, so confirming with nothing
            // selected is possible; IsAnySelected is exposed for that check.
            ConfirmCommand = new ActionCommand(_ => true, _ => IsConfirmed = true);
        }
    }

    class SelectCharacterGroupViewModel : Bindable
    {
        public string Name { get; }
        public List<SelectCharacterItemViewModel> Characters { get; }

        /// <summary>
        /// Uses the same tri-state rule as IsAllSelected, limited to this group's characters.
        /// </summary>
        public bool? IsSelected
        {
            get
            {
                if (Characters.All(x => x.IsSelected))
                {
                    return true;
                }
                else if (Characters.All(x => !x.IsSelected))
                {
                    return false;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (value is null)
                {
                    return;
                }
                foreach (var item in Characters)
                {
                    item.IsSelected = value.Value;
                }
            }
        }

        public SelectCharacterGroupViewModel(string name, IEnumerable<SelectCharacterItemViewModel> characters)
        {
            Name = name;
            Characters = characters.ToList();

            foreach (var item in Characters)
            {
                // Relays each item's change as a change of this group's aggregate state, so the
                // parent view model can react.
                item.PropertyChanged += (s, a) =>
                {
                    if (a.PropertyName == nameof(item.IsSelected))
                    {
                        OnPropertyChanged(nameof(IsSelected));
                    }
                };
            }
        }
    }

    class SelectCharacterItemViewModel(Character character) : Bindable
    {
        public Character Character { get; } = character;
        public string Name => Character.Name;
        public Color Color => Character.Color;

        /// <summary>
        /// Every character starts selected, so IsAllSelected starts as true.
        /// </summary>
        private bool isSelected = true;
        public bool IsSelected
        {
            get => isSelected;
            set => Set(ref isSelected, value);
        }
    }
}
