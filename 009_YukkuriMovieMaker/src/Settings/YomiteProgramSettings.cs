/*
 * Holds the path to the よみてのれゐ program and the port used to talk to it once started, both edited
 * on the settings page this class returns.
 */
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// よみてのれゐの実行ファイルと、起動したプログラムと話すポート
    /// </summary>
    public class YomiteProgramSettings : SettingsBase<YomiteProgramSettings>
    {
        public override SettingsCategory Category => SettingsCategory.Voice;
        public override string Name => "よみてのれゐ";
        public override bool HasSettingView => true;
        /// <summary>
        /// A new view is made on each read, and it binds to the shared Default instance rather than
        /// to this object.
        /// </summary>
        public override object SettingView => new YomiteProgramSettingsView();

        string rayFilePath = string.Empty;
        public string RayFilePath { get => rayFilePath; set => Set(ref rayFilePath, value); }

        int rayPort = 50080;
        public int RayPort { get => rayPort; set => Set(ref rayPort, value); }

        public override void Initialize()
        {
        }
    }
}
