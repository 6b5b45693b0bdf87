using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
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
    /// the user is one edit and writes a new VoiceDescription to Value.
    /// </summary>
    public class VoiceComboBox : ComboBox, IPropertyEditorControl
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

        bool isSelecting;

        public VoiceComboBox()
        {
            ItemsSource = PluginLoader.VoicePlugins.SelectMany(x => x.Voices).ToList();
            DisplayMemberPath = nameof(IVoiceSpeaker.SpeakerName);
        }

        void SelectValue()
        {
            isSelecting = true;
            SelectedItem = Value is null ? null : ItemsSource.OfType<IVoiceSpeaker>().FirstOrDefault(x => x.API == Value.API && x.ID == Value.Arg);
            isSelecting = false;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (isSelecting || SelectedItem is not IVoiceSpeaker speaker)
                return;
            if (Value?.API == speaker.API && Value?.Arg == speaker.ID)
                return;
            BeginEdit?.Invoke(this, EventArgs.Empty);
            Value = new VoiceDescription(speaker);
            EndEdit?.Invoke(this, EventArgs.Empty);
        }
    }
}
