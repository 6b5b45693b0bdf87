/*
 * Registers the volume analyzer as a tool with its view model, view and localized title, in the
 * voice group at order 330.
 */
using System;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Views;

namespace YukkuriMovieMaker.ViewModels
{
    internal class VolumeAnalyzerTool : IToolPlugin
    {
        public Type ViewModelType => typeof(VolumeAnalyzerViewModel);

        public Type ViewType => typeof(VolumeAnalyzerView);

        public string Name => Texts.VolumeAnalyzerToolName;

        public string? DefaultGroupName => Texts.ToolGroupVoiceName;

        public int DefaultOrder => 330;
    }
}
