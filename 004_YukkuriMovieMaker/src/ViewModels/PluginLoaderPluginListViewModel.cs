/*
 * Lists the names of user-loaded plugins and effects for a settings page and offers a command that
 * opens the plugin folder. Plugins joins plugin names, then video effect names, then audio effect
 * names. The command makes sure the folder exists, opens it through the shell and shows any
 * failure in a message box.
 */
using System.Reflection;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// ユーザープラグイン一覧
    /// </summary>
    internal class PluginLoaderPluginListViewModel : Bindable
    {
        public IEnumerable<string> Plugins { get; }

        /// <summary>
        /// プラグインフォルダを開く
        /// </summary>
        public System.Windows.Input.ICommand OpenPluginFolderCommand { get; }

        public string Title { get; } = Resources.Localization.Texts.PluginLoaderSettingsViewPluginList;

        public PluginLoaderPluginListViewModel()
        {
            // The query is deferred, so it is evaluated again each time it is enumerated rather
            // than captured once here.
            Plugins = PluginLoader.UserPlugins.Select(x => x.Name)
                .Concat(GetVideoEffectNames())
                .Concat(GetAudioEffectNames());

            // プラグインフォルダを開くコマンド
            OpenPluginFolderCommand = new ActionCommand(
                _ => true,
                _ =>
                {
                    try
                    {
                        var directory = AppDirectories.PluginDirectory;
                        // A null or empty directory path makes the command do nothing, with no
                        // message.
                        if (string.IsNullOrEmpty(directory))
                        {
                            return;
                        }

                        // フォルダが存在しなければ作成
                        if (!Directory.Exists(directory))
                        {
                            Directory.CreateDirectory(directory);
                        }

                        // UseShellExecute with the "open" verb hands the folder path to the
                        // Windows shell, which shows the folder.
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                        {
                            FileName = directory,
                            UseShellExecute = true,
                            Verb = "open"
                        });
                    }
                    catch (Exception ex)
                    {
                        System.Windows.MessageBox.Show("failed to open plugin folder.\n" + ex.Message);
                    }
                }
            );
        }

        /// <summary>
        /// 動画エフェクトの名前を列挙
        /// </summary>
        public static IEnumerable<string> GetVideoEffectNames()
        {
            return PluginLoader.UserVideoEffects
                .Select(x => x.GetCustomAttribute<VideoEffectAttribute>()?.GetName())
                .OfType<string>();
        }

        /// <summary>
        /// 音声エフェクトの名前を列挙
        /// </summary>
        public static IEnumerable<string> GetAudioEffectNames()
        {
            return PluginLoader.UserAudioEffects
                .Select(x => x.GetCustomAttribute<AudioEffectAttribute>()?.GetName())
                .OfType<string>();
        }
    }
}
