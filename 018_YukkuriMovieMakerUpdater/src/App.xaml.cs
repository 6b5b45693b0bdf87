using System;
using System.Linq;
using System.Windows;

namespace YukkuriMovieMaker.Updater
{
    /// <summary>
    /// Arguments: &lt;app folder&gt; &lt;download folder&gt; &lt;editor arguments&gt; [--restart] [--copy-only].
    /// Updater.LaunchUpdater (YukkuriMovieMaker.Update) starts it; with --copy-only it is the
    /// elevated child that ElevatedCopyRunner starts, which only copies and ends with an exit code.
    /// </summary>
    public partial class App : Application
    {
        private async void Application_Startup(object sender, StartupEventArgs e)
        {
            var args = e.Args.Where(x => x is not ("--restart" or "--copy-only")).ToArray();
            if (args.Length < 3)
            {
                MessageBox.Show("Usage: YukkuriMovieMaker.Updater <app folder> <download folder> <editor arguments> [--restart] [--copy-only]");
                Shutdown(1);
                return;
            }

            if (e.Args.Contains("--copy-only"))
            {
                var exitCode = 0;
                try
                {
                    MainViewModel.CopyFiles(args[0], args[1]);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    exitCode = 1;
                }
                Shutdown(exitCode);
                return;
            }

            var viewModel = new MainViewModel(args[0], args[1], args[2], e.Args.Contains("--restart"));
            var window = new MainWindow { DataContext = viewModel };
            window.Show();
            await viewModel.RunAsync();
            window.Close();
            Shutdown();
        }
    }
}
