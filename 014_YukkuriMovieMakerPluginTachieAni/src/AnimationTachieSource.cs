/*
 * Builds a character image by stacking part image layers into a Direct2D command list, which
 * becomes the input of an affine transform effect whose output is exposed as Output. Each Update
 * either switches that input to a cached 1×1 bitmap when the parameters don't apply, or records a
 * new command list. Recording a list has three steps: SetLayers gives each Layer a file path, with
 * face values taking priority over item values, and picks eye and mouth frames from blink and
 * voice levels. DrawLayers then composites the layers back to front with per-layer blend modes.
 * The empty flag, the cached part counts and the current command list persist between calls.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    class AnimationTachieSource : ITachieSource2
    {
        readonly IGraphicsDevicesAndContext devices;

        /// <summary>
        /// Built with the extra true flag and given the same path as hairLayer; it is drawn a
        /// second time, above the eyebrows.
        /// </summary>
        readonly Layer opacityHair;
        readonly Layer eyebrowLayer;
        readonly Layer eyeLayer;
        readonly Layer mouthLayer;
        readonly Layer hairLayer;
        readonly Layer complexionLayer;
        readonly Layer bodyLayer;
        readonly Layer back1Layer;
        readonly Layer back2Layer;
        readonly Layer back3Layer;
        readonly Layer etc1Layer;
        readonly Layer etc2Layer;
        readonly Layer etc3Layer;

        // 空の立ち絵
        ID2D1Bitmap? emptyBitmap;
        /// <summary>
        /// True while the empty bitmap is the input, so repeated empty updates skip work; every
        /// non-empty Update resets it.
        /// </summary>
        bool isEmpty;

        /// <summary>
        /// Its hash seeds the default blink timing, so one directory gets the same timing on every
        /// call within a process.
        /// </summary>
        string? sozaiDirectory;

        // 口
        string? mouthFile;
        /// <summary>
        /// Cached result of GetPartsCount, recomputed only when mouthFile changes, so the file
        /// system is not probed on every frame.
        /// </summary>
        int mouthPartsCount;

        // 目
        string? eyeFile;
        int eyePartsCount;

        /// <summary>
        /// Its single input is switched between null, the empty bitmap and the current command
        /// list.
        /// </summary>
        readonly AffineTransform2D centeringEffect;

        public ID2D1Image Output { get; }
        /// <summary>
        /// Owns the layers, the effect and its output, the empty bitmap and the current command
        /// list.
        /// </summary>
        readonly DisposeCollector disposer = new();

        /// <summary>
        /// Replaced on every non-empty Update; the previous list is disposed first.
        /// </summary>
        ID2D1CommandList? commandList;

        public AnimationTachieSource(IGraphicsDevicesAndContext devices)
        {
            this.devices = devices;

            opacityHair = new Layer(devices, true);
            eyebrowLayer = new Layer(devices);
            eyeLayer = new Layer(devices);
            mouthLayer = new Layer(devices);
            hairLayer = new Layer(devices);
            complexionLayer = new Layer(devices);
            bodyLayer = new Layer(devices);
            back1Layer = new Layer(devices);
            back2Layer = new Layer(devices);
            back3Layer = new Layer(devices);
            etc1Layer = new Layer(devices);
            etc2Layer = new Layer(devices);
            etc3Layer = new Layer(devices);
            foreach (var item in Layers)
                disposer.Collect(item);

            centeringEffect = new AffineTransform2D(devices.DeviceContext);
            disposer.Collect(centeringEffect);
            Output = centeringEffect.Output;
            disposer.Collect(Output);
        }

        /// <summary>
        /// Update calls this before disposing the previous command list, and Dispose calls it
        /// before the collector releases everything, so the effect is detached first.
        /// </summary>
        void ClearInput()
        {
            centeringEffect.SetInput(0, null, true);
        }

        /// <summary>
        /// The 1×1 B8G8R8A8 bitmap is created on first use and then reused, and it is released with
        /// the collector.
        /// </summary>
        void SetEmptyInput()
        {
            if (isEmpty)
                return;

            ClearInput();

            if (emptyBitmap == null)
            {
                emptyBitmap = devices.DeviceContext.CreateEmptyBitmap(1, 1, BitmapOptions.Target, Vortice.DXGI.Format.B8G8R8A8_UNorm);
                disposer.Collect(emptyBitmap);
            }

            centeringEffect.SetInput(0, emptyBitmap, true);
            isEmpty = true;
        }

        /// <summary>
        /// The older call: its times and parameters are wrapped into a description, with
        /// millisecond frames so the item time survives, and drawn as the newer call draws them.
        /// </summary>
        public void Update(TimeSpan tachieTime, TimeSpan tachieLength, TimeSpan faceTime, TimeSpan faceLength, ITachieCharacterParameter characterParameter, ITachieItemParameter itemParameter, ITachieFaceParameter? faceParameter, double kuchipaku)
        {
            const int fps = 1000;
            static int Ms(TimeSpan t) => (int)Math.Round(t.TotalMilliseconds);
            // Both the position and the length are given in millisecond frames: for example,
            // 1.2346 s rounds to frame 1235 at 1000 fps.
            var timeline = new TimelineSourceDescription(new System.Drawing.Size(1, 1), new Player.Video.FrameTime(Ms(tachieTime), fps), new Player.Video.FrameTime(Ms(tachieLength), fps), fps, TimelineSourceUsage.Preview, Guid.Empty, []);
            var item = new TimelineItemSourceDescription(timeline, Ms(tachieTime), Ms(tachieLength), 0);
            var faces = new[] { new TachieFaceDescription(new Player.Video.FrameTime(Ms(faceTime), fps), new Player.Video.FrameTime(Ms(faceLength), fps), 0, faceParameter) };
            Update(new TachieSourceDescription(item, new TachieDescription(characterParameter, itemParameter, faces), kuchipaku));
        }

        public void Update(TachieSourceDescription desc)
        {
            // Only the first face is used; a face parameter of any other type becomes null, so the
            // item parameter supplies every part.
            var faceParameter = desc.Tachie.Faces.FirstOrDefault()?.FaceParameter as FaceParameter;
            var voiceVolume = desc.VoiceVolume;
            var tachieTime = desc.ItemPosition.Time;
            // Output is empty when the character or item parameter isn't this plugin's type, or
            // when the item hides during silence and the voice volume is -1.
            if (desc.Tachie.CharacterParameter is not CharacterParameter sozaiParameter
                || (desc.Tachie.ItemParameter is not ItemParameter sozaiItemParameter || (sozaiItemParameter?.IsHiddenWhenNoSpeech == true && voiceVolume == -1)))
            {
                SetEmptyInput();
                return;
            }

            // Cleared here so that a later empty case runs SetEmptyInput again instead of
            // returning early.
            isEmpty = false;

            if (sozaiDirectory != sozaiParameter.Directory)
            {
                sozaiDirectory = sozaiParameter.Directory;
            }

            static double NextDouble(int seed)
            {
                var random = new MathNet.Numerics.Random.MersenneTwister(seed);
                return random.NextDouble();
            }
            // A null directory gives seed 0; start and interval use different seeds (half and full
            // hash) so they differ.
            int nextDoubleSeed = sozaiDirectory?.GetHashCode() ?? 0;
            // A setting of zero means automatic: 5 s plus 5 × a value in [0, 1), giving 5 to under
            // 10 s. For example, a draw of 0.4 gives 7 s.
            sozaiMabatakiStart = sozaiParameter.EyeBlinkStart == 0 ? TimeSpan.FromSeconds(5) + TimeSpan.FromSeconds(NextDouble(nextDoubleSeed / 2) * 5) : TimeSpan.FromSeconds(sozaiParameter.EyeBlinkStart);
            sozaiMabatakiSpan = sozaiParameter.EyeBlinkInterval == 0 ? TimeSpan.FromSeconds(5) + TimeSpan.FromSeconds(NextDouble(nextDoubleSeed) * 5) : TimeSpan.FromSeconds(sozaiParameter.EyeBlinkInterval);

            if (eyeFile != (faceParameter?.Eye ?? sozaiItemParameter.Eye))
            {
                eyeFile = faceParameter?.Eye ?? sozaiItemParameter.Eye;
                eyePartsCount = GetPartsCount(eyeFile);
            }
            if (mouthFile != (faceParameter?.Mouth ?? sozaiItemParameter.Mouth))
            {
                mouthFile = faceParameter?.Mouth ?? sozaiItemParameter.Mouth;
                mouthPartsCount = GetPartsCount(mouthFile);
            }

            // パラメータによる口・目の状態
            voiceVolume *= 10 * sozaiParameter.MouthSensitivity / 100;
            if (faceParameter?.MouthAnimation == AnimationMode.AlwaysOpen)
                voiceVolume = 1;
            else if (faceParameter?.MouthAnimation == AnimationMode.AlwaysClose)
                voiceVolume = 0;
            // 1 means fully open and 0 means closed, matching the overrides below.
            var mabatakiTime = GetMabataki(tachieTime);
            if (faceParameter?.EyeAnimation == AnimationMode.AlwaysOpen)
                mabatakiTime = 1;
            else if (faceParameter?.EyeAnimation == AnimationMode.AlwaysClose)
                mabatakiTime = 0;

            SetLayers(tachieTime, faceParameter, sozaiItemParameter, voiceVolume, mabatakiTime);

            ClearInput();

            // ClearInput above has already detached the old list from the effect before it is
            // disposed.
            if (commandList != null)
                disposer.RemoveAndDispose(ref commandList);
            commandList = devices.DeviceContext.CreateCommandList();
            disposer.Collect(commandList);
            devices.DeviceContext.Target = commandList;
            devices.DeviceContext.BeginDraw();
            try
            {
                // Clear with no color makes the list start fully transparent.
                devices.DeviceContext.Clear(null);

                DrawLayers();
            }
            finally
            {
                // Runs even when DrawLayer throws for an unknown blend value, so the context is
                // never left drawing into this list.
                devices.DeviceContext.EndDraw();
                devices.DeviceContext.Target = null;
            }
            // The list must be closed after EndDraw and before it can be used as an effect input.
            commandList.Close();
            centeringEffect.SetInput(0, commandList, true);
        }

        private void SetLayers(System.TimeSpan tachieTime, FaceParameter? faceParameter, ItemParameter sozaiItemParameter, double voiceVolume, double mabatakiTime)
        {
            // In every assignment the face value wins whenever it is non-null.
            opacityHair.FilePath = faceParameter?.Hair ?? sozaiItemParameter.Hair;
            eyebrowLayer.FilePath = faceParameter?.Eyebrow ?? sozaiItemParameter.Eyebrow;
            // Eye and mouth take a numbered frame file chosen from the cached part counts.
            eyeLayer.FilePath = GetAnimatedPartsFile(eyeFile, eyePartsCount, mabatakiTime);
            mouthLayer.FilePath = GetAnimatedPartsFile(mouthFile, mouthPartsCount, voiceVolume);
            hairLayer.FilePath = faceParameter?.Hair ?? sozaiItemParameter.Hair;
            complexionLayer.FilePath = faceParameter?.Complexion ?? sozaiItemParameter.Complexion;
            bodyLayer.FilePath = faceParameter?.Body ?? sozaiItemParameter.Body;
            back1Layer.FilePath = faceParameter?.Back1 ?? sozaiItemParameter.Back1;
            back2Layer.FilePath = faceParameter?.Back2 ?? sozaiItemParameter.Back2;
            back3Layer.FilePath = faceParameter?.Back3 ?? sozaiItemParameter.Back3;
            etc1Layer.FilePath = faceParameter?.Etc1 ?? sozaiItemParameter.Etc1;
            etc2Layer.FilePath = faceParameter?.Etc2 ?? sozaiItemParameter.Etc2;
            etc3Layer.FilePath = faceParameter?.Etc3 ?? sozaiItemParameter.Etc3;
            foreach (var item in Layers)
                item.Update(tachieTime);
        }

        /// <summary>
        /// Layers are drawn from back to front. Complexion is drawn once, after the body when
        /// placeon is blank or "body", after the eyebrows for "face", or after the second hair
        /// layer for "hair". Any other placeon value means complexion is not drawn.
        /// </summary>
        private void DrawLayers()
        {
            DrawLayer(back3Layer);
            DrawLayer(back2Layer);
            DrawLayer(back1Layer);
            DrawLayer(bodyLayer);
            if (string.IsNullOrWhiteSpace(complexionLayer.Config.placeon) || complexionLayer.Config.placeon == "body")
                DrawLayer(complexionLayer);
            DrawLayer(hairLayer);
            DrawLayer(mouthLayer);
            DrawLayer(eyeLayer);
            DrawLayer(eyebrowLayer);
            if (complexionLayer.Config.placeon == "face")
                DrawLayer(complexionLayer);
            DrawLayer(opacityHair);
            if (complexionLayer.Config.placeon == "hair")
                DrawLayer(complexionLayer);
            DrawLayer(etc3Layer);
            DrawLayer(etc2Layer);
            DrawLayer(etc1Layer);
        }

        /// <summary>
        /// A blend value of 0 draws normally, 1 adds, and 2 to 12 use Direct2D blend modes. Any
        /// other value throws NotSupportedException out of Update.
        /// </summary>
        private void DrawLayer(Layer layer)
        {
            // 描画方法
            // 通常
            if (layer.Config.blend == 0)
                devices.DeviceContext.DrawImage(layer.Output, InterpolationMode.Linear, CompositeMode.SourceOver);
            // 加算
            else if (layer.Config.blend == 1)
                devices.DeviceContext.DrawImage(layer.Output, InterpolationMode.Linear, CompositeMode.Plus);
            // それ以外（通常の合成とはカラーの合成方法が異なる）
            else
            {
                var blendMode = layer.Config.blend switch
                {
                    2 => BlendMode.Subtract,
                    3 => BlendMode.Multiply,
                    4 => BlendMode.Screen,
                    5 => BlendMode.Overlay,
                    6 => BlendMode.Lighten,
                    7 => BlendMode.Darken,
                    8 => BlendMode.Luminosity,
                    9 => BlendMode.Color,
                    10 => BlendMode.LinearBurn,
                    11 => BlendMode.LinearLight,
                    12 => BlendMode.Difference,
                    _ => throw new NotSupportedException()
                };
                devices.DeviceContext.BlendImage(layer.Output, blendMode, null, null, InterpolationMode.Linear);
            }
        }

        /// <summary>
        /// A new array on every call, listing the layers in draw order except complexion, whose
        /// draw position varies.
        /// </summary>
        IEnumerable<Layer> Layers
        {
            get { return new[] { back3Layer, back2Layer, back1Layer, bodyLayer, complexionLayer, hairLayer, mouthLayer, eyeLayer, eyebrowLayer, opacityHair, etc3Layer, etc2Layer, etc1Layer }; }
        }

        /// <summary>
        /// Counts the consecutive numbered frames name.0.ext, name.1.ext and so on, plus one for
        /// the base file. For example, eye.png with eye.0.png and eye.1.png present gives 3. A path
        /// that is null, empty or lacks a directory or extension gives no numbered path, so the
        /// count is 1.
        /// </summary>
        public static int GetPartsCount(string filePath)
        {
            int num = 0;
            while (File.Exists(GetAnimationPartsPath(filePath, num)))
            {
                num++;
            }
            return num + 1;
        }
        static string? GetAnimationPartsPath(string filePath, int num)
        {
            if (string.IsNullOrEmpty(filePath))
                return null;
            string? directoryName = Path.GetDirectoryName(filePath);
            string? fileNameWithoutExtension = Path.GetFileNameWithoutExtension(filePath);
            string? extension = Path.GetExtension(filePath);
            if (!string.IsNullOrEmpty(directoryName) && !string.IsNullOrEmpty(fileNameWithoutExtension) && !string.IsNullOrEmpty(extension))
            {
                return Path.Combine(directoryName, $"{fileNameWithoutExtension}.{num}{extension}");
            }
            return null;
        }

        /// <summary>
        /// The rate is scaled by the count and floored; negative rates use frame 0. An index at or
        /// past count - 1 returns the base file. With a count of 3: rate 0.2 → eye.0.png, 0.5 →
        /// eye.1.png, 0.7 → eye.png. So a closed eye or a silent mouth uses .0, and an open eye or
        /// loud mouth uses the base file.
        /// </summary>
        static string? GetAnimatedPartsFile(string? partsFilePath, int partsCount, double animationRate)
        {
            var partIndex = (int)Math.Floor(partsCount * animationRate);
            if (partIndex < 0)
                partIndex = 0;
            if (partsCount - 1 > partIndex)
            {
                return GetAnimationPartsPath(partsFilePath, partIndex);
            }
            return partsFilePath;
        }

        // パラメータによる目の状態
        TimeSpan sozaiMabatakiStart = TimeSpan.FromSeconds(5);
        TimeSpan sozaiMabatakiSpan = TimeSpan.FromSeconds(5);
        /// <summary>
        /// A blink lasts 0.3 s and repeats every 0.3 s plus the interval. Within a blink the value
        /// falls from 1 to 0 at the midpoint, then rises back to 1. Before the start time the
        /// remainder is negative, so the eye stays open (1). For example, with start 5 s and
        /// interval 5 s, time 5.15 s gives 0.15 / 0.3 = 0.5 → 0.
        /// </summary>
        double GetMabataki(TimeSpan tachieTime)
        {
            double mabatakiSpan = 0.3;
            var result = (((tachieTime - sozaiMabatakiStart).TotalSeconds) % (mabatakiSpan + sozaiMabatakiSpan.TotalSeconds)) / mabatakiSpan;
            if (result >= 0 && result <= 0.5)
                return 1 - result * 2;
            if (result >= 0.5 && result <= 1)
                return (result - 0.5) * 2;
            return 1;
        }

        #region IDisposable

        /// <summary>
        /// Guarded by disposedValue so repeated calls do nothing; the effect input is cleared
        /// before the collector disposes everything.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    ClearInput();

                    disposer?.Dispose();
                }

                disposedValue = true;
            }
        }

        private bool disposedValue;
        public void Dispose()
        {
            Dispose(disposing: true);
        }
        #endregion
    }
}
