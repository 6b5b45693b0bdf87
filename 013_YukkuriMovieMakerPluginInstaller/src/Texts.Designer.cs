namespace YukkuriMovieMaker.Plugin.Installer {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder という
    // ツールを利用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、
    // /str オプションと共に ResGen を実行し直すか、または
    // プロジェクトをビルドし直してください。
#pragma warning disable CS1591
#pragma warning disable IDE1006

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class Texts {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Texts() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("YukkuriMovieMaker.Plugin.Installer.Texts", typeof(Texts).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   このリソース クラスを使用して、すべての検索リソースに対する
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   「このプラグインについて」 に類似した文字列を検索します。
        /// </summary>
        public static string AboutThisPlugin {
            get {
                return ResourceManager.GetString("AboutThisPlugin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「キャンセル」 に類似した文字列を検索します。
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「インストール予定のファイル」 に類似した文字列を検索します。
        /// </summary>
        public static string FilesToInstall {
            get {
                return ResourceManager.GetString("FilesToInstall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「インストール」 に類似した文字列を検索します。
        /// </summary>
        public static string Install {
            get {
                return ResourceManager.GetString("Install", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「プラグインのインストールが完了しました。
        ///YukkuriMovieMakerを再起動して
        ///プラグインを適用してください。」 に類似した文字列を検索します。
        /// </summary>
        public static string InstalleCompletedMessage {
            get {
                return ResourceManager.GetString("InstalleCompletedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「インストール中...」 に類似した文字列を検索します。
        /// </summary>
        public static string Installing {
            get {
                return ResourceManager.GetString("Installing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「プラグインのインストール」 に類似した文字列を検索します。
        /// </summary>
        public static string InstallPlugin {
            get {
                return ResourceManager.GetString("InstallPlugin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「{0}のインストールを開始してよろしいですか？」 に類似した文字列を検索します。
        /// </summary>
        public static string InstallPluginMessage {
            get {
                return ResourceManager.GetString("InstallPluginMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「プラグインをインストールする際のご注意」 に類似した文字列を検索します。
        /// </summary>
        public static string NotesOnPluginInstallation {
            get {
                return ResourceManager.GetString("NotesOnPluginInstallation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「セキュリティ上のリスクを軽減するために、以下にご注意ください。
        ///
        ///・必ず信頼できるプラグインをインストールしてください。
        ///・プラグインをインストールする前に、プラグインの利用規約/READMEをよく読み、可能であればプラグイン開発者が信頼できる方かどうか確認してください。
        ///・プラグインが本当に安全かどうかの最終判断は、プラグインをインストールするあなた自身が行ってください。　　　　　　　　　　　　 [残り14バイト] に類似した文字列を検索します。
        /// </summary>
        public static string NotesOnPluginInstallationMessage {
            get {
                return ResourceManager.GetString("NotesOnPluginInstallationMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「READMEファイルが含まれていませんでした。」 に類似した文字列を検索します。
        /// </summary>
        public static string ReadmeNotFound {
            get {
                return ResourceManager.GetString("ReadmeNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「私はこのプラグインの開発者を信頼し、READMEを読んでプラグインをインストールすることに同意します。」 に類似した文字列を検索します。
        /// </summary>
        public static string TrustThisPluginDeveloper {
            get {
                return ResourceManager.GetString("TrustThisPluginDeveloper", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「YukkuriMovieMakerの終了を待っています...」 に類似した文字列を検索します。
        /// </summary>
        public static string WaitingYMM4Shutdown {
            get {
                return ResourceManager.GetString("WaitingYMM4Shutdown", resourceCulture);
            }
        }
    }
}
