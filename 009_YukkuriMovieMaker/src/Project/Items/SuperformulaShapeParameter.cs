/*
 * Describes a superformula shape, adding two animated exponents, M and N, to the size, aspect and
 * stroke settings it inherits. Rendering geometry comes from the geometry factory's Create, which
 * is given this parameter and the frame. For export, the shape and its mask are written as lists
 * of exo filter blocks whose layout depends on SizeMode. Each animation is written as keyframe
 * text with two decimals. M and N travel through the shared data store in the nested data class,
 * after the base classes' data.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Player.Video.Items.ShapeGeometry;
using YukkuriMovieMaker.Resources.Localization;
using static YukkuriMovieMaker.Player.Video.Items.ShapeGeometry.SuperformulaGeometryFactory;

namespace YukkuriMovieMaker.Project.Items
{
    /// <summary>
    /// Each animated property is handled in SaveSharedData, LoadSharedData, GetAnimatables and the
    /// nested data class, so adding a new one means updating all four.
    /// </summary>
    public class SuperformulaShapeParameter : SizeAndAspectShapeParameterBase
    {
        [Display(Name = "SuperformulaShapeParameterMName", Description = "SuperformulaShapeParameterMDesc", Order = 31, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "", 0, 5)]
        public virtual Animation M { get; } = new Animation(4, 0, 100);
        [Display(Name = "SuperformulaShapeParameterNName", Description = "SuperformulaShapeParameterNDesc", Order = 31, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "", 0, 5)]
        public virtual Animation N { get; } = new Animation(2.5, 0, 100);

        public SuperformulaShapeParameter(SharedDataStore? sharedData) : base(sharedData)
        {

        }

        /// <summary>
        /// Chains to the main constructor with no shared data store.
        /// </summary>
        [Obsolete("JsonSerializer用")]
        public SuperformulaShapeParameter() : this(null) { }

        protected override void SaveSharedData(SharedDataStore storage)
        {
            base.SaveSharedData(storage);
            storage.Save(new SuperformulaShapeParameterData(this));
        }

        protected override void LoadSharedData(SharedDataStore sharedData)
        {
            // Base data is restored first. A missing entry for this class leaves M and N as they
            // are.
            base.LoadSharedData(sharedData);
            var data = sharedData.Load<SuperformulaShapeParameterData>();
            if (data is null)
                return;
            M.CopyFrom(data.M);
            N.CopyFrom(data.N);
        }

        public override HashCode ToParameterHashCode(int frame, int totalFrame, int fps)
        {
            return base.ToParameterHashCode(frame, totalFrame, fps);
        }

        public override ID2D1Geometry CreateGeometry(Commons.IGraphicsDevicesAndContext devices, int frame, int length, int fps, System.Drawing.Size screenSize)
        {
            // Only the Direct2D factory from the devices is used, and the screen size plays no
            // part in this geometry.
            return Create(devices.D2D, this, frame, length, fps);
        }

        /// <summary>
        /// Extends the inherited list so that M and N animate alongside size, aspect and stroke.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables()
            => base.GetAnimatables().Concat(new IAnimatable[] { M, N });

        public override IEnumerable<string> CreateShapeItemExoFilter(int keyFrameIndex, ExoOutputDescription desc)
        {
            // Exo output carries a single color, so only a solid brush's color is written and any
            // other brush exports as white. The color is written as two hex digits per channel, so
            // red 255, green 128 and blue 0 becomes 0xFF8000.
            var stroke = (Brush.Parameter as SolidColorBrushParameter)?.Color ?? Colors.White;

            int fps = desc.VideoInfo.FPS;

            // In width/height mode the blocks are a text object, then a setup block with M, N,
            // width and height, then a drawing block with thickness and color. In size/aspect
            // mode, size, thickness and color share the setup block, and the aspect rate gets its
            // own block.
            if (SizeMode == SizeMode.WidthHeight)
            {
                return [
                 $"_name=テキスト\r\n" +
                $"text={ExoHelper.GetExoHexString("スーパー多角形")}",
                $"_name=アニメーション効果\r\n" +
                $"track0={M.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track1={N.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track2={Width.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track3={Height.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=スーパー多角形（幅高さ）（設定）@YMM4-2\r\n" +
                $"param=\r\n",
                $"_name=アニメーション効果\r\n" +
                $"track0={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=スーパー多角形（幅高さ）（描画）@YMM4-2\r\n" +
                $"param=" +
                $"color=0x{stroke.R:X2}{stroke.G:X2}{stroke.B:X2}\r\n"];
            }
            else
            {
                return [
                 $"_name=テキスト\r\n" +
                $"text={ExoHelper.GetExoHexString("スーパー多角形")}",
                $"_name=アニメーション効果\r\n" +
                $"track0={M.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track1={N.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track2={Size.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track3={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=スーパー多角形@YMM4-未実装\r\n" +
                $"param=" +
                $"color=0x{stroke.R:X2}{stroke.G:X2}{stroke.B:X2}\r\n",
                $"_name=アニメーション効果\r\n" +
                $"track0={AspectRate.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=縦横比@YMM4\r\n" +
                $"param=\r\n"];
            }
        }
        /// <summary>
        /// Builds the same setup blocks as the shape export, without the text object. It then
        /// appends a drawing block carrying the mask's position, rotation, blur and inversion.
        /// </summary>
        public override IEnumerable<string> CreateMaskExoFilter(int keyFrameIndex, ExoOutputDescription desc, ShapeMaskExoOutputDescription shapeMaskParameters)
        {
            var stroke = (Brush.Parameter as SolidColorBrushParameter)?.Color ?? Colors.White;

            int fps = desc.VideoInfo.FPS;

            // In both modes the last block writes _disable as 1 when the mask is not enabled and 0
            // otherwise, and it writes isInverted as a true or false literal.
            if (SizeMode == SizeMode.WidthHeight)
            {
                return [
                $"_name=アニメーション効果\r\n" +
                $"track0={M.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track1={N.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track2={Width.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track3={Height.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=スーパー多角形マスク（幅高さ）（設定1）@YMM4-2\r\n" +
                $"param=\r\n",
                $"_name=アニメーション効果\r\n" +
                $"track0={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=スーパー多角形マスク（幅高さ）（設定2）@YMM4-2\r\n" +
                $"param=" +
                $"color=0x{stroke.R:X2}{stroke.G:X2}{stroke.B:X2}\r\n",
                $"_name=アニメーション効果\r\n" +
                $"_disable={(!shapeMaskParameters.IsEnabled ? 1 : 0)}\r\n" +
                $"track0={shapeMaskParameters.X.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track1={shapeMaskParameters.Y.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track2={shapeMaskParameters.Rotation.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track3={shapeMaskParameters.Blur.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=スーパー多角形マスク（幅高さ）（描画）@YMM4-2\r\n" +
                $"param=" +
                $"local isInverted={(shapeMaskParameters.IsInverted ? "true" : "false")}\r\n"];
            }
            else
            {
                return [
                $"_name=アニメーション効果\r\n" +
                $"track0={M.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track1={N.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track2={Size.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track3={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=スーパー多角形マスク（設定1）@YMM4\r\n" +
                $"param=" +
                $"color=0x{stroke.R:X2}{stroke.G:X2}{stroke.B:X2}\r\n",
                $"_name=アニメーション効果\r\n" +
                $"track0={AspectRate.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=スーパー多角形マスク（設定2）@YMM4\r\n" +
                $"param=\r\n",
                $"_name=アニメーション効果\r\n" +
                $"_disable={(!shapeMaskParameters.IsEnabled ? 1 : 0)}\r\n" +
                $"track0={shapeMaskParameters.X.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track1={shapeMaskParameters.Y.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track2={shapeMaskParameters.Rotation.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track3={shapeMaskParameters.Blur.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=スーパー多角形マスク（描画）@YMM4-2\r\n" +
                $"param=" +
                $"local isInverted={(shapeMaskParameters.IsInverted ? "true" : "false")}\r\n"];
            }
        }

        /// <summary>
        /// Snapshot of M and N for the shared data store, with the same defaults and limits as the
        /// live parameter.
        /// </summary>
        public class SuperformulaShapeParameterData
        {
            public virtual Animation M { get; } = new Animation(4, 0, 100);
            public virtual Animation N { get; } = new Animation(2.5, 0, 100);

            public SuperformulaShapeParameterData() { }

            public SuperformulaShapeParameterData(SuperformulaShapeParameter from)
            {
                M.CopyFrom(from.M);
                N.CopyFrom(from.N);
            }
        }
    }
}
