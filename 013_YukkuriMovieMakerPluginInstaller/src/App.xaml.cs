/*
 * Acts as the command-line entry point: it reads the YukkuriMovieMaker language setting, turns the
 * arguments into a list of .ymme archives, and shows one modal install dialog for each archive in
 * turn. Archives whose dialog ends in a successful install are collected and listed together in
 * one completion message. With --clean, those archives are then deleted. The application shuts
 * down after the usage message or after the last dialog.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;

namespace YukkuriMovieMaker.Plugin.Installer
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // A mutable copy, so the --clean and --dir flags can be removed before the remaining
            // entries are treated as paths, while e.Args keeps the originals for the flag checks.
            var args = e.Args.ToList();
            var ymmSettings = new YukkuriMovieMakerSettings();

            // 言語設定
            if (ymmSettings.Language != "Default")
            {
                // A stored value such as "JaJp" becomes the culture "ja-jp" for the localized
                // texts; "Default" leaves Texts.Culture unset, so the current UI culture is used.
                Texts.Culture = new CultureInfo(ToCurlureString(ymmSettings.Language));
            }

            // Arguments made only of flags pass this check but end with an empty file list, so no
            // dialog is shown.
            if (args.Contains("--help") || args.Count == 0)
            {
                MessageBox.Show(@"YukkuriMovieMaker.Plugin.Installer
Usage: YukkuriMovieMaker.Plugin.Installer [--dir] [--clean] <path1> <path2> ...
--dir: 指定されたフォルダ内の*.ymmeをすべてインストールします。
--clean: インストールに成功したプラグインファイルを削除します。
例: YukkuriMovieMaker.Plugin.Installer --dir --clean D:\ymme
例: YukkuriMovieMaker.Plugin.Installer D:\ymme\plugin1.ymme D:\ymme\plugin2.ymme
例: YukkuriMovieMaker.Plugin.Installer --clean D:\ymme\plugin1.ymme");
                Current?.Shutdown();
                return;
            }

            var clean = false;
            if (e.Args.Contains("--clean"))
            {
                clean = true;
                args.Remove("--clean");
            }

            string[] targetFiles;

            if (e.Args.Contains("--dir"))
            {
                args.Remove("--dir");
                // Directories that do not exist are skipped silently, and only .ymme files
                // directly inside each directory are taken, not those in subfolders.
                targetFiles = args.OfType<string>()
                    .Where(Directory.Exists)
                    .SelectMany(path => Directory.GetFiles(path, "*.ymme", SearchOption.TopDirectoryOnly))
                    .ToArray();
            }
            else
            {
                // Paths that do not exist, or whose extension is not .ymme compared
                // case-insensitively, are dropped without a message.
                targetFiles = args.OfType<string>()
                    .Where(File.Exists)
                    .Where(path => Path.GetExtension(path)?.Equals(".ymme", StringComparison.OrdinalIgnoreCase) ?? false)
                    .ToArray();
            }

            var results = new List<PluginInstallerViewModel>();

            foreach (var file in targetFiles)
            {
                // The view model is disposed at the end of each iteration, which closes its
                // archive; afterwards results only reads PluginName and FilePath, which are plain
                // strings set in the constructor.
                using var viewModel = new PluginInstallerViewModel(file);
                var view = new PluginInstallerView()
                {
                    DataContext = viewModel
                };
                // ShowDialog blocks until the dialog closes, so the archives are handled one after
                // another.
                view.ShowDialog();

                if (viewModel.Success)
                {
                    results.Add(viewModel);
                }
            }

            if (results.Count > 0)
            {
                // PluginName here can differ from the file name, because the view model may
                // replace it with the archive's top folder.
                MessageBox.Show(
                    $"""
                    {Texts.InstalleCompletedMessage}
                    ---
                    - {string.Join("\r\n- ", results.Select(x => x.PluginName))}
                    """);
                // Only archives that installed successfully are deleted, and any failure to delete
                // one is ignored.
                if (clean)
                {
                    foreach (var result in results)
                    {
                        try
                        {
                            if (File.Exists(result.FilePath))
                            {
                                File.Delete(result.FilePath);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }

            Current?.Shutdown();
        }

        /// <summary>
        /// Takes the first two characters as the language and the next two as the region, so "EnUs"
        /// gives "en-us"; it expects at least four characters.
        /// </summary>
        private string ToCurlureString(string text)
        {
            return text.Substring(0, 2).ToLower() + "-" + text.Substring(2, 2).ToLower();
        }
    }
}
