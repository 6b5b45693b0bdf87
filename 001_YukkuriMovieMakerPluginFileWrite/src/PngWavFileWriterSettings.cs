/*
 * Holds the plugin's settings: the base name for output files and whether PNG and WAV output are
 * each enabled. The writer is created from these values, and the config view overwrites the name
 * with the project name. No separate settings page is offered.
 */
using System;
using System.Windows.Controls;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileWriter.PngWav
{
	class PngWavFileWriterSettings : SettingsBase<PngWavFileWriterSettings>
	{
		public override SettingsCategory Category => SettingsCategory.General;

		public override string Name => Texts.PngWavFileWriterSettingsName;

		public override bool HasSettingView => false;

		public override object SettingView => throw new NotImplementedException();

		public string FileName { get => fileName; set => Set(ref fileName, value); }
		public bool IsWavOutputEnabled { get => isWavOutputEnabled; set => Set(ref isWavOutputEnabled, value); }
		public bool IsPngOutputEnabled { get => isPngOutputEnabled; set => Set(ref isPngOutputEnabled, value); }

		public override void Initialize()
		{
		}

		/// <summary>
		/// Defaults apply until changed: files named untitled, with both outputs enabled.
		/// </summary>
		private string fileName = "untitled";
		private bool isWavOutputEnabled = true;
		private bool isPngOutputEnabled = true;
	}
}
