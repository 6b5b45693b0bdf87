/*
 * Describes a halftone shadow. The shadow group holds animated X, Y, Opacity, Angle and Blur
 * values plus the IsRotateAtCenter flag. The halftone group holds Layout, Color, KeepBrightness,
 * Distance, Size and Strength. GetAnimatables returns all eight Animation values for the base
 * class. CreateVideoEffect gives this object to the matching processor for rendering.
 * CreateExoVideoFilters yields two exo filter blocks: the first carries the offset, opacity and
 * blur tracks, and the second carries the halftone tracks, the angle and every non-animated
 * setting.
 */
using System.ComponentModel;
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
	/// ハーフトーン陰の<see cref="VideoEffectBase"/>実装です。
	/// </summary>
	[VideoEffect(nameof(Texts.HalfToneShadowEffectName), [VideoEffectCategories.Decoration], ["ハーフトーン陰", "halftone shadow"], false, IsAviUtlSupported = false, ResourceType = typeof(Texts))]
	public class HalfToneShadowEffect : VideoEffectBase
	{
		/// <summary>
		/// エフェクト名を取得します。
		/// </summary>
		public override string Label
		{
			// Only the name and the color make up the label, so keyframed values never change its
			// text.
			get
			{
				// Each channel is printed as two uppercase hex digits with alpha omitted, so R=16,
				// G=32, B=48 gives #102030.
				return $"{Texts.HalfToneShadowEffectName} #{Color.R:X2}{Color.G:X2}{Color.B:X2}";
			}
		}

		/// <summary>
		/// ハーフトーンの配置を取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneShadowEffectHalfToneGroupName), Name = nameof(Texts.HalfToneShadowEffectLayoutName), Description = nameof(Texts.HalfToneEffectLayoutDesc), Order = 100, ResourceType = typeof(Texts))]
		[EnumComboBox]
		public HalfToneLayout Layout
		{
			get => layout;
			// Layout is not shown in the label, so it goes through Set without the extra Label
			// name.
			set => Set(ref layout, value);
		}
		/// <summary>
		/// Rhombus is the starting layout.
		/// </summary>
		private HalfToneLayout layout = HalfToneLayout.Rhombus;

		/// <summary>
		/// ハーフトーンの色を取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneShadowEffectHalfToneGroupName), Name = nameof(Texts.HalfToneShadowEffectColorName), Description = nameof(Texts.HalfToneShadowEffectColorDesc), Order = 100, ResourceType = typeof(Texts))]
		[ColorPicker]
		public System.Windows.Media.Color Color
		{
			get => color;
			// nameof(Label) is passed since the label consists of the name and this color.
			set => Set(ref color, value, nameof(Label));
		}
		/// <summary>
		/// Starts white, which both the label and the export show as FFFFFF.
		/// </summary>
		private System.Windows.Media.Color color = System.Windows.Media.Colors.White;

		/// <summary>
		/// 明るさをそのまま保持するかどうかを取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneShadowEffectHalfToneGroupName), Name = nameof(Texts.HalfToneShadowEffectKeepBrightnessName), Description = nameof(Texts.HalfToneShadowEffectKeepBrightnessDesc), Order = 100, ResourceType = typeof(Texts))]
		[ToggleSlider]
		[DefaultValue(false)]
		public bool KeepBrightness
		{
			get => keepBrightness;
			// Stored through Set without a Label name. Export writes this flag as keepBrightness=1
			// or 0 in the second block.
			set => Set(ref keepBrightness, value);
		}
		/// <summary>
		/// The initial false matches the DefaultValue(false) attribute on the property.
		/// </summary>
		private bool keepBrightness = false;

		/// <summary>
		/// 中心を軸に回転するかどうかを取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneShadowGroupName), Name = nameof(Texts.HalfToneShadowEffectIsRotateAtCenterName), Description = nameof(Texts.HalfToneShadowEffectIsRotateAtCenterDesc), Order = 100, ResourceType = typeof(Texts))]
		[ToggleSlider]
		[DefaultValue(false)]
		public bool IsRotateAtCenter
		{
			get => isRotateAtCenter;
			// Like KeepBrightness, this is a plain flag that is not animated, and export writes it
			// as 1 or 0 in the second block.
			set => Set(ref isRotateAtCenter, value);
		}
		/// <summary>
		/// Starts false, matching its DefaultValue attribute.
		/// </summary>
		private bool isRotateAtCenter = false;

		/// <summary>
		/// Getter / Setterからアニメーション可能な値の一覧を返します。
		/// </summary>
		/// <returns>アニメーション可能な値の一覧。</returns>
		protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y, Opacity, Blur, Distance, Size, Strength, Angle];

		/// <summary>
		/// 対象の<see cref="IEffectDescription"/>からシリアル化用の一時オブジェクトを作成します。
		/// </summary>
		/// <param name="keyFrameIndex">キーフレーム番号。</param>
		/// <param name="exoOutputDescription">保存先情報。</param>
		/// <returns>シリアル化用オブジェクト</returns>
		public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
		{
			// The frame rate is read once and used for all eight tracks across both blocks.
			var fps = exoOutputDescription.VideoInfo.FPS;
			// The first block puts the X and Y offsets on track0 and track1, Opacity on track2 and
			// Blur on track3, each in F2 format, with an empty param line. Its _disable is 0 when
			// IsEnabled is true and 1 otherwise.
			yield return
				$"_name=アニメーション効果\r\n" +
				$"_disable={(IsEnabled ? 0 : 1)}\r\n" +
				$"track0={X.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"track1={Y.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"track2={Opacity.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"track3={Blur.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"name=網点影（設定）@YMM4-未実装\r\n" +
				$"param=\r\n"
				;

			// The second block puts Distance, Size, Strength and Angle on track0 to track3. Its
			// param line gives the color as 0xRRGGBB, the layout number, then both flags as 1 or
			// 0. With KeepBrightness on and IsRotateAtCenter off, the flags read keepBrightness=1;
			// and isRotateAtCenter=0;. It shares the first block's _disable value.
			yield return
				$"_name=アニメーション効果\r\n" +
				$"_disable={(IsEnabled ? 0 : 1)}\r\n" +
				$"track0={Distance.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"track1={Size.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"track2={Strength.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"track3={Angle.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"name=網点影（描画）@YMM4-未実装\r\n" +
				$"param=" +
				$"color=0x{color.R:X2}{color.G:X2}{color.B:X2};" +
				$"local layout={(int)Layout};" +
				$"local keepBrightness={(keepBrightness ? 1 : 0)};" +
				$"local isRotateAtCenter={(IsRotateAtCenter ? 1 : 0)};" +
				$"\r\n"
				;
		}

		/// <summary>
		/// 対象の<see cref="IGraphicsDevicesAndContext"/>からエフェクト処理を作成します。
		/// </summary>
		/// <param name="devices">エフェクト処理に使用する<see cref="IGraphicsDevicesAndContext"/>。</param>
		/// <returns><see cref="IGraphicsDevicesAndContext"/>から生成したエフェクト処理。</returns>
		public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
		{
			// Each call returns a new processor built from the devices and this effect object
			// itself.
			return new Player.Video.Effects.HalfToneShadowEffect(devices, this);
		}

		/// <summary>
		/// 横方向の影ズレ（px）を取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneShadowGroupName), Name = nameof(Texts.HalfToneShadowEffectXName), Description = nameof(Texts.HalfToneShadowEffectXDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "px", -100, 100)]
		public Animation X { get; } = new Animation(0, -100000, 100000);

		/// <summary>
		/// 縦方向の影ズレ（px）を取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneShadowGroupName), Name = nameof(Texts.HalfToneShadowEffectYName), Description = nameof(Texts.HalfToneShadowEffectYDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "px", -100, 100)]
		public Animation Y { get; } = new Animation(0, -100000, 100000);

		/// <summary>
		/// 影の不透明度（%）を取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneShadowGroupName), Name = nameof(Texts.HalfToneShadowEffectOpacityName), Description = nameof(Texts.HalfToneShadowEffectOpacityDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "%", 0, 100)]
		public Animation Opacity { get; } = new Animation(100, 0, 100);

		/// <summary>
		/// パターン角度（°）を取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneShadowGroupName), Name = nameof(Texts.HalfToneShadowEffectAngleName), Description = nameof(Texts.HalfToneShadowEffectAngleDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "°", -360, 360)]
		public Animation Angle { get; } = new Animation(0, -100000, 100000);

		/// <summary>
		/// ぼかしの強さを取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneShadowGroupName), Name = nameof(Texts.HalfToneShadowEffectBlurName), Description = nameof(Texts.HalfToneShadowEffectBlurDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "px", 0, 10)]
		public Animation Blur { get; } = new Animation(3, 0, 250);

		/// <summary>
		/// ハーフトーンクラスター間の間隔を取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneShadowEffectHalfToneGroupName), Name = nameof(Texts.HalfToneShadowEffectDistanceName), Description = nameof(Texts.HalfToneShadowEffectDistanceDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "px", 0.1, 50)]
		public Animation Distance { get; } = new Animation(5, 0.1, 500);

		/// <summary>
		/// ハーフトーンクラスターのサイズを取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneShadowEffectHalfToneGroupName), Name = nameof(Texts.HalfToneShadowEffectSizeName), Description = nameof(Texts.HalfToneShadowEffectSizeDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "%", 0, 100)]
		public Animation Size { get; } = new Animation(100, 0, 100);

		/// <summary>
		/// ハーフトーン効果の強さを取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneShadowEffectHalfToneGroupName), Name = nameof(Texts.HalfToneShadowEffectStrengthName), Description = nameof(Texts.HalfToneShadowEffectStrengthDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "%", 0, 100)]
		public Animation Strength { get; } = new Animation(100, 0, 100);
	}
}
