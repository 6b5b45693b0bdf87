using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// Chooses a voice (VoiceDescription) among the speakers of the loaded voice plug-ins.
    /// </summary>
    public class VoiceComboBoxAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create() => new VoiceComboBox();

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            var c = (VoiceComboBox)control;
            c.SetBinding(VoiceComboBox.ValueProperty, ItemPropertiesBinding.Create2(itemProperties));
        }

        public override void ClearBindings(FrameworkElement control)
        {
            BindingOperations.ClearBinding(control, VoiceComboBox.ValueProperty);
        }
    }

    /// <summary>
    /// Lists every speaker; the entry whose API and ID match Value is selected. A choice made by
    /// the user is one edit and writes a new VoiceDescription to Value. The button beside it and
    /// its context menu reload the voice plug-ins' lists.
    /// </summary>
    public class VoiceComboBox : UserControl, IPropertyEditorControl
    {
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public VoiceDescription? Value
        {
            get { return (VoiceDescription?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(VoiceDescription), typeof(VoiceComboBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((VoiceComboBox)d).SelectValue()));

        readonly ComboBox comboBox = new() { DisplayMemberPath = nameof(IVoiceSpeaker.SpeakerName) };
        bool isSelecting;

        public VoiceComboBox()
        {
            var reloadButton = new Button { Content = "↻", ToolTip = Texts.VoiceComboBoxReloadVoicesButtonToolTop };
            reloadButton.Click += async (s, e) => await ReloadVoicesAsync();
            var reloadMenuItem = new MenuItem { Header = Texts.VoiceComboBoxReloadVoicesContextMenuHeader };
            reloadMenuItem.Click += async (s, e) => await ReloadVoicesAsync();
            comboBox.ContextMenu = new ContextMenu { Items = { reloadMenuItem } };
            comboBox.SelectionChanged += ComboBox_SelectionChanged;
            DockPanel.SetDock(reloadButton, Dock.Right);
            Content = new DockPanel { Children = { reloadButton, comboBox } };
            LoadVoices();
        }

        void LoadVoices()
        {
            comboBox.ItemsSource = PluginLoader.VoicePlugins.SelectMany(x => x.Voices).ToList();
            SelectValue();
        }

        /// <summary>
        /// Asks each voice plug-in that can for its list anew; a plug-in that fails is logged and
        /// named in one message, the others' lists are shown.
        /// </summary>
        async Task ReloadVoicesAsync()
        {
            var failed = new List<string>();
            foreach (var plugin in PluginLoader.VoicePlugins.Where(x => x.CanUpdateVoices))
            {
                try
                {
                    await plugin.UpdateVoicesAsync();
                }
                catch (Exception ex)
                {
                    Log.Default.Write(Texts.VoiceComboBoxReloadVoicesFailedMessage, ex);
                    failed.Add($"{plugin.Name}: {ex.Message}");
                }
            }
            LoadVoices();
            if (failed.Count > 0)
                MessageBox.Show(Texts.VoiceComboBoxReloadVoicesFailedMessage + Environment.NewLine + string.Join(Environment.NewLine, failed));
        }

        void SelectValue()
        {
            isSelecting = true;
            comboBox.SelectedItem = Value is null ? null : comboBox.ItemsSource.OfType<IVoiceSpeaker>().FirstOrDefault(x => x.API == Value.API && x.ID == Value.Arg);
            isSelecting = false;
        }

        void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isSelecting || comboBox.SelectedItem is not IVoiceSpeaker speaker)
                return;
            if (Value?.API == speaker.API && Value?.Arg == speaker.ID)
                return;
            BeginEdit?.Invoke(this, EventArgs.Empty);
            Value = new VoiceDescription(speaker);
            EndEdit?.Invoke(this, EventArgs.Empty);
        }
    }
}
