/*
 * Describes a halftone outline effect with two groups of settings, split by the GroupName in each
 * Display attribute. The outline group holds IsOutlineOnly, StrokeThickness, Opacity and Blur. The
 * halftone group holds Layout, Color, Distance, Size and Strength. GetAnimatables lists all six
 * Animation values. Rendering goes through the processor built in CreateVideoEffect, which
 * receives this object. Export spreads the settings over two exo filter blocks, with outline
 * values first and halftone values second.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
	/// <summary>
	/// ハーフトーン縁取りの<see cref="VideoEffectBase"/>実装です。
	/// </summary>
	[VideoEffect(nameof(Texts.HalfToneOutlineEffectName), [VideoEffectCategories.Decoration], ["ハーフトーン縁取り", "half tone outline"], IsAviUtlSupported = false, ResourceType = typeof(Texts))]
	public class HalfToneOutlineEffect : VideoEffectBase
	{
		/// <summary>
		/// エフェクト名を取得します。
		/// </summary>
		public override string Label
		{
			// Shows the name, the color and the rounded Distance and Size; none of the outline
			// group's values appear in the label.
			get
			{
				// For a Color of R=0, G=255, B=0, a Distance of 15 and a Size of 100, the label
				// reads the name followed by #00FF00, 15px, 100%; alpha is never included.
				return $"{Texts.HalfToneOutlineEffectName} #{Color.R:X2}{Color.G:X2}{Color.B:X2}, {Distance.GetValue(0, 1, 30):F0}px, {Size.GetValue(0, 1, 30):F0}%";
			}
		}

		/// <summary>
		/// 縁取りのみを描画するかどうかを取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneOutlineEffectOutlineGroupName), Name = nameof(Texts.HalfToneOutlineEffectIsOutlineOnlyName), Description = nameof(Texts.HalfToneOutlineEffectIsOutlineOnlyDesc), Order = 100, ResourceType = typeof(Texts))]
		[ToggleSlider]
		public bool IsOutlineOnly
		{
			get => isOutlineOnly;
			// Like the Color setter, passes nameof(Label) to Set in addition to storing the flag.
			set => Set(ref isOutlineOnly, value, nameof(Label));
		}
		/// <summary>
		/// Starts false, which export writes as isOutlineOnly=0 in the second block.
		/// </summary>
		private bool isOutlineOnly = false;

		/// <summary>
		/// ハーフトーンの配置を取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneOutlineEffectHalfToneGroupName), Name = nameof(Texts.HalfToneOutlineEffectLayoutName), Description = nameof(Texts.HalfToneEffectLayoutDesc), Order = 100, ResourceType = typeof(Texts))]
		[EnumComboBox]
		public HalfToneLayout Layout
		{
			get => layout;
			// Layout is a plain field rather than an Animation, so it holds one value for the
			// whole item and is exported as its integer enum value.
			set => Set(ref layout, value);
		}
		/// <summary>
		/// Rhombus is the starting layout.
		/// </summary>
		private HalfToneLayout layout = HalfToneLayout.Rhombus;

		/// <summary>
		/// ハーフトーンの色を取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneOutlineEffectHalfToneGroupName), Name = nameof(Texts.HalfToneOutlineEffectColorName), Description = nameof(Texts.HalfToneOutlineEffectColorDesc), Order = 100, ResourceType = typeof(Texts))]
		[ColorPicker]
		public System.Windows.Media.Color Color
		{
			get => color;
			// nameof(Label) is passed because the label text shows this color.
			set => Set(ref color, value, nameof(Label));
		}
		/// <summary>
		/// The color type is named in full because this file does not import System.Windows.Media;
		/// the starting value is white, printed as FFFFFF.
		/// </summary>
		private System.Windows.Media.Color color = System.Windows.Media.Colors.White;

		/// <summary>
		/// 対象の<see cref="IEffectDescription"/>からシリアル化用の一時オブジェクトを作成します。
		/// </summary>
		/// <param name="keyFrameIndex">キーフレーム番号。</param>
		/// <param name="exoOutputDescription">保存先情報。</param>
		/// <returns>シリアル化用オブジェクト</returns>
		public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
		{
			// The frame rate is read once and shared by the tracks of both blocks.
			var fps = exoOutputDescription.VideoInfo.FPS;
			// The first block puts StrokeThickness, Opacity and Blur on track0 to track2 in F2
			// format, with an empty param line. Its _disable follows IsEnabled exactly as the
			// second block's does, so the two blocks are always enabled or disabled together.
			yield return
				$"_name=アニメーション効果\r\n" +
				$"_disable={(IsEnabled ? 0 : 1)}\r\n" +
				$"track0={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"track1={Opacity.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"track2={Blur.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"name=網点縁取り（設定）@YMM4-未実装\r\n" +
				$"param=\r\n"
				;

			// The second block puts Distance, Size and Strength on track0 to track2. Its param
			// line lists the color as 0xRRGGBB, the layout number, and IsOutlineOnly as 1 or 0.
			// Because the method is an iterator, this string is built only when the caller asks
			// for the second item.
			yield return
				$"_name=アニメーション効果\r\n" +
				$"_disable={(IsEnabled ? 0 : 1)}\r\n" +
				$"track0={Distance.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"track1={Size.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"track2={Strength.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"name=網点縁取り（描画）@YMM4-未実装\r\n" +
				$"param=" +
				$"color=0x{color.R:X2}{color.G:X2}{color.B:X2};" +
				$"local layout={(int)Layout};" +
				$"local isOutlineOnly={(IsOutlineOnly ? 1 : 0)};" +
				$"\r\n"
				;
		}

		/// <summary>
		/// Getter / Setterからアニメーション可能な値の一覧を返します。
		/// </summary>
		/// <returns>アニメーション可能な値の一覧。</returns>
		protected override IEnumerable<IAnimatable> GetAnimatables() => [StrokeThickness, Opacity, Blur, Distance, Size, Strength];

		/// <summary>
		/// 対象の<see cref="IGraphicsDevicesAndContext"/>からエフェクト処理を作成します。
		/// </summary>
		/// <param name="devices">エフェクト処理に使用する<see cref="IGraphicsDevicesAndContext"/>。</param>
		/// <returns><see cref="IGraphicsDevicesAndContext"/>から生成したエフェクト処理。</returns>
		public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
		{
			// Each call builds a new processor from the devices and this object itself.
			return new Player.Video.Effects.HalfToneOutlineEffect(devices, this);
		}

		/// <summary>
		/// 縁取りの太さ（px）を取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneOutlineEffectOutlineGroupName), Name = nameof(Texts.HalfToneOutlineEffectStrokeThicknessName), Description = nameof(Texts.HalfToneOutlineEffectStrokeThicknessDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "px", 0, 10)]
		public Animation StrokeThickness { get; } = new Animation(20, 0, 500);

		/// <summary>
		/// 縁取りの不透明度（%）を取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneOutlineEffectOutlineGroupName), Name = nameof(Texts.HalfToneOutlineEffectOpacityName), Description = nameof(Texts.HalfToneOutlineEffectOpacityDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "%", 0, 100)]
		public Animation Opacity { get; } = new Animation(100, 0, 100);

		/// <summary>
		/// 縁取りのブラー（px）を取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneOutlineEffectOutlineGroupName), Name = nameof(Texts.HalfToneOutlineEffectBlurName), Description = nameof(Texts.HalfToneOutlineEffectBlurDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "px", 0, 5)]
		public Animation Blur { get; } = new Animation(10, 0, 1000);

		/// <summary>
		/// ハーフトーンクラスター間の間隔を取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneOutlineEffectHalfToneGroupName), Name = nameof(Texts.HalfToneOutlineEffectDistanceName), Description = nameof(Texts.HalfToneOutlineEffectDistanceDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "px", 0.1, 50)]
		public Animation Distance { get; } = new Animation(15, 0.1, 500);

		/// <summary>
		/// ハーフトーンクラスターのサイズを取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneOutlineEffectHalfToneGroupName), Name = nameof(Texts.HalfToneOutlineEffectSizeName), Description = nameof(Texts.HalfToneOutlineEffectSizeDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "%", 0, 100)]
		public Animation Size { get; } = new Animation(100, 0, 100);

		/// <summary>
		/// ハーフトーン効果の強さを取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneOutlineEffectHalfToneGroupName), Name = nameof(Texts.HalfToneOutlineEffectStrengthName), Description = nameof(Texts.HalfToneOutlineEffectStrengthDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "%", 0, 100)]
		public Animation Strength { get; } = new Animation(0, 0, 100);
	}
}
