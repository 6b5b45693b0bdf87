/*
 * A property editor for a voice item's Hatsuon text. When a text edit ends, it may show the
 * speaker's license terms, a resource-update dialog or an error report through ModalViewModel, and
 * then passes EndEdit on. Two buttons preview the voice: each builds a throwaway one-item timeline
 * from a clone of the item and plays it with a TimelineAudioPlayer. Button_Click_1 first forces
 * the voice file to be rebuilt, at most once per second. IsPlaying, IsLoading and stopRequest are
 * shared by both handlers, so a click during playback stops it instead of starting another.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Player;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    /// <summary>
    /// HatsuonTextBox.xaml の相互作用ロジック
    /// </summary>
    public partial class HatsuonTextBox : UserControl, IPropertyEditorControl
    {
        /// <summary>
        /// Shows the Hatsuon error text when a preview cannot start; both click handlers report
        /// through it.
        /// </summary>
        public MessageBoxViewModel MessageBoxViewModel { get; } = new();

        public INotifyPropertyChanged? ModalViewModel
        {
            get => (INotifyPropertyChanged?)GetValue(ModalViewModelProperty);
            set => SetValue(ModalViewModelProperty, value);
        }
        /// <summary>
        /// Setting a dialog's view model shows it through the main window's modal host and returns
        /// once it has closed, so the next line in Texteditor_EndEdit runs after the dialog.
        /// </summary>
        public static readonly DependencyProperty ModalViewModelProperty =
            DependencyProperty.Register(nameof(ModalViewModel), typeof(INotifyPropertyChanged), typeof(HatsuonTextBox), new PropertyMetadata(null, (d, e) => Views.MainView.ShowModal(Window.GetWindow(d), e.NewValue)));

        public VoiceItem? Item
        {
            get => (VoiceItem?)GetValue(ItemProperty);
            set => SetValue(ItemProperty, value);
        }
        public static readonly DependencyProperty ItemProperty =
            DependencyProperty.Register(nameof(Item), typeof(VoiceItem), typeof(HatsuonTextBox), new PropertyMetadata(null));

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public bool IsPlaying
        {
            get => (bool)GetValue(IsPlayingProperty);
            set => SetValue(IsPlayingProperty, value);
        }

        public static readonly DependencyProperty IsPlayingProperty
            = DependencyProperty.Register(nameof(IsPlaying), typeof(bool), typeof(HatsuonTextBox), new PropertyMetadata(false));

        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set => SetValue(IsLoadingProperty, value);
        }

        public static readonly DependencyProperty IsLoadingProperty
            = DependencyProperty.Register(nameof(IsLoading), typeof(bool), typeof(HatsuonTextBox), new PropertyMetadata(false));

        /// <summary>
        /// When Button_Click_1 last rebuilt the voice. MinValue makes the first rebuild wait zero
        /// time.
        /// </summary>
        DateTime lastRegenerate = DateTime.MinValue;

        /// <summary>
        /// Set by a click that arrives while IsPlaying is true. The playback loops poll it, and
        /// each handler's finally clears it so the next preview starts clean.
        /// </summary>
        private bool stopRequest = false;
        public HatsuonTextBox()
        {
            this.InitializeComponent();
            this.texteditor.BeginEdit += Texteditor_BeginEdit;
            this.texteditor.EndEdit += Texteditor_EndEdit;
        }

        private void Texteditor_BeginEdit(object? sender, EventArgs e)
        {
            BeginEdit?.Invoke(this, e);
        }

        /// <summary>
        /// Custom voices skip the license and resource checks. EndEdit is raised in every case,
        /// after any dialog has closed.
        /// </summary>
        private async void Texteditor_EndEdit(object? sender, EventArgs e)
        {
            if (!VoiceItem.IsCustomVoice(Item?.Hatsuon))
            {
                // The comparison with false is true only when the whole chain is non-null and
                // terms are not yet agreed, so the dereferences on the next line cannot hit null.
                // The dialog only informs; the edit still ends.
                if (Item?.Character?.Voice?.Speaker?.License?.IsTermsAgreed == false)
                {
                    ModalViewModel = new VoiceLicenseDetailViewModel(Item.Character.Voice.Speaker.License);
                }

                try
                {
                    var resource = Item?.Character?.Voice?.Speaker?.Resource;
                    if (resource is not null && await VoiceResourceManager.HasUpdateAsync(resource))
                    {
                        // Setting back to null right after the dialog returns lets a later check
                        // set a view model again as a real change.
                        ModalViewModel = new VoiceResourceViewModel(resource);
                        ModalViewModel = null;
                    }
                }
                catch (Exception ex)
                {
                    ModalViewModel = new FeedbackViewModel(ex, Texts.DownloadResourcesFailureMessage);
                }
                // Clears whichever dialog view model is still held, including the license or
                // feedback one.
                ModalViewModel = null;
            }
            EndEdit?.Invoke(this, e);
        }

        /// <summary>
        /// Plays the item's current voice without rebuilding it. Unlike Button_Click_1, it does not
        /// check IsLoading, so a click while waiting also just sets stopRequest. The waiting loop
        /// below ignores that flag, so playback stops as soon as it begins.
        /// </summary>
        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            if (IsPlaying)
            {
                stopRequest = true;
                return;
            }

            // Zero speed means there is nothing to play. A null Item gives null here, not 0, and
            // falls through to the null check below.
            if (Item?.PlaybackRate == 0)
            {
                return;
            }

            var voiceItem = Item;

            if (voiceItem is null || string.IsNullOrWhiteSpace(voiceItem.Hatsuon))
            {
                return;
            }

            try
            {
                IsPlaying = true;
                IsLoading = true;

                // Waits in 33 ms steps until the item has finished producing its changed voice.
                while (voiceItem.IsVoiceChanged)
                {
                    await Task.Delay(33);
                }

                IsLoading = false;

                // Reads the current Item, not the voiceItem captured above. Only the first Hatsuon
                // error is shown before returning, and finally still resets the flags.
                if (Item is not null && Item.HasErrors)
                {
                    foreach (string errormsg in Item.GetErrors(nameof(Item.Hatsuon)))
                    {
                        MessageBoxViewModel.Show(
                                string.Format(Texts.CreateVoiceFailureMessage, errormsg),
                                null,
                                MessageBoxButton.OK,
                                image: MessageBoxImage.None,
                                defaultResult: MessageBoxResult.Cancel);
                        return;
                    }
                }

                // An in-memory 1920x1080, 30 fps, 48000 Hz timeline holds a clone, so seeking and
                // playing never touch the project's item. The clone's length is reset at the same
                // 30 fps.
                var timeline = new Timeline(string.Empty, 1920, 1080, 30, 48000, new());
                var voice = voiceItem.GetClone();
                voice.ResetLength(new VideoInfo() { FPS = 30 }, false);
                timeline.TryAddItems(new[] { voice }, voice.Frame, voice.Layer, true);
                var scenes = new Scenes();
                scenes.AddScene(timeline);

                // Disposed when the try block ends, whether playback finished, was stopped or
                // threw.
                using var player = new TimelineAudioPlayer(timeline, scenes);
                await player.SeekAsync(timeline.VideoInfo.GetTimeFrom(voice.Frame));
                await player.TogglePlayAsync();
                // Polls every 33 ms until the player reaches the time of the frame just past the
                // clone's last frame, or a second click sets stopRequest.
                while (!stopRequest && player.Position < timeline.VideoInfo.GetTimeFrom(voice.Frame + voice.Length))
                {
                    await Task.Delay(33);
                }
                await player.StopAsync();
            }
            finally
            {
                IsPlaying = false;
                IsLoading = false;
                stopRequest = false;
            }
        }

        /// <summary>
        /// Rebuilds the voice file and then plays it. A click while loading is ignored; a click
        /// while playing requests a stop.
        /// </summary>
        private async void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (IsLoading)
            {
                return;
            }
            if (IsPlaying)
            {
                stopRequest = true;
                return;
            }

            var voiceItem = Item;
            if (voiceItem is null || string.IsNullOrWhiteSpace(voiceItem.Hatsuon))
            {
                return;
            }

            try
            {
                IsPlaying = true;
                IsLoading = true;

                // Throttles rebuilds to one per second. For example, a last rebuild 0.3 s ago
                // gives a 0.7 s wait, and one 2 s ago gives a negative span and no wait.
                var wait = TimeSpan.FromSeconds(1) - (DateTime.Now - lastRegenerate);
                if (wait.Ticks > 0)
                {
                    await Task.Delay(wait);
                }

                while (voiceItem.IsVoiceChanged)
                {
                    await Task.Delay(33);
                }

                // CreateVoiceFileAsync runs between the item's BeginEdit and EndEditAsync; keep
                // the two calls paired. Forced, it drops the kept voice so the speaker is asked
                // again.
                voiceItem.BeginEdit();
                await new VoiceItemEditService(voiceItem).CreateVoiceFileAsync(true);
                await voiceItem.EndEditAsync();

                // Stamped only after a rebuild that did not throw. If it throws, the finally block
                // still resets the flags but leaves the old time.
                lastRegenerate = DateTime.Now;

                IsLoading = false;

                if (Item is not null && Item.HasErrors)
                {
                    foreach (string errormsg in Item.GetErrors(nameof(Item.Hatsuon)))
                    {
                        MessageBoxViewModel.Show(
                                string.Format(Texts.CreateVoiceFailureMessage, errormsg),
                                null,
                                MessageBoxButton.OK,
                                image: MessageBoxImage.None,
                                defaultResult: MessageBoxResult.Cancel);
                        return;
                    }
                }

                // Same throwaway timeline and playback as Button_Click, now using the freshly
                // rebuilt voice.
                var timeline = new Timeline(string.Empty, 1920, 1080, 30, 48000, new());
                var voice = voiceItem.GetClone();
                voice.ResetLength(new VideoInfo() { FPS = 30 }, false);
                timeline.TryAddItems(new[] { voice }, voice.Frame, voice.Layer, true);
                var scenes = new Scenes();
                scenes.AddScene(timeline);

                using var player = new TimelineAudioPlayer(timeline, scenes);
                await player.SeekAsync(timeline.VideoInfo.GetTimeFrom(voice.Frame));
                await player.TogglePlayAsync();
                while (!stopRequest && player.Position < timeline.VideoInfo.GetTimeFrom(voice.Frame + voice.Length))
                {
                    await Task.Delay(33);
                }
                await player.StopAsync();
            }
            finally
            {
                IsPlaying = false;
                IsLoading = false;
                stopRequest = false;
            }
        }
    }

    public class HatsuonTextBoxAttribute : PropertyEditorAttribute
    {
        public override FrameworkElement Create() => new HatsuonTextBox();
        public override void SetBindings(FrameworkElement control, object item, object? propertyOwner, PropertyInfo propertyInfo)
        {
            ((HatsuonTextBox)control).Item = (VoiceItem)item;
        }
        public override void ClearBindings(FrameworkElement control)
        {
            ((HatsuonTextBox)control).Item = null;
        }
    }
}
