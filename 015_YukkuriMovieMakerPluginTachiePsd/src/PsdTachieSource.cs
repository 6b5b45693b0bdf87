using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.FileSource.Psd;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    /// <summary>
    /// Draws the character's PSD file with the face's layers (or the item's), switching the layers
    /// of the file's eye animations to blink and of its mouth animations by the voice volume (or its
    /// vowel mouth animations by the vowel spoken). The
    /// picture is centred on the origin and redrawn only when the shown layers change.
    /// </summary>
    internal class PsdTachieSource : ITachieSource2
    {
        /// <summary>Length of one blink, run through the animation's layers after the first.</summary>
        static readonly double BlinkSeconds = 0.3;
        /// <summary>Time between blinks when the animation's interval is 0.</summary>
        static readonly double DefaultBlinkIntervalSeconds = 5;

        readonly IGraphicsDevicesAndContext devices;
        readonly DisposeCollector disposer = new();
        readonly AffineTransform2D centeringEffect;
        ID2D1Bitmap? bitmap;
        ID2D1Bitmap? emptyBitmap;
        string? key;

        public ID2D1Image Output { get; }

        public PsdTachieSource(IGraphicsDevicesAndContext devices)
        {
            this.devices = devices;
            centeringEffect = new AffineTransform2D(devices.DeviceContext);
            disposer.Collect(centeringEffect);
            Output = centeringEffect.Output;
            disposer.Collect(Output);
        }

        public void Update(TimeSpan tachieTime, TimeSpan tachieLength, TimeSpan faceTime, TimeSpan faceLength, ITachieCharacterParameter characterParameter, ITachieItemParameter itemParameter, ITachieFaceParameter? faceParameter, double kuchipaku)
        {
            const int fps = 1000;
            static int Ms(TimeSpan t) => (int)Math.Round(t.TotalMilliseconds);
            var timeline = new TimelineSourceDescription(new System.Drawing.Size(1, 1), new Player.Video.FrameTime(Ms(tachieTime), fps), new Player.Video.FrameTime(Ms(tachieLength), fps), fps, TimelineSourceUsage.Preview, Guid.Empty, []);
            var item = new TimelineItemSourceDescription(timeline, Ms(tachieTime), Ms(tachieLength), 0);
            var faces = new[] { new TachieFaceDescription(new Player.Video.FrameTime(Ms(faceTime), fps), new Player.Video.FrameTime(Ms(faceLength), fps), 0, faceParameter) };
            Update(new TachieSourceDescription(item, new TachieDescription(characterParameter, itemParameter, faces), kuchipaku));
        }

        public void Update(TachieSourceDescription desc)
        {
            var faceParameter = desc.Tachie.Faces.FirstOrDefault()?.FaceParameter as PsdTachieFaceParameter;
            // A volume of -1 means the character is not speaking.
            if (desc.Tachie.CharacterParameter is not PsdTachieCharacterParameter characterParameter
                || desc.Tachie.ItemParameter is not PsdTachieItemParameter itemParameter
                || (itemParameter.IsHiddenWhenNoSpeech && desc.VoiceVolume == -1)
                || !File.Exists(characterParameter.FilePath))
            {
                SetEmptyInput();
                return;
            }

            var filePath = characterParameter.FilePath;
            var layers = (faceParameter is { IsEnabled: true } ? faceParameter.EnableLayers : itemParameter.EnableLayers).ToList();
            var settings = PsdFileSettings.LoadFromPsdFilePath(filePath);

            if (faceParameter?.EyeAnimation != false)
            {
                foreach (var animation in settings.GetActiveEyeAnimations(layers).ToList())
                    Replace(layers, animation.Layers[0], animation.Layers[GetBlinkIndex(desc.ItemPosition.Time, animation)]);
            }

            var volume = Math.Clamp(Math.Max(0, desc.VoiceVolume) * 10 * characterParameter.MouthSensitivity / 100, 0, 1);
            var mouthMode = faceParameter?.MouthAnimation ?? MouthAnimationMode.VowelLipSyncPriority;
            if (mouthMode == MouthAnimationMode.AlwaysOpen)
                volume = 1;
            else if (mouthMode == MouthAnimationMode.AlwaysClose)
                volume = 0;
            SetMouthLayers(layers, settings, mouthMode, volume, desc.HasVowels, desc.Vowel);

            var key = filePath + "\n" + string.Join("\n", layers);
            if (key != this.key || bitmap is null)
            {
                centeringEffect.SetInput(0, null, true);
                if (bitmap is not null)
                    disposer.RemoveAndDispose(ref bitmap);
                bitmap = PsdFileSourcePlugin.CreateBitmap(devices, filePath, layers);
                this.key = key;
                if (bitmap is null)
                {
                    SetEmptyInput();
                    return;
                }
                disposer.Collect(bitmap);
                var size = bitmap.PixelSize;
                centeringEffect.TransformMatrix = Matrix3x2.CreateTranslation(-size.Width / 2f, -size.Height / 2f);
                centeringEffect.SetInput(0, bitmap, true);
            }
        }

        /// <summary>
        /// 0 (the first layer) except during a blink, which runs once per interval from the
        /// animation's offset through the layers after the first.
        /// </summary>
        internal static int GetBlinkIndex(TimeSpan time, PsdEyeAnimation animation)
        {
            var count = animation.Layers.Count;
            if (count < 2)
                return 0;
            var interval = animation.Interval > 0 ? animation.Interval : DefaultBlinkIntervalSeconds;
            var t = (time.TotalSeconds - animation.Offset) % (interval + BlinkSeconds);
            if (t < 0 || t >= BlinkSeconds)
                return 0;
            return Math.Min(count - 1, 1 + (int)(t / BlinkSeconds * (count - 1)));
        }

        /// <summary>
        /// The vowel mouths are used when the voice gave vowels and the file has them (by volume
        /// priority only when it has no volume mouths), the silence layer between vowels; else the
        /// mouths open by the volume (0 to 1).
        /// </summary>
        internal static void SetMouthLayers(List<string> layers, PsdFileSettings settings, MouthAnimationMode mouthMode, double volume, bool hasVowels, Voice.MouthShape? vowel)
        {
            var mouthAnimations = settings.GetActiveMouthAnimations(layers).ToList();
            var vowelAnimations = hasVowels ? settings.GetActiveVowelMouthAnimations(layers).ToList() : [];
            if (vowelAnimations.Count > 0 && (mouthMode == MouthAnimationMode.VowelLipSyncPriority || (mouthMode == MouthAnimationMode.VolumeLipSyncPriority && mouthAnimations.Count == 0)))
            {
                foreach (var animation in vowelAnimations)
                    Replace(layers, animation.Key, vowel is { } shape ? animation.GetMouthLayer(shape) : animation.Silence);
            }
            else
            {
                foreach (var animation in mouthAnimations)
                    Replace(layers, animation.Layers[0], animation.Layers[(int)Math.Round(volume * (animation.Layers.Count - 1))]);
            }
        }

        static void Replace(List<string> layers, string from, string to)
        {
            var index = layers.IndexOf(from);
            if (index >= 0)
                layers[index] = to;
        }

        void SetEmptyInput()
        {
            centeringEffect.SetInput(0, null, true);
            if (bitmap is not null)
                disposer.RemoveAndDispose(ref bitmap);
            key = null;
            emptyBitmap ??= disposer.Collect(devices.DeviceContext.CreateEmptyBitmap(1, 1, BitmapOptions.Target, Vortice.DXGI.Format.B8G8R8A8_UNorm));
            centeringEffect.TransformMatrix = Matrix3x2.Identity;
            centeringEffect.SetInput(0, emptyBitmap, true);
        }

        public void Dispose()
        {
            centeringEffect.SetInput(0, null, true);
            disposer.Dispose();
        }
    }
}
