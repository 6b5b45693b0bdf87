/*
 * Defines the editable settings for an arrow shape and turns them into output. The arrow extends
 * the wedge shape parameters with bar length, bar thickness, a bar shape type and its own dent
 * range. Those bar settings travel through the SharedDataStore as an ArrowShapeParameterData
 * snapshot: the base data is saved or loaded first, then the arrow's own data. Rendering hands the
 * whole parameter object to ArrowGeometryFactory, which reads the animated values for the
 * requested frame. The exo methods write each animated value with ToExoString at the given key
 * frame index, using the output video's FPS.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Player.Video.Items.ShapeGeometry;
using System.Windows.Media;
using System.Drawing;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using Vortice.Direct2D1;
using System.Collections.Generic;
using System.Linq;
using Size = System.Drawing.Size;

namespace YukkuriMovieMaker.Project.Items
{
    public class ArrowShapeParameter : WedgeShapeParameter
    {
        /// <summary>
        /// Backing field for BarShapeType. A new arrow starts with a Triangle bar, and all writes
        /// go through Set in the property.
        /// </summary>
        ArrowBarShapeType barShapeType = ArrowBarShapeType.Triangle;

        /// <summary>
        /// Overrides the inherited Dent so the arrow can declare its own slider range of 0 to 30
        /// percent and its own initial Animation.
        /// </summary>
        [Display(Name = nameof(Texts.ArrowShapeParameterDentName), Description = nameof(Texts.ArrowShapeParameterDentDesc), ResourceType = typeof(Texts), Order = 31)]
        [AnimationSlider("F1", "%", 0, 30)]
        public override Animation Dent { get; } = new Animation(30, 0, 30);

        [Display(Name = nameof(Texts.ArrowShapeParameterBarLengthName), Description = nameof(Texts.ArrowShapeParameterBarLengthDesc), ResourceType = typeof(Texts), Order = 32)]
        [AnimationSlider("F1", "%", 0, 200)]
        public Animation BarLength { get; } = new Animation(100, 0, 100000);

        [Display(Name = nameof(Texts.ArrowShapeParameterBarThicknessName), Description = nameof(Texts.ArrowShapeParameterBarThicknessDesc), ResourceType = typeof(Texts), Order = 33)]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation BarThickness { get; } = new Animation(50, 0, 100);

        public ArrowShapeParameter(SharedDataStore sharedData) : base(sharedData)
        {
        }

        [Display(Name = nameof(Texts.ArrowShapeParameterBarShapeTypeName), Description = nameof(Texts.ArrowShapeParameterBarShapeTypeDesc), ResourceType = typeof(Texts), Order = 34)]
        [EnumComboBox]
        public ArrowBarShapeType BarShapeType { get => barShapeType; set => Set(ref barShapeType, value); }

        /// <summary>
        /// Forwards to the base flag unchanged. JsonIgnore keeps the flag out of this item's JSON.
        /// </summary>
        [Display(AutoGenerateFilter = false)]
        [JsonIgnore]
        public override bool IsShowCutLine { get => base.IsShowCutLine; set => base.IsShowCutLine = value; }

        /// <summary>
        /// The parameterless constructor exists for JSON deserialization and chains with a null
        /// SharedDataStore.
        /// </summary>
        [Obsolete("JsonSerializer用")]
        public ArrowShapeParameter() : this(null)
        {
        }

        protected override void SaveSharedData(SharedDataStore storage)
        {
            // The base data is saved first so that the store holds both the wedge settings and the
            // arrow's own snapshot.
            base.SaveSharedData(storage);
            // The snapshot copies the bar animations into new Animation instances rather than
            // storing this object.
            storage.Save(new ArrowShapeParameterData(this));
        }

        protected override void LoadSharedData(SharedDataStore sharedData)
        {
            // Base settings are restored before the bar settings, which mirrors the order in
            // SaveSharedData.
            base.LoadSharedData(sharedData);
            var data = sharedData.Load<ArrowShapeParameterData>();
            // When no arrow snapshot was saved, the current bar settings stay as they are, and
            // only the base settings change.
            if (data is null) return;
            // The animations are get-only properties, so their contents are copied into the
            // existing instances instead of being replaced.
            BarLength.CopyFrom(data.Length);
            BarThickness.CopyFrom(data.Thickness);
            // The bar shape type is assigned through the property, so it passes through Set like
            // an edit would.
            BarShapeType = data.ShapeType;
            if (Dent.HasErrors)
            {
                Dent.CopyFrom(Dent);
            }
        }

        public override HashCode ToParameterHashCode(int frame, int totalFrame, int fps)
        {
            // Starts from the wedge hash and adds the bar shape type. Two states that differ only
            // in that enum therefore hash differently.
            var hash = base.ToParameterHashCode(frame, totalFrame, fps);
            hash.Add(BarShapeType);
            return hash;
        }

        public override ID2D1Geometry CreateGeometry(IGraphicsDevicesAndContext devices, int frame, int length, int fps, Size screenSize)
        {
            // The factory receives the Direct2D part of the devices and this object. It reads the
            // parameters at the given frame, length and fps.
            return ArrowGeometryFactory.Create(devices.D2D, this, frame, length, fps);
        }

        public override IShapeSource CreateShapeSource(IGraphicsDevicesAndContext devices)
        {
            return new GeometryShapeParameterSource(devices, this);
        }

        /// <summary>
        /// Appends the two bar animations to whatever animatables the base reports.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            return base.GetAnimatables().Concat([BarLength, BarThickness]);
        }

        /// <summary>
        /// Builds exo filter text whose layout depends on SizeMode. In WidthHeight mode it returns
        /// three strings. The first is a text block with a hex-encoded label. The second is a
        /// settings effect with Width, Height, BarLength and BarThickness tracks plus the color and
        /// bar type. The third is a drawing effect carrying only Dent. Otherwise Size, BarLength,
        /// BarThickness and Dent share one effect, and AspectRate goes into a following effect.
        /// </summary>
        public override IEnumerable<string> CreateShapeItemExoFilter(int keyFrameIndex, ExoOutputDescription desc)
        {
            // Only a solid color brush supplies a color; any other brush exports as white. Each
            // channel is written as two uppercase hex digits, so R=255, G=128, B=0 becomes
            // 0xFF8000.
            var color = (Brush.Parameter as SolidColorBrushParameter)?.Color ?? Colors.White;
            // Every track uses this FPS together with keyFrameIndex and the format F2.
            var fps = desc.VideoInfo.FPS;

            //「矢印」「幅高さ」を固定で出すため
            return SizeMode == SizeMode.WidthHeight
                ?
                [
                    "_name=テキスト\r\n" +
                    "text=" + ExoHelper.GetExoHexString("矢印"),
                    $"_name=アニメーション効果\r\n" +
                    $"track0={Width.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track1={Height.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track2={BarLength.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track3={BarThickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=矢印（幅高さ）（設定）@YMM4-2\r\n" +
                    $"param=" +
                    $"local color=0x{color.R:X2}{color.G:X2}{color.B:X2};" +
                    $"local type={(int)BarShapeType};\r\n",
                    $"_name=アニメーション効果\r\n" +
                    $"track0={Dent.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=矢印（幅高さ）（描画）@YMM4-2\r\n" +
                    $"param=\r\n",
                ]
                :
                [
                    "_name=テキスト\r\n" +
                    "text=" + ExoHelper.GetExoHexString("矢印"),
                    $"_name=アニメーション効果\r\n" +
                    $"track0={Size.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track1={BarLength.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track2={BarThickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track3={Dent.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=矢印@YMM4\r\n" +
                    $"param=" +
                    $"local color=0x{color.R:X2}{color.G:X2}{color.B:X2};" +
                    $"local type={(int)BarShapeType}\r\n",
                    $"_name=アニメーション効果\r\n" +
                    $"track0={AspectRate.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=縦横比@YMM4\r\n" +
                    $"param=\r\n",
                ];
        }

        /// <summary>
        /// Produces three effect blocks in either size mode. The first two configure the arrow
        /// geometry, arranged the same way as in CreateShapeItemExoFilter. The third block is
        /// identical in both branches: it draws the mask from the mask X, Y, Rotation and Blur.
        /// _disable is 0 when the mask is enabled and 1 otherwise, and isInverted is written as the
        /// literal true or false.
        /// </summary>
        public override IEnumerable<string> CreateMaskExoFilter(int keyFrameIndex, ExoOutputDescription desc, ShapeMaskExoOutputDescription shapeMaskParameters)
        {
            // The cast yields null for non-solid brushes, which is why the color falls back to
            // white.
            var brushSetting = (Brush.Parameter as SolidColorBrushParameter);
            var color = brushSetting?.Color ?? Colors.White;

            var fps = desc.VideoInfo.FPS;

            //「矢印マスク」「幅高さ」を固定で出すため
            return SizeMode == SizeMode.WidthHeight
                ? new string[]
                {
                    $"_name=アニメーション効果\r\n" +
                    $"track0={Width.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track1={Height.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track2={BarLength.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track3={BarThickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=矢印マスク（幅高さ）（設定1）@YMM4-2\r\n" +
                    $"param=" +
                    $"local color=0x{color.R:X2}{color.G:X2}{color.B:X2};" +
                    $"local type={(int)BarShapeType};\r\n",
                    $"_name=アニメーション効果\r\n" +
                    $"track0={Dent.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=矢印マスク（幅高さ）（設定2）@YMM4-2\r\n" +
                    $"param=\r\n",
                    $"_name=アニメーション効果\r\n" +
                    $"_disable={(shapeMaskParameters.IsEnabled ? 0 : 1)}\r\n" +
                    $"track0={shapeMaskParameters.X.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track1={shapeMaskParameters.Y.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track2={shapeMaskParameters.Rotation.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track3={shapeMaskParameters.Blur.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=矢印マスク（描画）@YMM4-2\r\n" +
                    $"param=" +
                    $"local isInverted={(shapeMaskParameters.IsInverted ? "true" : "false")}\r\n"
                }
                :
                new string[]
                {
                    $"_name=アニメーション効果\r\n" +
                    $"track0={Size.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track1={BarLength.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track2={BarThickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track3={Dent.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=矢印マスク（設定1）@YMM4\r\n" +
                    $"param=" +
                    $"local color=0x{color.R:X2}{color.G:X2}{color.B:X2};" +
                    $"local type={(int)BarShapeType}\r\n",
                    $"_name=アニメーション効果\r\n" +
                    $"track0={AspectRate.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=矢印マスク（設定2）@YMM4\r\n" +
                    $"param=\r\n",
                    $"_name=アニメーション効果\r\n" +
                    $"_disable={(shapeMaskParameters.IsEnabled ? 0 : 1)}\r\n" +
                    $"track0={shapeMaskParameters.X.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track1={shapeMaskParameters.Y.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track2={shapeMaskParameters.Rotation.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track3={shapeMaskParameters.Blur.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=矢印マスク（描画）@YMM4-2\r\n" +
                    $"param=" +
                    $"local isInverted={(shapeMaskParameters.IsInverted ? "true" : "false")}\r\n"
                };
        }

        /// <summary>
        /// A snapshot of the bar settings that is stored in and loaded from the SharedDataStore.
        /// Its Animation defaults match BarLength and BarThickness. Dent is not part of it.
        /// </summary>
        public class ArrowShapeParameterData
        {
            /// <summary>
            /// This property is get-only and is set only by the copying constructor, so an instance
            /// built without a source keeps the enum's default value.
            /// </summary>
            public ArrowBarShapeType ShapeType { get; }
            public Animation Length { get; } = new Animation(100, 0, 100000);
            public Animation Thickness { get; } = new Animation(50, 0, 100);

            /// <summary>
            /// Leaves both animations at their initial values and ShapeType at the enum default.
            /// </summary>
            public ArrowShapeParameterData() { }

            public ArrowShapeParameterData(ArrowShapeParameter from)
            {
                // Copies values rather than references, so later edits to the arrow do not change
                // a saved snapshot.
                Length.CopyFrom(from.BarLength);
                Thickness.CopyFrom(from.BarThickness);
                ShapeType = from.BarShapeType;
            }
        }
    }
}
