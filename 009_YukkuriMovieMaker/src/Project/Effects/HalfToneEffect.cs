/*
 * Describes a halftone filter through a layout, a color and three animated values (Distance, Size,
 * Strength), which GetAnimatables exposes to the base class. The attributes tell the property
 * editor how to show each setting. CreateVideoEffect hands this object to the matching processor
 * in Player.Video.Effects for rendering. CreateExoVideoFilters writes the same settings as one exo
 * filter block.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
	/// <summary>
	/// ハーフトーンの<see cref="VideoEffectBase"/>実装です。
	/// 画像にハーフトーン（網点）網掛け処理を適用します。
	/// </summary>
	[VideoEffect(nameof(Texts.HalfToneEffectName), [VideoEffectCategories.Filtering], ["ハーフトーン", "half tone"], IsAviUtlSupported = false, ResourceType = typeof(Texts))]
	public class HalfToneEffect : VideoEffectBase
	{
		/// <summary>
		/// エフェクト名を取得します。
		/// </summary>
		public override string Label
		{
			// Combines the localized name, the color as #RRGGBB and the Distance and Size values
			// rounded by F0.
			get
			{
				// Each channel is printed as two uppercase hex digits and alpha is left out. With
				// a white color, a Distance of 5 and a Size of 100, the label reads the name
				// followed by #FFFFFF, 5px, 100%.
				return $"{Texts.HalfToneEffectName} #{Color.R:X2}{Color.G:X2}{Color.B:X2}, {Distance.GetValue(0, 1, 30):F0}px, {Size.GetValue(0, 1, 30):F0}%";
			}
		}

		/// <summary>
		/// ハーフトーンの配置を取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneEffectName), Name = nameof(Texts.HalfToneEffectLayoutName), Description = nameof(Texts.HalfToneEffectLayoutDesc), Order = 100, ResourceType = typeof(Texts))]
		[EnumComboBox]
		public HalfToneLayout Layout
		{
			get => layout;
			// Layout is not part of the label, so unlike the Color setter no extra property name
			// is passed to Set.
			set => Set(ref layout, value);
		}
		private HalfToneLayout layout = HalfToneLayout.Rhombus;

		/// <summary>
		/// ハーフトーンの色を取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneEffectName), Name = nameof(Texts.HalfToneEffectColorName), Description = nameof(Texts.HalfToneEffectColorDesc), Order = 100, ResourceType = typeof(Texts))]
		[ColorPicker]
		public Color Color
		{
			get => color;
			// The extra nameof(Label) argument ties a color change to Label, whose text includes
			// the color.
			set => Set(ref color, value, nameof(Label));
		}
		/// <summary>
		/// White is the starting color, so the label and the exported color both begin as FFFFFF.
		/// </summary>
		private Color color = Colors.White;

		/// <summary>
		/// 対象の<see cref="IEffectDescription"/>からシリアル化用の一時オブジェクトを作成します。
		/// </summary>
		/// <param name="keyFrameIndex">キーフレーム番号。</param>
		/// <param name="exoOutputDescription">保存先情報。</param>
		/// <returns>シリアル化用オブジェクト</returns>
		public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
		{
			// The frame rate is read once and shared by all three track conversions.
			var fps = exoOutputDescription.VideoInfo.FPS;
			// Produces one filter block: Distance, Size and Strength fill track0 to track2 in F2
			// format. The param line carries the color as 0xRRGGBB and the layout number, each
			// ending in a semicolon. For R=255, G=128, B=0 the entry is color=0xFF8000;, and alpha
			// is not written.
			yield return
				$"_name=アニメーション効果\r\n" +
				$"_disable={(IsEnabled ? 0 : 1)}\r\n" +
				$"track0={Distance.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"track1={Size.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"track2={Strength.ToExoString(keyFrameIndex, "F2", fps, null)}\r\n" +
				$"name=網点@YMM4-未実装\r\n" +
				$"param=" +
				$"color=0x{color.R:X2}{color.G:X2}{color.B:X2};" +
				$"local layout={(int)Layout};" +
				$"\r\n"
				;
		}

		/// <summary>
		/// Getter / Setterからアニメーション可能な値の一覧を返します。
		/// </summary>
		/// <returns>アニメーション可能な値の一覧。</returns>
		protected override IEnumerable<IAnimatable> GetAnimatables() => [Distance, Size, Strength];

		/// <summary>
		/// 対象の<see cref="IGraphicsDevicesAndContext"/>からエフェクト処理を作成します。
		/// </summary>
		/// <param name="devices">エフェクト処理に使用する<see cref="IGraphicsDevicesAndContext"/>。</param>
		/// <returns><see cref="IGraphicsDevicesAndContext"/>から生成したエフェクト処理。</returns>
		public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
		{
			// Each call returns a new processor built from the devices and this effect object.
			return new Player.Video.Effects.HalfToneEffect(devices, this);
		}

		/// <summary>
		/// ハーフトーンドットの間隔を取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneEffectName), Name = nameof(Texts.HalfToneEffectDistanceName), Description = nameof(Texts.HalfToneEffectDistanceDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "px", 0.1, 50)]
		public Animation Distance { get; } = new Animation(5, 0.1, 500);

		/// <summary>
		/// ハーフトーンドットのサイズを取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneEffectName), Name = nameof(Texts.HalfToneEffectSizeName), Description = nameof(Texts.HalfToneEffectSizeDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "%", 0, 100)]
		public Animation Size { get; } = new Animation(100, 0, 100);

		/// <summary>
		/// ハーフトーンの強さを取得または設定します。
		/// </summary>
		[Display(GroupName = nameof(Texts.HalfToneEffectName), Name = nameof(Texts.HalfToneEffectStrengthName), Description = nameof(Texts.HalfToneEffectStrengthDesc), Order = 100, ResourceType = typeof(Texts))]
		[AnimationSlider("F1", "%", 0, 100)]
		public Animation Strength { get; } = new Animation(100, 0, 100);
	}
}
