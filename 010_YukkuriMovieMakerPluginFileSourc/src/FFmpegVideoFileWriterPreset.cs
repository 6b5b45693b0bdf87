/*
 * Holds a named pair of FFmpeg video and audio option strings, with setters that go through
 * Bindable.Set. A preset can be built from FFmpegVideoFileWriterSettings, applied back to them, or
 * compared with settings or another preset.
 */
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg
{
    public class FFmpegVideoFileWriterPreset : Bindable
    {
        string name;
        public string Name { get => name; set => Set(ref name, value); }

        string videoOptions = "";
        public string VideoOptions { get => videoOptions; set => Set(ref videoOptions, value); }

        string audioOptions = "";
        public string AudioOptions { get => audioOptions; set => Set(ref audioOptions, value); }

        /// <summary>
        /// The parameterless constructor leaves Name null and both option strings empty.
        /// </summary>
        public FFmpegVideoFileWriterPreset() { }

        public FFmpegVideoFileWriterPreset(string name, string videoOptions, string audioOptions)
        {
            Name = name;
            VideoOptions = videoOptions;
            AudioOptions = audioOptions;
        }
        public FFmpegVideoFileWriterPreset(string name, FFmpegVideoFileWriterSettings settings)
        {
            Name = name;
            VideoOptions = settings.VideoOptions;
            AudioOptions = settings.AudioOptions;
        }

        /// <summary>
        /// Copies only the two option strings; the settings have no name to take.
        /// </summary>
        public void ApplyTo(FFmpegVideoFileWriterSettings settings)
        {
            settings.VideoOptions = VideoOptions;
            settings.AudioOptions = AudioOptions;
        }

        /// <summary>
        /// Name is ignored, so a preset matches any settings or preset with the same two strings,
        /// compared by ordinal equality.
        /// </summary>
        public bool PresetEquals(FFmpegVideoFileWriterSettings settings)
        {
            return settings.VideoOptions == VideoOptions &&
                settings.AudioOptions == AudioOptions;
        }

        public bool PresetEquals(FFmpegVideoFileWriterPreset preset)
        {
            return preset.VideoOptions == VideoOptions &&
                preset.AudioOptions == AudioOptions;
        }
    }
}
