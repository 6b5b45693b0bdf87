/*
 * Adds the fan shape's own settings to the size-and-aspect shape base: a center angle, a base
 * value for that angle and a cut-line toggle. It then turns them into Direct2D geometry, a shape
 * source, a per-frame hash and exo filter text. SaveSharedData writes a FanShapeParameterData
 * snapshot after the base has saved its part, and LoadSharedData reads that snapshot back in the
 * same order. GetAnimatables exposes the two angle animations so the base hash covers their frame
 * values, and ToParameterHashCode adds the non-animated toggle itself.
 */
using System.Collections.Immutable;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Items.ShapeGeometry;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Items
{
    public class FanShapeParameter : SizeAndAspectShapeParameterBase
    {
        /// <summary>
        /// Backing field for IsShowCutLine; the setter writes it through Set, while
        /// ToParameterHashCode reads it directly.
        /// </summary>
        private bool isShowCutLine;

        /// <summary>
        /// Angle in degrees, 270 by default and held within 0 to 360; it is shown with one decimal
        /// place.
        /// </summary>
        [Display(Name = "FanShapeParameterCenterAngleName", Description = "FanShapeParameterCenterAngleDesc", ResourceType = typeof(Texts), Order = 31)]
        [AnimationSlider("F1", "°", 0, 360)]
        public Animation CenterAngle { get; } = new Animation(270, 0, 360);

        /// <summary>
        /// Percentage from -100 to 100, starting at 0; exo output puts it on a track of its own in
        /// every layout.
        /// </summary>
        [Display(Name = "FanShapeParameterCenterAngleBaseName", Description = "FanShapeParameterCenterAngleBaseDesc", ResourceType = typeof(Texts), Order = 32)]
        [AnimationSlider("F1", "%", -100, 100)]
        public Animation CenterAngleBase { get; } = new Animation(0, -100, 100);

        /// <summary>
        /// Hands the store to the base constructor, which can load stored values from it.
        /// </summary>
        public FanShapeParameter(SharedDataStore sharedData) : base(sharedData)
        {
        }

        [Display(Name = "FanShapeParameterIsShowCutLineName", Description = "FanShapeParameterIsShowCutLineDesc", ResourceType = typeof(Texts), Order = 50)]
        [ToggleSlider]
        [YMM4OnlyAttribute]
        public bool IsShowCutLine
        {
            get => isShowCutLine;
            set => Set(ref isShowCutLine, value);
        }

        /// <summary>
        /// Parameterless constructor used for JSON deserialization; it chains with a null store.
        /// </summary>
        [Obsolete("JsonSerializer用")]
        public FanShapeParameter() : this(null!)
        {
        }

        protected override void SaveSharedData(SharedDataStore storage)
        {
            // The base saves first so its data sits next to the fan snapshot that is added after
            // it.
            base.SaveSharedData(storage);
            storage.Save(new FanShapeParameterData(this));
        }

        protected override void LoadSharedData(SharedDataStore sharedData)
        {
            base.LoadSharedData(sharedData);
            // When the store holds no fan snapshot, the current angles and toggle are left
            // unchanged.
            var o = sharedData.Load<FanShapeParameterData>();
            if (o is not null)
            {
                CenterAngle.CopyFrom(o.CenterAngle);
                CenterAngleBase.CopyFrom(o.CenterAngleBase);
                // Assigned through the property rather than the field, so the change goes through
                // Set.
                IsShowCutLine = o.IsShowCutLine;
            }
        }

        public override HashCode ToParameterHashCode(int frame, int totalFrame, int fps)
        {
            var hash = base.ToParameterHashCode(frame, totalFrame, fps);
            // The base hash includes only Animation values, so without this line switching the cut
            // line on or off would leave the hash unchanged.
            hash.Add(isShowCutLine);
            return hash;
        }

        public override ID2D1Geometry CreateGeometry(IGraphicsDevicesAndContext devices, int frame, int length, int fps, System.Drawing.Size screenSize)
        {
            // Geometry comes from FanGeometryFactory, which gets the Direct2D device and this
            // parameter for the given frame.
            return FanGeometryFactory.Create(devices.D2D, this, frame, length, fps);
        }

        public override IShapeSource CreateShapeSource(IGraphicsDevicesAndContext devices)
        {
            // Returns a FanShapeSource in place of the source the base class would create.
            return new FanShapeSource(devices, this);
        }

        /// <summary>
        /// Appends both angle animations so the base ToParameterHashCode hashes their values at
        /// each frame.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => base.GetAnimatables().Concat([
            CenterAngle,
            CenterAngleBase,
            ]);

        public override IEnumerable<string> CreateShapeItemExoFilter(int keyFrameIndex, ExoOutputDescription desc)
        {
            // Only a solid-color brush gives a color; any other brush falls back to white. For
            // example, R=255, G=128, B=0 is written as 0xFF8000.
            var color = (Brush.Parameter as Plugin.Brush.SolidColorBrushParameter)?.Color ?? Colors.White;
            int fps = desc.VideoInfo.FPS;
            // Width-and-height layout: the first effect takes width, height, stroke and angle, and
            // the second effect takes only CenterAngleBase. Keep each name= line together with its
            // own track order.
            if (SizeMode != SizeMode.SizeAspect)
            {
                return [
                    "_name=テキスト\r\ntext=" + ExoHelper.GetExoHexString("扇型"),
                    $"_name=アニメーション効果\r\n" +
                    $"track0={Width.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track1={Height.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track2={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track3={CenterAngle.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=扇型（幅高さ）（設定）@YMM4-2\r\n" +
                    $"param=" +
                    $"local color=0x{color.R:X2}{color.G:X2}{color.B:X2}\r\n",

                    $"_name=アニメーション効果\r\n" +
                    $"track0={CenterAngleBase.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=扇型（幅高さ）（描画）@YMM4-2\r\n" +
                    $"param=\r\n",
                    ];
            }

            // Size-and-aspect layout: the first effect takes angle, base, size and stroke, with
            // the color written without "local", and the second effect takes only AspectRate.
            return [
                "_name=テキスト\r\ntext=" + ExoHelper.GetExoHexString("扇型"),
                $"_name=アニメーション効果\r\n" +
                $"track0={CenterAngle.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track1={CenterAngleBase.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track2={Size.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track3={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=扇形@YMM4\r\n" +
                $"param=" +
                $"color=0x{color.R:X2}{color.G:X2}{color.B:X2}\r\n",

                $"_name=アニメーション効果\r\n" +
                $"track0={AspectRate.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=縦横比@YMM4\r\n" +
                $"param=\r\n",
            ];
        }

        /// <summary>
        /// This is an iterator, so nothing runs until the caller enumerates it. Each branch yields
        /// two setup effects and then the draw effect, and unlike the shape item output there is no
        /// text effect.
        /// </summary>
        public override IEnumerable<string> CreateMaskExoFilter(int keyFrameIndex, ExoOutputDescription desc, ShapeMaskExoOutputDescription shapeMaskParameters)
        {
            var color = (Brush.Parameter as Plugin.Brush.SolidColorBrushParameter)?.Color ?? Colors.White;
            int fps = desc.VideoInfo.FPS;
            if (SizeMode == SizeMode.SizeAspect)
            {
                yield return $"_name=アニメーション効果\r\n" +
                    $"track0={CenterAngle.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track1={CenterAngleBase.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track2={Size.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track3={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=扇形マスク（設定1）@YMM4\r\n" +
                    $"param=" +
                    $"color=0x{color.R:X2}{color.G:X2}{color.B:X2}\r\n";

                yield return $"_name=アニメーション効果\r\n" +
                    $"track0={AspectRate.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=扇形マスク（設定2）@YMM4\r\n" +
                    $"param=\r\n";

                // _disable is 0 when the mask is enabled and 1 otherwise. isInverted is written
                // as the Lua literal true or false.
                yield return $"_name=アニメーション効果\r\n" +
                    $"_disable={(shapeMaskParameters.IsEnabled ? 0 : 1)}\r\n" +
                    $"track0={shapeMaskParameters.X.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track1={shapeMaskParameters.Y.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track2={shapeMaskParameters.Rotation.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track3={shapeMaskParameters.Blur.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=扇形マスク（描画）@YMM4-2\r\n" +
                    $"param=" +
                    $"local isInverted={(shapeMaskParameters.IsInverted ? "true" : "false")}\r\n";
            }
            else
            {
                // Width-and-height mask layout, using the same track order as the width-and-height
                // shape item filter.
                yield return $"_name=アニメーション効果\r\n" +
                    $"track0={Width.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track1={Height.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track2={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track3={CenterAngle.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=扇形マスク（幅高さ）（設定1）@YMM4-2\r\n" +
                    $"param=" +
                    $"local color=0x{color.R:X2}{color.G:X2}{color.B:X2}\r\n";

                yield return $"_name=アニメーション効果\r\n" +
                    $"track0={CenterAngleBase.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=扇形マスク（幅高さ）（設定2）@YMM4-2\r\n" +
                    $"param=\r\n";

                yield return $"_name=アニメーション効果\r\n" +
                    $"_disable={(shapeMaskParameters.IsEnabled ? 0 : 1)}\r\n" +
                    $"track0={shapeMaskParameters.X.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track1={shapeMaskParameters.Y.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track2={shapeMaskParameters.Rotation.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track3={shapeMaskParameters.Blur.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=扇形マスク（幅高さ）（描画）@YMM4-2\r\n" +
                    $"param=" +
                    $"local isInverted={(shapeMaskParameters.IsInverted ? "true" : "false")}\r\n";
            }
        }

        /// <summary>
        /// Snapshot of the fan-only values that is kept in the shared data store; the parameterless
        /// constructor leaves the defaults 270, 0 and false.
        /// </summary>
        public class FanShapeParameterData
        {
            public Animation CenterAngle { get; } = new Animation(270, 0, 360);

            public Animation CenterAngleBase { get; } = new Animation(0, -100, 100);

            /// <summary>
            /// Get-only, so only the copy constructor can set it.
            /// </summary>
            public bool IsShowCutLine { get; }

            public FanShapeParameterData()
            {
            }

            /// <summary>
            /// Copies the values into this snapshot's own Animation instances and does not keep the
            /// parameter's objects.
            /// </summary>
            public FanShapeParameterData(FanShapeParameter from)
            {
                CenterAngle.CopyFrom(from.CenterAngle);
                CenterAngleBase.CopyFrom(from.CenterAngleBase);
                IsShowCutLine = from.IsShowCutLine;
            }
        }
    }
}
