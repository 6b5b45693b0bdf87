/*
 * Registers the PNG/WAV writer as a plugin whose output path is a directory. Each writer it
 * creates takes its base file name and enable flags from the shared default settings. Opening the
 * config view stores the project name as that base name, so output files carry the project's name.
 */
using System.Threading.Tasks;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileWriter.PngWav
{
	public class PngWavFileWriterPlugin : IVideoFileWriterPlugin
	{
		public string Name => Texts.PngWavFileWriterPluginName;

		public VideoFileWriterOutputPath OutputPathMode => VideoFileWriterOutputPath.Directory;

		public string GetFileExtention()
		{
			throw new System.NotImplementedException();
		}

		public IVideoFileWriter CreateVideoFileWriter(string path, VideoInfo videoInfo)
		{
			// Settings are read once here, so changing them later does not affect a writer that
			// already exists.
			return new PngWavFileWriter(path, PngWavFileWriterSettings.Default.FileName, videoInfo, PngWavFileWriterSettings.Default.IsPngOutputEnabled, PngWavFileWriterSettings.Default.IsWavOutputEnabled);
		}

		public UIElement GetVideoConfigView(string projectName, VideoInfo? videoInfo, int length)
		{
			PngWavFileWriterSettings.Default.FileName = projectName;
			return new PngWavFileWriterConfigView();
		}

		public bool NeedDownloadResources()
		{
			// Returning false means the host has no resources to fetch before use.
			return false;
		}

		public Task DownloadResources(ProgressMessage progress, System.Threading.CancellationToken token)
		{
			throw new System.NotImplementedException();
		}
	}
}
