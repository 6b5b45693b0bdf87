/*
 * Registers transcription as a tool by pairing its view-model type with its view type under the
 * localized name.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.ViewModels;
using YukkuriMovieMaker.Views;

namespace YukkuriMovieMaker.Transcription
{
    internal class TranscriptionTool : IToolPlugin
    {
        public Type ViewModelType => typeof(TranscriptionViewModel);

        public Type ViewType => typeof(TranscriptionView);

        public string Name => Texts.Transcriotion;
    }
}
