/*
 * Defines a wedge shape, adding a dent percentage and a cut-line toggle to the size and aspect
 * settings inherited from SizeAndAspectShapeParameterBase. Geometry and rendering are handed to
 * WedgeGeometryFactory and WedgeShapeSource, both of which receive this object. Saving and loading
 * run the base first, then store or restore a WedgeShapeParameterData snapshot of the two added
 * settings. The exo export picks its section layout from SizeMode. Width/height mode packs all
 * size tracks into one effect; any other mode writes size and aspect ratio as separate effects.
 */
using Colors = System.Windows.Media.Colors;
using System.ComponentModel.DataAnnotations;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Resources;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Items
{
    public class WedgeShapeParameter : SizeAndAspectShapeParameterBase
    {
        /// <summary>
        /// Dent is a percentage from 0 to 100 with a default of 30. WedgeShapeParameterData uses
        /// the same default.
        /// </summary>
        [Display(Name = nameof(Texts.WedgeShapeParameterDentName), Description = nameof(Texts.WedgeShapeParameterDentDesc), Order = 31, ResourceType = typeof(Texts))]
        [AnimationSlider(nameof(Texts.StringFormatF1), "％", 0, 100)]
        public virtual Animation Dent { get; } = new Animation(30, 0, 100);

        /// <summary>
        /// This backing field is read directly by ToParameterHashCode.
        /// </summary>
        private bool isShowCutLine;
        /// <summary>
        /// Marked YMM4Only; the flag appears in none of the exo sections below.
        /// </summary>
        [Display(Name = nameof(Texts.WedgeShapeParameterIsShowCutLineName), Description = nameof(Texts.WedgeShapeParameterIsShowCutLineDesc), Order = 50, ResourceType = typeof(Texts))]
        [ToggleSlider]
        [YMM4Only]
        public virtual bool IsShowCutLine
        {
            get => isShowCutLine;
            set => Set(ref isShowCutLine, value);
        }

        public WedgeShapeParameter(SharedDataStore sharedData) : base(sharedData)
        {
        }

        /// <summary>
        /// Used only by JSON deserialization. It passes null! to the base as the shared store.
        /// </summary>
        [Obsolete("JsonSerializer用")]
        public WedgeShapeParameter() : this(null!)
        {
        }

        /// <summary>
        /// Base state is saved before the wedge-specific data, and LoadSharedData follows the same
        /// order.
        /// </summary>
        protected override void SaveSharedData(SharedDataStore storage)
        {
            base.SaveSharedData(storage);
            storage.Save(new WedgeShapeParameterData(this));
        }

        protected override void LoadSharedData(SharedDataStore sharedData)
        {
            base.LoadSharedData(sharedData);
            // If no wedge data is stored, Dent and IsShowCutLine keep their current values. Base
            // values loaded just above still apply.
            var item = sharedData.Load<WedgeShapeParameterData>();
            if (item is null)
            {
                return;
            }

            Dent.CopyFrom(item.Dent);
            IsShowCutLine = item.IsShowCutLine;
        }

        /// <summary>
        /// IsShowCutLine has no setter and is assigned only in the copying constructor. The
        /// parameterless constructor leaves Dent at 30 and IsShowCutLine false.
        /// </summary>
        public class WedgeShapeParameterData
        {
            public Animation Dent { get; } = new Animation(30, 0, 100);
            public bool IsShowCutLine { get; }

            public WedgeShapeParameterData() { }
            public WedgeShapeParameterData(WedgeShapeParameter from)
            {
                Dent.CopyFrom(from.Dent);
                IsShowCutLine = from.IsShowCutLine;
            }
        }

        /// <summary>
        /// Adds the cut-line flag to the base hash, so toggling it gives a different parameter hash
        /// even though it is not an Animation.
        /// </summary>
        public override HashCode ToParameterHashCode(int frame, int totalFrame, int fps)
        {
            var hash = base.ToParameterHashCode(frame, totalFrame, fps);
            hash.Add(isShowCutLine);
            return hash;
        }

        /// <summary>
        /// The factory receives the D2D device and this object, together with frame, length and
        /// fps.
        /// </summary>
        public override ID2D1Geometry CreateGeometry(IGraphicsDevicesAndContext devices, int frame, int length, int fps, System.Drawing.Size screenSize)
        {
            return Player.Video.Items.ShapeGeometry.WedgeGeometryFactory.Create(devices.D2D, this, frame, length, fps);
        }

        public override Player.Video.IShapeSource CreateShapeSource(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Items.ShapeGeometry.WedgeShapeSource(devices, this);
        }

        /// <summary>
        /// Appends Dent to the base's animatables so it is handled together with the inherited size
        /// values.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => base.GetAnimatables().Concat([Dent,]);

        public override IEnumerable<string> CreateShapeItemExoFilter(int keyFrameIndex, ExoOutputDescription desc)
        {
            // Only a solid-color brush supplies a color. Any other brush type, or none, falls back
            // to white, written as color=0xFFFFFF.
            var color = (Brush.Parameter as YukkuriMovieMaker.Plugin.Brush.SolidColorBrushParameter)?.Color ?? Colors.White;
            int fps = desc.VideoInfo.FPS;

            // WidthHeight mode writes a text section plus one effect with track0 to track3 set to
            // Dent, Width, Height and StrokeThickness. Other modes write Dent, Size and
            // StrokeThickness in one effect and AspectRate in a second, giving three sections in
            // all.
            return SizeMode switch
            {
                SizeMode.WidthHeight => [
                    $"_name=テキスト\r\ntext={ExoHelper.GetExoHexString("楔形")}",
                    $"_name=アニメーション効果\r\n" +
                        $"track0={Dent.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"track1={Width.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"track2={Height.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"track3={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"name=楔形（幅高さ）@YMM4-2\r\n" +
                        $"param=" +
                            $"color=0x{color.R:X2}{color.G:X2}{color.B:X2}\r\n"
                ],
                _ => [
                    $"_name=テキスト\r\ntext={ExoHelper.GetExoHexString("楔形")}",
                    $"_name=アニメーション効果\r\n" +
                        $"track0={Dent.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"track1={Size.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"track2={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"name=楔形@YMM4\r\n" +
                        $"param=" +
                            $"color=0x{color.R:X2}{color.G:X2}{color.B:X2}\r\n",
                    $"_name=アニメーション効果\r\n" +
                        $"track0={AspectRate.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"name=縦横比@YMM4\r\n" +
                        $"param=\r\n",
                ],
            };
        }

        /// <summary>
        /// Uses the same white fallback for non-solid brushes, and emits no text section.
        /// WidthHeight mode writes one settings section and a drawing section. Other modes split
        /// the settings into size and aspect-rate sections before the drawing section. In each
        /// drawing section, _disable is 0 when the mask is enabled and 1 otherwise, and isInverted
        /// is written as true or false.
        /// </summary>
        public override IEnumerable<string> CreateMaskExoFilter(int keyFrameIndex, ExoOutputDescription desc, ShapeMaskExoOutputDescription shapeMaskParameters)
        {
            var color = (Brush.Parameter as YukkuriMovieMaker.Plugin.Brush.SolidColorBrushParameter)?.Color ?? Colors.White;
            int fps = desc.VideoInfo.FPS;

            return SizeMode switch
            {
                SizeMode.WidthHeight =>
                [
                    $"_name=アニメーション効果\r\n" +
                        $"track0={Dent.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"track1={Width.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"track2={Height.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"track3={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"name=楔形マスク（幅高さ）（設定）@YMM4-2\r\n" +
                        $"param=" +
                            $"color=0x{color.R:X2}{color.G:X2}{color.B:X2}\r\n",
                    $"_name=アニメーション効果\r\n" +
                        $"_disable={(shapeMaskParameters.IsEnabled ? 0 : 1)}\r\n" +
                        $"track0={shapeMaskParameters.X.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"track1={shapeMaskParameters.Y.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"track2={shapeMaskParameters.Rotation.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"track3={shapeMaskParameters.Blur.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"name=楔形マスク（幅高さ）（描画）@YMM4-2\r\n" +
                        $"param=" +
                            $"local isInverted={(shapeMaskParameters.IsInverted ? "true" : "false")}\r\n",
                ],
                _ =>
                [
                    $"_name=アニメーション効果\r\n" +
                        $"track0={Dent.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"track1={Size.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"track2={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"name=楔形マスク（設定1）@YMM4\r\n" +
                        $"param=" +
                            $"color=0x{color.R:X2}{color.G:X2}{color.B:X2}\r\n",
                    $"_name=アニメーション効果\r\n" +
                        $"track0={AspectRate.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"name=楔形マスク（設定2）@YMM4\r\n" +
                        $"param=\r\n",
                    $"_name=アニメーション効果\r\n" +
                        $"_disable={(shapeMaskParameters.IsEnabled ? 0 : 1)}\r\n" +
                        $"track0={shapeMaskParameters.X.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"track1={shapeMaskParameters.Y.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"track2={shapeMaskParameters.Rotation.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"track3={shapeMaskParameters.Blur.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                        $"name=楔形マスク（描画）@YMM4-2\r\n" +
                        $"param=" +
                            $"local isInverted={(shapeMaskParameters.IsInverted ? "true" : "false")}\r\n",
                ],
            };
        }
    }
}
