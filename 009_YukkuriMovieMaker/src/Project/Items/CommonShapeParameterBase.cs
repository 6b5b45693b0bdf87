/*
 * Shared base for shapes identified by a ShapeType value. It adds an animatable corner Round to
 * the size and aspect settings. The shape type is fixed in the constructor and is then written as
 * the type or figure index in both exo methods. Round takes part in hashing and in the animatable
 * list, and it is saved to and loaded from the SharedDataStore through a private snapshot class.
 * The base's data is always handled first.
 */
using System;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin.Brush;
using System.Windows.Media;
using YukkuriMovieMaker.Resources.Localization;
using System.Reflection;
using System.Drawing;
using YukkuriMovieMaker.Settings;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Linq;

namespace YukkuriMovieMaker.Project.Items
{
    public abstract class CommonShapeParameterBase : SizeAndAspectShapeParameterBase
    {
        /// <summary>
        /// Set once in the constructor. It supplies the type and figure numbers in the exo output
        /// and the field name that GetShapeName looks up.
        /// </summary>
        readonly ShapeType shapeType;
        /// <summary>
        /// Declared virtual so that a derived shape such as the circle can change its attributes.
        /// </summary>
        [Display(Name = nameof(Texts.CommonShapeParameterBaseStrokeRoundName), Description = nameof(Texts.CommonShapeParameterBaseStrokeRoundDesc), ResourceType = typeof(Texts), Order = 31)]
        [AnimationSlider("F1", "px", 0, 50)]
        [YMM4Only]
        public virtual Animation Round { get; } = new Animation(0, 0, 100000);

        public CommonShapeParameterBase(ShapeType shapeType, SharedDataStore? sharedData = null) : base(sharedData)
        {
            // Any value whose integer is above 6 is rejected, so passing 7 throws
            // NotSupportedException before the field is set.
            if ((int)shapeType > 6) throw new NotSupportedException();
            this.shapeType = shapeType;
        }

        /// <summary>
        /// In WidthHeight mode this returns a text block holding the hex-encoded display name of
        /// the shape, followed by one effect. That effect has Width, Height and StrokeThickness
        /// tracks (F2), the color as 0xRRGGBB and the figure index. Otherwise it returns a single
        /// shape block: Size and StrokeThickness with F0, AspectRate with F2, the integer type, and
        /// the color as six hex digits without a prefix. A brush that is not a solid color exports
        /// as white.
        /// </summary>
        public override IEnumerable<string> CreateShapeItemExoFilter(int keyFrameIndex, ExoOutputDescription desc)
        {
            var color = (Brush.Parameter as SolidColorBrushParameter)?.Color ?? Colors.White;
            var fps = desc.VideoInfo.FPS;

            //「図形」「幅高さ」を固定で出すため
            return SizeMode == SizeMode.WidthHeight
                ?
                [
                    "_name=テキスト\r\n" +
                    "text=" + ExoHelper.GetExoHexString(GetShapeName()),
                    $"_name=アニメーション効果\r\n" +
                    $"track0={Width.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track1={Height.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track2={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=図形@YMM4-2\r\n" +
                    $"param=" +
                    $"local color=0x{color.R:X2}{color.G:X2}{color.B:X2};" +
                    $"local figure={(int)shapeType};"
                ]
                :
                [
                    $"_name=図形\r\n" +
                    $"サイズ={Size.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                    $"縦横比={AspectRate.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"ライン幅={StrokeThickness.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                    $"type={(int)shapeType}\r\n" +
                    $"color={color.R:X2}{color.G:X2}{color.B:X2}\r\n" +
                    $"name=\r\n"
                ];
        }

        /// <summary>
        /// Writes one mask block whose size and aspect come from this shape, while position,
        /// rotation, blur, enabled state and inversion come from shapeMaskParameters.
        /// </summary>
        public override IEnumerable<string> CreateMaskExoFilter(int keyFrameIndex, ExoOutputDescription desc, ShapeMaskExoOutputDescription shapeMaskParameters)
        {
            var fps = desc.VideoInfo.FPS;
            return new string[]
            {
                $"_name=マスク\r\n" +
                $"_disable={(shapeMaskParameters.IsEnabled ? 0 : 1)}\r\n" +
                $"X={shapeMaskParameters.X.ToExoString(keyFrameIndex, "F1", fps)}\r\n" +
                $"Y={shapeMaskParameters.Y.ToExoString(keyFrameIndex, "F1", fps)}\r\n" +
                $"回転={shapeMaskParameters.Rotation.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"サイズ={Size.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                $"縦横比={AspectRate.ToExoString(keyFrameIndex, "F1", fps)}\r\n" +
                $"ぼかし={shapeMaskParameters.Blur.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                $"マスクの反転={(shapeMaskParameters.IsInverted ? 1 : 0):F0}\r\n" +
                $"元のサイズに合わせる=0\r\n" +
                $"type={((int)shapeType <= 6 ? (int)shapeType : 2):F0}\r\n" +
                $"name=\r\n" +
                $"mode=0\r\n"
            };
        }


        /// <summary>
        /// Looks up the ShapeType field that matches the current value and returns the localized
        /// name from its DisplayAttribute. The null-forgiving operators mean that a value without a
        /// named field or without that attribute throws NullReferenceException.
        /// </summary>
        string GetShapeName()
        {
            return typeof(ShapeType).GetField(shapeType.ToString())!.GetCustomAttribute<DisplayAttribute>()!.GetName();
        }
        public override HashCode ToParameterHashCode(int frame, int totalFrame, int fps)
        {
            var value = base.ToParameterHashCode(frame, totalFrame, fps);
            // Adds Round's value at this frame, so a change in the animated corner radius changes
            // the hash.
            value.Add(Round.GetValue(frame, totalFrame, fps));
            return value;
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            return base.GetAnimatables().Concat([Round]);
        }

        protected override void SaveSharedData(SharedDataStore storage)
        {
            base.SaveSharedData(storage);
            // Saved after the base data, and read back in the same order by LoadSharedData.
            storage.Save(new CommonShapeParameterSharedData(this));
        }

        protected override void LoadSharedData(SharedDataStore sharedData)
        {
            base.LoadSharedData(sharedData);
            var data = sharedData.Load<CommonShapeParameterSharedData>();
            // When no snapshot exists, Round keeps its current value.
            if (data is null) return;
            data.CopyTo(this);
        }

        /// <summary>
        /// Holds a copy of Round only. CopyTo writes it back into the existing Animation of the
        /// target.
        /// </summary>
        class CommonShapeParameterSharedData
        {
            public Animation Round { get; } = new Animation(0, 0, 100000);

            public CommonShapeParameterSharedData(CommonShapeParameterBase param)
            {
                Round.CopyFrom(param.Round);
            }

            public void CopyTo(CommonShapeParameterBase param)
            {
                param.Round.CopyFrom(Round);
            }
        }
    }
}
