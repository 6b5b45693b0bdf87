/*
 * Backs the FFmpeg writer settings UI. Each property reads and writes
 * FFmpegVideoFileWriterSettings.Default directly and raises notifications for itself and a related
 * preview of the generated argument string. Presets are listed with a "custom" entry first. After
 * option edits, the selected preset becomes the first listed one whose settings equal the current
 * ones, or custom if none do. Selecting a saved preset copies it into the settings. In Auto bit
 * rate mode, changing bit rate mode, audio bit rate or option strings recomputes the video bit
 * rate from resolution, frame rate, length, audio rate and codec.
 */
using System;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.FileWriter;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg
{
    public class FFmpegVideoFileWriterConfigViewModel : Bindable
    {
        public VideoBitRateMode VideoBitRateMode
        {
            get => FFmpegVideoFileWriterSettings.Default.VideoBitRateMode;
            set => Set(() => FFmpegVideoFileWriterSettings.Default.VideoBitRateMode, value, nameof(VideoBitRateMode), nameof(AudioPreview));
        }
        /// <summary>
        /// ビットレートの制御方法（CBR or CRF）
        /// </summary>
        public VideoBitRateControlMode VideoBitRateControlMode
        {
            get => FFmpegVideoFileWriterSettings.Default.VideoBitRateControlMode;
            set => Set(() => FFmpegVideoFileWriterSettings.Default.VideoBitRateControlMode, value, nameof(VideoBitRateControlMode), nameof(VideoPreview));
        }
        /// <summary>
        /// ビットレート（CBRのときのみ）
        /// </summary>
        public int VideoBitRate
        {
            get => FFmpegVideoFileWriterSettings.Default.VideoBitRate;
            set => Set(() => FFmpegVideoFileWriterSettings.Default.VideoBitRate, value, nameof(VideoBitRate), nameof(VideoPreview));
        }
        /// <summary>
        /// 画質（CRFのときのみ）
        /// </summary>
        public int VideoQuality
        {
            get => FFmpegVideoFileWriterSettings.Default.VideoQuality;
            set => Set(() => FFmpegVideoFileWriterSettings.Default.VideoQuality, value, nameof(VideoQuality), nameof(VideoPreview));
        }
        public AudioBitRate AudioBitRate
        {
            get => FFmpegVideoFileWriterSettings.Default.AudioBitRate;
            set => Set(() => FFmpegVideoFileWriterSettings.Default.AudioBitRate, value, nameof(AudioBitRate), nameof(AudioPreview));
        }
        public string VideoOptions
        {
            get => FFmpegVideoFileWriterSettings.Default.VideoOptions;
            set
            {
                // Set's result gates this, so selection is recomputed only when the text changed;
                // edited options may now match a saved preset, or none.
                if(Set(() => FFmpegVideoFileWriterSettings.Default.VideoOptions, value, nameof(VideoOptions), nameof(VideoPreview)))
                {
                    UpdateCurrentPreset();
                }
            }
        }
        public string AudioOptions
        {
            get => FFmpegVideoFileWriterSettings.Default.AudioOptions;
            set
            {
                if (Set(() => FFmpegVideoFileWriterSettings.Default.AudioOptions, value, nameof(AudioOptions), nameof(AudioPreview)))
                {
                    UpdateCurrentPreset();
                }
            }
        }
        public string VideoPreview => FFmpegVideoFileWriterSettings.Default.VideoArgsString;
        public string AudioPreview => FFmpegVideoFileWriterSettings.Default.AudioArgsString;

        /// <summary>
        /// Sentinel with empty option strings, compared by reference, that stands for settings
        /// matching no saved preset.
        /// </summary>
        private readonly FFmpegVideoFileWriterPreset customPreset = new(Texts.Custom, "", "");
        /// <summary>
        /// Built fresh on every get, custom first, so callers see a new list each time and change
        /// listeners must be notified by hand.
        /// </summary>
        public ImmutableList<FFmpegVideoFileWriterPreset> Presets => ImmutableList.Create([customPreset, .. FFmpegVideoFileWriterSettings.Default.Presets]);

        private FFmpegVideoFileWriterPreset? currentPreset;
        public FFmpegVideoFileWriterPreset? CurrentPreset
        {
            get => currentPreset;
            set
            {
                if(Set(ref currentPreset, value))
                {
                    // Choosing custom or null leaves the settings alone; only a saved preset
                    // overwrites them.
                    if (currentPreset is null || currentPreset == customPreset) return;

                    // ApplyTo writes into the settings object rather than through these setters,
                    // so the dependent notifications are raised manually.
                    CurrentPreset.ApplyTo(FFmpegVideoFileWriterSettings.Default);
                    OnPropertyChanged(nameof(VideoOptions));
                    OnPropertyChanged(nameof(AudioOptions));
                    OnPropertyChanged(nameof(VideoPreview));
                    OnPropertyChanged(nameof(AudioPreview));
                }
            }
        }
        public ICommand OpenDllDirctory { get; }
        public ICommand SavePreset { get; }
        public ICommand DeletePreset { get; }

        private INotifyPropertyChanged? modalViewModel;
        public INotifyPropertyChanged? ModalViewModel
        {
            get => modalViewModel;
            set => Set(ref modalViewModel, value);
        }

        public FFmpegVideoFileWriterConfigViewModel()
        {
            // Opens the DLL folder in the shell, creating it first if it does not exist.
            OpenDllDirctory = new ActionCommand(_ => true, _ =>
            {
                var directory = FFmpegVideoFileWriterPlugin.GetFFmpegDllDirectory();
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                Process.Start(new ProcessStartInfo()
                {
                    FileName = directory,
                    UseShellExecute = true,
                    Verb = "open",
                });
            });
            SavePreset = new ActionCommand(_ => true, _ =>
            {
                // If a listed entry already equals the current settings, it is selected instead of
                // a duplicate being saved.
                var existingPreset = Presets.FirstOrDefault(x => x.PresetEquals(FFmpegVideoFileWriterSettings.Default));
                if (existingPreset is not null)
                {
                    //既にあるのでそれに切り替える
                    CurrentPreset = existingPreset;
                    return;
                }

                // The dialog gets the existing saved names, with custom excluded.
                var dialog = new PresetDialog()
                {
                    Preset = null,
                    Presets = [..Presets.Where(x => x != customPreset).Select(x => x.Name)]
                };
                dialog.ShowDialog();

                // Cancelling or entering an empty name saves nothing.
                if (!dialog.Success || string.IsNullOrEmpty(dialog.Preset)) return;

                var name = dialog.Preset;
                // Reusing an existing name requires OK in the overwrite prompt; any other answer
                // aborts.
                if (FFmpegVideoFileWriterSettings.Default.Presets.Any(x => x.Name == name)
                    && MessageBox.Show(string.Format(Texts.OverwritePresetMessage, name), Texts.ConfirmationDialogTitle, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                {
                    //同名プリセットがあるのに上書きしない
                    return;
                }

                var preset = new FFmpegVideoFileWriterPreset(name, FFmpegVideoFileWriterSettings.Default);
                // Drops any preset of the same name, adds the new one and sorts by name, so names
                // stay unique. Saving "Web" over an existing "Web" leaves a single "Web".
                FFmpegVideoFileWriterSettings.Default.Presets =
                [
                    .. FFmpegVideoFileWriterSettings.Default.Presets
                        .Where(x => x.Name != name)
                        .Concat([preset]).OrderBy(x => x.Name)
                ];
                // Presets is computed, so the change is announced before selecting the new entry,
                // which lets bound lists contain it.
                OnPropertyChanged(nameof(Presets));
                CurrentPreset = preset;
            });
            DeletePreset = new ActionCommand(_ => true, _ =>
            {
                // The custom entry cannot be deleted.
                if (CurrentPreset is null || CurrentPreset == customPreset) return;

                if (MessageBox.Show(string.Format(Texts.DeletePresetMessage, CurrentPreset.Name), Texts.ConfirmationDialogTitle, MessageBoxButton.YesNo) != MessageBoxResult.Yes) return;

                // ImmutableList.Remove returns a new list without the first element equal to
                // CurrentPreset under the default comparer.
                FFmpegVideoFileWriterSettings.Default.Presets = FFmpegVideoFileWriterSettings.Default.Presets.Remove(CurrentPreset);
                OnPropertyChanged(nameof(Presets));
                // After deletion, the selection falls back to another preset equal to the current
                // settings, or to custom.
                UpdateCurrentPreset();
            });

            // Initial selection reflects whatever settings were loaded.
            UpdateCurrentPreset();

            PropertyChanged += FFmpegVideoFileWriterConfigViewModel_PropertyChanged;
            // Runs the handler once at start so the auto bit rate and preset selection are
            // computed before any edit.
            FFmpegVideoFileWriterConfigViewModel_PropertyChanged(this, new(nameof(VideoBitRateMode)));
        }

        /// <summary>
        /// Bit rate is updated before preset matching because the auto bit rate writes into the
        /// settings that matching compares.
        /// </summary>
        private void FFmpegVideoFileWriterConfigViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(VideoBitRateMode):
                case nameof(AudioBitRate):
                case nameof(VideoOptions):
                case nameof(AudioOptions):
                    UpdateVideoBitRate();
                    UpdateCurrentPreset();
                    break;
            }
        }

        private void UpdateCurrentPreset()
        {
            CurrentPreset = Presets.FirstOrDefault(x => x.PresetEquals(FFmpegVideoFileWriterSettings.Default)) ?? customPreset;
        }

        private void UpdateVideoBitRate()
        {
            // In manual mode the user's VideoBitRate is kept unchanged.
            if (VideoBitRateMode != VideoBitRateMode.Auto) return;

            // A computed bit rate implies constant bit rate, so auto mode forces CBR.
            VideoBitRateControlMode = VideoBitRateControlMode.CBR;
            var s = FFmpegVideoFileWriterSettings.Default;

            var audioBitRate = 0;//kbps
            // b:a must parse as a plain integer in bps: "192000" gives 192 kbps, while "192k"
            // fails to parse and leaves 0.
            if (s.AudioArgs.TryGetValue("b:a", out var audioBitArgs) && int.TryParse(audioBitArgs, out var audioBit))
            {
                //bps→kbps
                audioBitRate = audioBit / 1000;
            }

            // A missing c:v is treated as h264.
            if (!s.VideoArgs.TryGetValue("c:v", out var videoCodec)) videoCodec = "h264";

            // Substring match accepts any codec name containing h264 or x264, such as libx264 or
            // h264_nvenc.
            if (videoCodec.Contains("h264") || videoCodec.Contains("x264"))
            {
                H264Profile profile = H264Profile.Main;
                if(s.VideoArgs.TryGetValue("profile:v", out var v))
                {
                    // An unrecognised profile falls back to Main, the same as an absent one.
                    profile = v.ToLower() switch
                    {
                        "baseline" => H264Profile.Baseline,
                        "extended" => H264Profile.Extended,
                        "main" => H264Profile.Main,
                        "high" => H264Profile.High,
                        "high10" => H264Profile.High10,
                        "high422" => H264Profile.High422,
                        "high444" => H264Profile.High444,
                        _ => H264Profile.Main,
                    };
                }

                // level:v must parse as an int equal to a known level ID; otherwise, or when a
                // value like "4.1" fails int parsing, level 5.1 is used.
                var level = H264Levels.Level5_1;
                if(s.VideoArgs.TryGetValue("level:v", out var levelv)
                    && int.TryParse(levelv, out var levelint))
                {
                    level = H264Levels.Levels.Where(x => x.ID == levelint).DefaultIfEmpty(H264Levels.Level5_1).First();
                }

                VideoBitRate = Commons.VideoBitRate.GetBitRateH264(s.Width, s.Height, s.FPS, s.Length, audioBitRate, 3000000L, profile, level);
                return;
            }
            if (videoCodec == "libsvtav1")
            {
                // For libsvtav1, the general estimate is capped at 10000.
                VideoBitRate = Math.Min(10000, Commons.VideoBitRate.GetBitRate(s.Width, s.Height, s.FPS, s.Length, audioBitRate, 3000000L));
                return;
            }
            // Any other codec uses the general estimate with no profile, level or cap.
            VideoBitRate = Commons.VideoBitRate.GetBitRate(s.Width, s.Height, s.FPS, s.Length, audioBitRate, 3000000L);
        }
    }
}
