/*
 * Code-behind that only loads the plugin's XAML settings panel.
 */
using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Plugin.FileWriter.PngWav
{
	public partial class PngWavFileWriterConfigView : UserControl
	{
		public PngWavFileWriterConfigView()
		{
			this.InitializeComponent();
		}
	}
}
