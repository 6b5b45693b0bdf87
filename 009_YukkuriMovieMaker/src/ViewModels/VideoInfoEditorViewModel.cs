/*
 * Edits a project's frame size, frame rate and sample rate for a dialog, and keeps a list of
 * frame-size presets in step with the shared settings list. Width, Height, FPS and Hz are two-way
 * synchronized with the given VideoInfo, so every edit is written straight into it. Changing the
 * size selects the matching preset or the custom entry, and selecting a named preset writes its
 * size back. The save command adds or removes a settings preset, and a collection-change
 * subscription mirrors that into the shown list. Most subscriptions are held by one disposer that
 * Dispose releases.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.ViewModels
{
    class VideoInfoEditorViewModel : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        public IReactiveProperty<int> Width { get; }
        public IReactiveProperty<int> Height { get; }
        public IReactiveProperty<int> FPS { get; }
        public IReactiveProperty<int> Hz { get; }
        public IReadOnlyReactiveProperty<bool> IsCustomFrameSize { get; }
        /// <summary>
        /// Holds the settings presets sorted by area, largest first, with the custom entry (0 x 0)
        /// always kept last.
        /// </summary>
        public ObservableCollection<FrameSizePreset> FrameSizePresets { get; } = new();
        public IReactiveProperty<FrameSizePreset> CurrentFrameSizePreset { get; }
        public MessageBoxViewModel MessageBoxViewModel { get; } = new MessageBoxViewModel();
        public ReactiveCommand SaveFrameSizePresetCommand { get; } = new();

        public ReactiveCommand RotateVideoCommand { get; } = new();

        public ReactiveCommand ValidateFrameSizeCommand { get; } = new();

        public IEnumerable<FPSPreset> FPSPresets { get; }
        public IEnumerable<HzPreset> HzPresets { get; }
        public IReadOnlyReactiveProperty<bool> IsNicoVideoSupported { get; }

        public ICommand SuccessDialogResultCommand { get; }

        public bool? DialogResult { get; set; }

        private readonly CompositeDisposable disposer = new CompositeDisposable();

        public VideoInfoEditorViewModel(VideoInfo videoInfo)
        {
            // ToReactivePropertyAsSynchronized pushes changes both ways, so writes to videoInfo
            // elsewhere also show up here.
            Width = videoInfo.ToReactivePropertyAsSynchronized(x => x.Width).AddTo(disposer);
            Height = videoInfo.ToReactivePropertyAsSynchronized(x => x.Height).AddTo(disposer);
            FPS = videoInfo.ToReactivePropertyAsSynchronized(x => x.FPS).AddTo(disposer);
            Hz = videoInfo.ToReactivePropertyAsSynchronized(x => x.Hz).AddTo(disposer);

            // The custom entry is recognised by reference, not by size, in every comparison below.
            var customFramePreset = new FrameSizePreset();

            // This subscription is made before the initial fill, so it handles only later
            // additions and removals in the settings list.
            SettingsBase<YMMSettings>.Default.FrameSizePresets
                .CollectionChangedAsObservable()
                .Subscribe(e =>
                {
                    if (e.OldItems is not null)
                    {
                        foreach (Settings.FrameSizePreset preset in e.OldItems)
                        {
                            // The shown entries are separate wrapper objects, so a removed
                            // settings preset is matched by width and height; only the first match
                            // is removed.
                            var find = FrameSizePresets.FirstOrDefault(x => x.Width == preset.Width && x.Height == preset.Height);
                            if (find is not null)
                            {
                                FrameSizePresets.Remove(find);
                            }
                        }
                    }
                    if (e.NewItems is not null)
                    {
                        foreach (Settings.FrameSizePreset preset in e.NewItems)
                        {
                            var presetViewModel = new FrameSizePreset(preset);
                            // The insertion index is found by sorting the existing sized entries
                            // plus the new one by area. The custom entry is filtered out, so the
                            // index always lands before it. Example: with 3840x2160, 1920x1080 and
                            // custom shown, adding 1280x720 sorts to position 2, just before
                            // custom. The sort is stable, so an equal-area preset goes after the
                            // existing ones.
                            var index = FrameSizePresets
                                .Where(x => x.Width != 0 && x.Height != 0)
                                .Concat(new[] { presetViewModel })
                                .OrderByDescending(x => x.Width * x.Height)
                                .ToList()
                                .IndexOf(presetViewModel);
                            FrameSizePresets.Insert(index, presetViewModel);
                        }
                    }
                })
                .AddTo(disposer);

            foreach (var preset in SettingsBase<YMMSettings>.Default.FrameSizePresets.OrderByDescending(x => x.Width * x.Height))
            {
                FrameSizePresets.Add(new FrameSizePreset(preset));
            }
            FrameSizePresets.Add(customFramePreset);

            FPSPresets = new[]
            {
                new FPSPreset(144),
                new FPSPreset(120),
                new FPSPreset(90),
                new FPSPreset(60, Texts.RecommendedByNicoNico),
                new FPSPreset(48),
                new FPSPreset(30, Texts.RecommendedByNicoNico),
                new FPSPreset(24, Texts.RecommendedByNicoNico),
                new FPSPreset(20),
                new FPSPreset(15),
                new FPSPreset(10),
                new FPSPreset(5),
                new FPSPreset(1),
            };

            HzPresets = new[]
            {
                new HzPreset(48000, Texts.RecommendedByNicoNico),
                new HzPreset(44100, Texts.RecommendedByNicoNico),
            };

            // If the current size matches no preset, the custom entry is selected.
            CurrentFrameSizePreset = new ReactiveProperty<FrameSizePreset>(FrameSizePresets.Where(x => x.Width == Width.Value && x.Height == Height.Value).FirstOrDefault() ?? customFramePreset);

            // Selecting a named preset copies its size into Width and Height. Selecting the custom
            // entry is filtered out, so the current size is kept.
            CurrentFrameSizePreset
                .DistinctUntilChanged()
                .Where(x => x != customFramePreset)
                .Subscribe(x =>
                {
                    if (x is null) return;

                    Width.Value = x.Width;
                    Height.Value = x.Height;
                })
                .AddTo(disposer);

            IsCustomFrameSize = CurrentFrameSizePreset
                .Select(x => x == customFramePreset)
                .ToReadOnlyReactivePropertySlim();

            // This is the reverse path: any size change reselects the preset whose size matches,
            // or the custom entry.
            Width.CombineLatest(Height, (width, height) => (width, height))
                .Subscribe(size =>
                {
                    var preset = FrameSizePresets
                        .Where(x => x != customFramePreset)
                        .Where(x => x.Width == size.width && x.Height == size.height)
                        .FirstOrDefault();

                    CurrentFrameSizePreset.Value = preset ?? customFramePreset;
                })
                .AddTo(disposer);

            SaveFrameSizePresetCommand
                .Subscribe(() =>
                {
                    // The one command toggles: on the custom entry it saves the current size,
                    // otherwise it offers to delete the selected preset.
                    if (IsCustomFrameSize.Value)
                    {
                        var preset = new Settings.FrameSizePreset(Width.Value, Height.Value);
                        // Adding to settings makes the collection-change handler insert the
                        // matching wrapper, which the next line then looks up and selects.
                        SettingsBase<YMMSettings>.Default.FrameSizePresets.Add(preset);

                        CurrentFrameSizePreset.Value = FrameSizePresets.FirstOrDefault(x => x.Width == preset.Width && x.Height == preset.Height);
                    }
                    else
                    {
                        // Cancel is the default button, and any result other than OK leaves the
                        // presets unchanged.
                        var result = MessageBoxViewModel.Show(Texts.ConfirmDeleteFrameSizePresetMessage, Texts.ConfirmationDialogTitle, MessageBoxButton.OKCancel, MessageBoxImage.None, MessageBoxResult.Cancel, MessageBoxOptions.None);
                        if (result != MessageBoxResult.OK) return;

                        // The settings entry is found by the current size, because the selected
                        // item is a wrapper and not the settings object.
                        var preset = SettingsBase<YMMSettings>.Default.FrameSizePresets.FirstOrDefault(x => x.Width == Width.Value && x.Height == Height.Value);
                        if (preset is not null)
                        {
                            SettingsBase<YMMSettings>.Default.FrameSizePresets.Remove(preset);

                            // After the removal the custom entry is selected, so the size stays as
                            // it was.
                            CurrentFrameSizePreset.Value = customFramePreset;
                        }
                    }

                })
                .AddTo(disposer);

            // Swaps the dimensions, e.g. 1920x1080 becomes 1080x1920; the size subscription then
            // reselects the matching preset or custom.
            RotateVideoCommand
                .Subscribe(() =>
                {
                    var width = Width.Value;
                    var height = Height.Value;
                    Width.Value = height;
                    Height.Value = width;
                })
                .AddTo(disposer);

            // True only while width is at most 4096, height at most 2160 and fps at most 60. For
            // example, 3840x2160 at 60 gives true and 1920x1080 at 120 gives false.
            IsNicoVideoSupported = Width.CombineLatest(Height, FPS, (width, height, fps) => width <= 4096 && height <= 2160 && fps <= 60)
                .ToReadOnlyReactivePropertySlim()
                .AddTo(disposer);

            // Rounds each dimension toward zero to an even number, e.g. 1081 becomes 1080. The
            // write goes to videoInfo and reaches Width and Height through the synchronization.
            ValidateFrameSizeCommand.Subscribe(() =>
            {
                videoInfo.Width -= videoInfo.Width % 2;
                videoInfo.Height -= videoInfo.Height % 2;
            });
            SuccessDialogResultCommand = new ActionCommand(
                _ => true,
                _ =>
                {
                    DialogResult = true;
                    // The modal host closes the dialog on this change, as Mp4ConfigViewModel's does.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DialogResult)));
                }
            );
        }

        public void Dispose()
        {
            disposer.Dispose();
        }

        /// <summary>
        /// A display entry for the size list. The parameterless constructor makes the custom entry,
        /// which has size 0 x 0.
        /// </summary>
        public class FrameSizePreset
        {
            public string Title { get; }
            public int Width { get; }
            public int Height { get; }

            public FrameSizePreset(Settings.FrameSizePreset preset) : this(GetPresetTitle(preset), preset.Width, preset.Height)
            {
            }

            public FrameSizePreset() : this(Texts.PresetCustomTitle, 0, 0)
            {
            }

            private FrameSizePreset(string title, int width, int height)
            {
                Title = title;
                Width = width;
                Height = height;
            }

            /// <summary>
            /// Keys are compared by Width and Height in GetPresetTitle, not looked up by dictionary
            /// hashing.
            /// </summary>
            static readonly Dictionary<Settings.FrameSizePreset, string> wellKnownFrameSizes = new()
            {
                { new(3840, 2160), Texts.Preset4KTitle },
                { new(1920, 1080), Texts.Preset1080pTitle },
                { new(1280, 720), Texts.Preset720pTitle },
            };

            private static string GetPresetTitle(Settings.FrameSizePreset preset)
            {
                // With no match FirstOrDefault returns a default pair whose Value is null, so no
                // name is appended.
                var wellKnownPreset = wellKnownFrameSizes.FirstOrDefault(x => x.Key.Width == preset.Width && x.Key.Height == preset.Height);
                var wellKnownName = wellKnownPreset.Value;
                // Width is right-aligned and height left-aligned in four characters, e.g. 1280x720
                // gives "1280 x 720 / " followed by the 720p name.
                return $"{preset.Width,4} x {preset.Height,-4}{(wellKnownName is not null ? $"/ {wellKnownName}" : "")}";
            }
        }

        public class FPSPreset
        {
            public string Title { get; }
            public int FPS { get; }

            /// <summary>
            /// The rate is right-aligned in three characters, e.g. 5 gives "  5fps", so the list
            /// entries line up.
            /// </summary>
            public FPSPreset(int fps) : this($"{fps,3}fps", fps)
            {
            }

            public FPSPreset(int fps, string title) : this($"{fps,3}fps / {title}", fps)
            {
            }

            private FPSPreset(string title, int fps)
            {
                Title = title;
                FPS = fps;
            }
        }

        public class HzPreset
        {
            public string Title { get; }
            public int Hz { get; }

            /// <summary>
            /// N0 inserts the current culture's group separator, e.g. 48000 gives " 48,000Hz" under
            /// English formatting.
            /// </summary>
            public HzPreset(int hz) : this($"{hz,7:N0}Hz", hz)
            {
            }

            public HzPreset(int hz, string title) : this($"{hz,7:N0}Hz / {title}", hz)
            {
            }

            private HzPreset(string title, int hz)
            {
                Title = title;
                Hz = hz;
            }
        }
    }
}
