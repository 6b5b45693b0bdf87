/*
 * Holds the settings for a noise-filled brush and defines the plugin that creates it. The settings
 * are two colors, a noise type, a type-specific noise parameter object and two toggles.
 * CreateBrush passes the whole parameter object to a NoiseBrushSource. The noise type and the
 * parameter object are kept in step only around an edit: BeginEdit records the type, and
 * EndEditAsync asks NoiseParameterFactory for a replacement when the type has changed. Setting
 * NoiseType outside a BeginEdit/EndEditAsync pair leaves NoiseParameter unchanged.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Effects;
using YukkuriMovieMaker.Project.Effects.NoiseParameters;
using YukkuriMovieMaker.Resources;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Brush
{
    class NoiseBrushParameter : BrushParameterBase
    {
        /// <summary>
        /// Starts as a fractal parameter to match the default Fractal noiseType; nothing but an
        /// edit brings these two fields back into agreement.
        /// </summary>
        NoiseParameterBase noiseParameter = new FractalNoiseParameter();
        Color color1 = Colors.White;
        Color color2 = Colors.Black;
        NoiseType noiseType = NoiseType.Fractal;
        bool isColor;
        bool isUniqueSeed = false;
        /// <summary>
        /// NoiseType as recorded by BeginEdit; EndEditAsync compares against it, so it is only
        /// meaningful after BeginEdit has run.
        /// </summary>
        NoiseType oldParameterType;

        [Display(Name = $"{nameof(Texts.NoiseBrushParameterNoiseTypeName)}", Description = $"{nameof(Texts.NoiseBrushParameterNoiseTypeDesc)}", ResourceType = typeof(Texts))]
        [EnumComboBox]
        public NoiseType NoiseType
        {
            get => this.noiseType;
            set => this.Set(ref this.noiseType, value);
        }

        [Display(AutoGenerateField = true)]
        public NoiseParameterBase NoiseParameter
        {
            get => this.noiseParameter;
            set => this.Set(ref this.noiseParameter, value);
        }

        [Display(Name = $"{nameof(Texts.NoiseBrushParameterColor1Name)}", Description = $"{nameof(Texts.NoiseBrushParameterColor1Desc)}", Order = 0, ResourceType = typeof(Texts))]
        [ColorPicker]
        public Color Color1
        {
            get => this.color1;
            set => this.Set(ref this.color1, value);
        }

        [Display(Name = $"{nameof(Texts.NoiseBrushParameterColor2Name)}", Description = $"{nameof(Texts.NoiseBrushParameterColor2Desc)}", Order = 0, ResourceType = typeof(Texts))]
        [ColorPicker]
        public Color Color2
        {
            get => this.color2;
            set => this.Set(ref this.color2, value);
        }

        [Display(Name = $"{nameof(Texts.NoiseBrushParameterIsColorName)}", Description = $"{nameof(Texts.NoiseBrushParameterIsColorDesc)}", Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsColor
        {
            get => this.isColor;
            set => this.Set(ref this.isColor, value);
        }

        [Display(Name = $"{nameof(Texts.NoiseBrushParameterIsUniqueSeedName)}", Description = $"{nameof(Texts.NoiseBrushParameterIsUniqueSeedDesc)}", Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsUniqueSeed
        {
            get => this.isUniqueSeed;
            set => this.Set(ref this.isUniqueSeed, value);
        }

        public override IBrushSource CreateBrush(IGraphicsDevicesAndContext devices)
        {
            return new NoiseBrushSource(devices, this);
        }

        /// <summary>
        /// Only the noise parameter is listed as animatable; the colors and toggles are not
        /// included here.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [NoiseParameter];

        public override void BeginEdit()
        {
            base.BeginEdit();
            // Recorded after base.BeginEdit, so a later type change can be detected.
            oldParameterType = NoiseType;
        }

        public override ValueTask EndEditAsync()
        {
            // The factory is consulted only when the type changed, so an edit that keeps the type
            // also keeps the existing parameter object and its values.
            if (oldParameterType != NoiseType)
            {
                NoiseParameter = NoiseParameterFactory.Default.CreateParameterIfNeed(NoiseType, NoiseParameter);
            }
            // The replacement parameter is assigned before base.EndEditAsync runs, so it is
            // already in place when the base closes the edit.
            return base.EndEditAsync();
        }
    }

    class NoiseBrushPlugin : IBrushPlugin
    {

        public string Name { get => Texts.NoiseBrushPluginName; }

        /// <summary>
        /// Each call yields an independent parameter: fractal noise, white and black colors, and
        /// both toggles off.
        /// </summary>
        public IBrushParameter CreateBrushParameter() => new NoiseBrushParameter() { };
    }
}
