/*
 * Holds the settings of a halftone border blur: a layout choice kept in a plain field, plus four
 * animated values (Blur, Distance, Size, Strength) that GetAnimatables hands to the base class.
 * The Display, slider and combo box attributes describe how each setting appears in the property
 * editor. For playback, CreateVideoEffect passes this object to the processor class of the same
 * name under Player.Video.Effects. For export, CreateExoVideoFilters turns the same values into
 * one exo filter block.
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
	/// ハーフトーン境界ぼかしの<see cref="VideoEffectBase"/>実装です。
	/// </summary>
	[VideoEffect(nameof(Texts.HalfToneBorderBlurEffectName), [VideoEffectCategories.Decoration], ["ハーフトーン境界ぼかし", "halftone border blur"], false, IsAviUtlSupported = false, ResourceType = typeof(Texts))]
	internal class HalfToneBorderBlurEffect : VideoEffectBase
	{
		/// <summary>
		/// エフェクト名を取得します。
		/// </summary>
		public override string Label
		{
			// Builds the label from the localized effect name and the Blur value only, so changing
			// Layout, Distance, Size or Strength leaves the label text unchanged.
			get
			{
				// Blur is evaluated with the arguments (0, 1, 30) and formatted with F0, so a Blur
				// of 10.4 appears as the name followed by 10.
				return $"{Texts.HalfToneBorderBlurEffectName} {Blur.GetValue(0, 1, 30):F0}";
			}
		}

		/// <summary>
		/// ハーフトーン境界ぼかしの配置を取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneBorderBlurEffectName), Name = nameof(Texts.HalfToneBorderBlurEffectLayoutName), Description = nameof(Texts.HalfToneBorderBlurEffectLayoutDesc), Order = 100, ResourceType = typeof(Texts))]
		[EnumComboBox]
		public HalfToneLayout Layout
		{
			get => layout;
			// Layout is a plain field rather than an Animation, so it holds one value for the
			// whole item, is absent from GetAnimatables and is exported as its integer enum value.
			set => Set(ref layout, value);
		}
		/// <summary>
		/// Rhombus is the starting layout for a new instance.
		/// </summary>
		private HalfToneLayout layout = HalfToneLayout.Rhombus;

		/// <summary>
		/// 対象の<see cref="IEffectDescription"/>からシリアル化用の一時オブジェクトを作成します。
		/// </summary>
		/// <param name="keyFrameIndex">キーフレーム番号。</param>
		/// <param name="exoOutputDescription">保存先情報。</param>
		/// <returns>シリアル化用オブジェクト</returns>
		public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
		{
			// The output frame rate is read once and passed to every track conversion below, so
			// all four tracks use the same rate.
			var fps = exoOutputDescription.VideoInfo.FPS;
			// Emits a single filter block whose lines end in CR LF. _disable is 0 when IsEnabled
			// is true and 1 otherwise. track0 to track3 carry Blur, Distance, Size and Strength in
			// F2 format. The param line holds the layout number followed by a semicolon.
			yield return
				$"_name=アニメーション効果\r\n" +
				$"_disable={(IsEnabled ? 0 : 1)}\r\n" +
				$"track0={Blur.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"track1={Distance.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"track2={Size.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"track3={Strength.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"name=網点境界ぼかし@YMM4-未実装\r\n" +
				$"param=" +
				$"local layout={(int)Layout};" +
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
			// Each call builds a new processor and gives it the devices and this effect object
			// itself, not a copy of its values.
			return new Player.Video.Effects.HalfToneBorderBlurEffect(devices, this);
		}

		/// <summary>
		/// Getter / Setterからアニメーション可能な値の一覧を返します。
		/// </summary>
		/// <returns>アニメーション可能な値の一覧。</returns>
		protected override IEnumerable<IAnimatable> GetAnimatables() => [Blur, Distance, Size, Strength];

		/// <summary>
		/// ぼかしの強さを取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneBorderBlurEffectName), Name = nameof(Texts.HalfToneBorderBlurEffectBlurName), Description = nameof(Texts.HalfToneBorderBlurEffectBlurDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "", 0, 50)]
		public Animation Blur { get; } = new Animation(10, 0, 250);

		/// <summary>
		/// ハーフトーンクラスター間の間隔を取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneBorderBlurEffectName), Name = nameof(Texts.HalfToneBorderBlurEffectDistanceName), Description = nameof(Texts.HalfToneBorderBlurEffectDistanceDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "px", 0.1, 50)]
		public Animation Distance { get; } = new Animation(5, 0.1, 500);

		/// <summary>
		/// ハーフトーンクラスターのサイズを取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneBorderBlurEffectName), Name = nameof(Texts.HalfToneBorderBlurEffectSizeName), Description = nameof(Texts.HalfToneBorderBlurEffectSizeDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "%", 0, 100)]
		public Animation Size { get; } = new Animation(100, 0, 100);

		/// <summary>
		/// ハーフトーン効果の強さを取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneBorderBlurEffectName), Name = nameof(Texts.HalfToneBorderBlurEffectStrengthName), Description = nameof(Texts.HalfToneBorderBlurEffectStrengthDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "%", 0, 100)]
		public Animation Strength { get; } = new Animation(100, 0, 100);
	}
}
