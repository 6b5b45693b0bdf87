/*
 * A window holding a chosen preset string, a list of preset names and a success flag as dependency
 * properties. The caller reads Success after the window closes to learn whether the button
 * confirmed the choice.
 */
using System.Collections.Generic;
using System.Windows;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg;
/// <summary>
/// PresetDialog.xaml 的交互逻辑
/// </summary>
public partial class PresetDialog : Window
{
    public PresetDialog()
    {
        InitializeComponent();

       
    }
    /// <summary>
    /// Success is set before Close, so it is already true when the window closes. Closing any other
    /// way leaves it false.
    /// </summary>
    private void Button_Click(object sender, RoutedEventArgs e)
    {
        Success = true;
        Close();

    }
    public static readonly DependencyProperty PresetProperty =
       DependencyProperty.Register(nameof(Preset), typeof(string), typeof(PresetDialog));

    public string Preset
    {
        get => (string)GetValue(PresetProperty);
        set => SetValue(PresetProperty, value);
    }

    public static readonly DependencyProperty PresetsProperty =
       DependencyProperty.Register(nameof(Presets), typeof(IEnumerable<string>), typeof(PresetDialog));

    public IEnumerable<string> Presets
    {
        get => (IEnumerable<string>)GetValue(PresetsProperty);
        set => SetValue(PresetsProperty, value);
    }

    /// <summary>
    /// The metadata default of false marks every close that does not go through the button.
    /// </summary>
    public static readonly DependencyProperty SuccessProperty =
      DependencyProperty.Register(nameof(Success), typeof(bool), typeof(PresetDialog), new PropertyMetadata(false));

    public bool Success
    {
        get => (bool)GetValue(SuccessProperty);
        set => SetValue(SuccessProperty, value);
    }
}
