/*
 * Defines a preview-only visibility effect with two toggles, one for playback and one for pause,
 * and either hands them to a rendering processor or writes them into one exo filter block.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    //プレビュー時だけ表示
    [VideoEffect(nameof(Texts.ShowOnlyPreviewEffectName), [VideoEffectCategories.Drawing], [], true, false, ResourceType = typeof(Texts))]
    internal class ShowOnlyPreviewEffect : VideoEffectBase
    {
        /// <summary>
        /// Unlike the other labels here, no null fallback is applied to the resource lookup.
        /// </summary>
        public override string Label => Texts.ShowOnlyPreviewEffectName;

        /// <summary>
        /// Starts true, whereas isPaused starts false.
        /// </summary>
        private bool isPlaying = true;
        [Display(GroupName = nameof(Texts.ShowOnlyPreviewEffectName), Name = nameof(Texts.ShowOnlyPreviewEffectIsPlayingName), Description = nameof(Texts.ShowOnlyPreviewEffectIsPlayingDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider()]
        public bool IsPlaying
        {
            get => isPlaying;
            set => Set(ref isPlaying, value);
        }
        private bool isPaused;
        [Display(GroupName = nameof(Texts.ShowOnlyPreviewEffectName), Name = nameof(Texts.ShowOnlyPreviewEffectIsPausedName), Description = nameof(Texts.ShowOnlyPreviewEffectIsPausedDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider()]
        public bool IsPaused
        {
            get => isPaused;
            set => Set(ref isPaused, value);
        }

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // Both toggles go into the param line as 1 or 0 and no track lines are written. For
            // example, IsPlaying on and IsPaused off gives local isPlaying=1;local isPaused=0;
            // followed by \r\n.
            yield return "_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"name=プレビュー時にのみ表示@YMM4-未実装\r\n" +
                $"param=" +
                    $"local isPlaying={(IsPlaying ? 1 : 0)};" +
                    $"local isPaused={(IsPaused ? 1 : 0)};" +
                    $"\r\n" +
                    "";
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.ShowOnlyPreviewEffect(devices, this);
        }
        /// <summary>
        /// Returns an empty list because both settings are plain bools changed through Set rather
        /// than Animation values.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [];
    }
}
