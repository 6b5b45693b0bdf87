using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using SharpGen.Runtime;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Output;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker
{
    //優先リソース（開発者モード有効化用）
    internal class DeveloperModeActivator:ResourceDictionary
    {
        public DeveloperModeActivator() 
        {
            // Runs whenever this dictionary is constructed, copying the saved developer-mode flag
            // into SharpGen's COM object tracking.
            Configuration.EnableObjectTracking = SettingsBase<DeveloperModeSettings>.Default.IsDeveloperModeEnabled;
            // The developer-mode log entry is written only when tracking ends up enabled.
            if (Configuration.EnableObjectTracking)
            {
                Log.Default.WriteDeveloperModeLog();
            }
        }
    }
}
