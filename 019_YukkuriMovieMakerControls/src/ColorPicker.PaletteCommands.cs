/*
 * Supplies the four palette commands that OnApplyTemplate assigns to the picker's command
 * properties, and each one receives a palette Color as its parameter. Selecting copies that color
 * into the picker's Value. Changing, inserting and deleting edit the Colors list of the palette at
 * SelectedPaletteIndex in the shared default ColorSettings, and they find the entry with IndexOf,
 * so when a palette has duplicates the first equal color is the one affected.
 */
using System.Windows.Input;
using System.Windows.Media;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Controls;

public partial class ColorPicker
{
    private class SelectColorCommand(ColorPicker picker) : ICommand
    {
        /// <summary>
        /// CanExecute is a constant true, so no subscriber ever needs to hear of a change, and
        /// these accessors are left empty.
        /// </summary>
        public event EventHandler? CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object? parameter)
        {
            return true;
        }

        public void Execute(object? parameter)
        {
            // Acts only while the left mouse button is held, so any invocation without a left
            // press leaves Value unchanged.
            if (Mouse.LeftButton != MouseButtonState.Pressed) return;
            var color = (Color)parameter!;
            picker.Value = color;
        }
    }

    private class ChangeColorCommand(ColorPicker picker) : ICommand
    {
        public event EventHandler? CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object? parameter)
        {
            return true;
        }

        public void Execute(object? parameter)
        {
            var palette = SettingsBase<ColorSettings>.Default.Palettes[SettingsBase<ColorSettings>.Default.SelectedPaletteIndex];
            var color = (Color)parameter!;
            var index = palette.Colors.IndexOf(color);
            // Replaces the entry in place, so the color keeps its position in the palette.
            palette.Colors[index] = picker.Value;
        }
    }

    private class AddColorCommand(ColorPicker picker) : ICommand
    {
        public event EventHandler? CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object? parameter)
        {
            return true;
        }

        public void Execute(object? parameter)
        {
            var palette = SettingsBase<ColorSettings>.Default.Palettes[SettingsBase<ColorSettings>.Default.SelectedPaletteIndex];
            var color = (Color)parameter!;
            var index = palette.Colors.IndexOf(color);
            // Insert at the found index places the picker's current color just before the
            // parameter color; for example, palette [red, blue] with blue as parameter and green
            // in the picker becomes [red, green, blue].
            palette.Colors.Insert(index, picker.Value);
        }
    }

    private class DeleteColorCommand : ICommand
    {
        public event EventHandler? CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object? parameter)
        {
            return true;
        }

        public void Execute(object? parameter)
        {
            var palette = SettingsBase<ColorSettings>.Default.Palettes[SettingsBase<ColorSettings>.Default.SelectedPaletteIndex];
            var color = (Color)parameter!;
            var index = palette.Colors.IndexOf(color);
            palette.Colors.RemoveAt(index);
        }
    }
}
