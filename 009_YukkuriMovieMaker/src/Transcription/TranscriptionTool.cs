/*
 * Registers the transcription window as a tool by pairing its view model and view types with a
 * localized title, in the voice group at order 340.
 */
using System;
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

        public string? DefaultGroupName => Texts.ToolGroupVoiceName;

        public int DefaultOrder => 340;
    }
}
