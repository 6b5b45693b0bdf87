/*
 * Keeps one running editor per settings directory: a later start hands its argument to the running
 * editor over the process command channel and exits. The first start builds the application
 * instead. Start loads language, plug-ins and window layouts behind a splash, opens the first main
 * window on layout index 0, and then listens for handed-over commands, each queued onto the UI
 * dispatcher. CreateNewWindow gives extra windows the lowest free layout index, and OnExit
 * disposes the command server before saving all settings.
 */
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using SharpGen.Runtime;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.ViewModels;
using YukkuriMovieMaker.Views;

namespace YukkuriMovieMaker
{
    //優先リソース（開発者モード有効化用）
    internal class DeveloperModeActivator:ResourceDictionary
    {
        /// <summary>
        /// Copies the developer-mode setting into SharpGen's object tracking flag when the
        /// dictionary is constructed, and writes the developer-mode log only when it is on.
        /// </summary>
        public DeveloperModeActivator() 
        {
            Configuration.EnableObjectTracking = SettingsBase<DeveloperModeSettings>.Default.IsDeveloperModeEnabled;
            if (Configuration.EnableObjectTracking)
            {
                Log.Default.WriteDeveloperModeLog();
            }
        }
    }

    public partial class App : Application
    {
        /// <summary>
        /// A Win32 error code, wrapped into an HRESULT for the check in
        /// IsBlockedByApplicationControlPolicy.
        /// </summary>
        const uint ERROR_SYSTEM_INTEGRITY_POLICY_VIOLATION = 4551;

        /// <summary>
        /// Created near the end of Start and disposed in OnExit; it stays null if Start never ran.
        /// </summary>
        ProcessCommandServer? commandServer;

        /// <summary>
        /// The first argument is a project file or the name of one of <see cref="ProcessCommands"/>.
        /// A second start hands it to the running editor and ends.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            var argument = args.FirstOrDefault();
            // The mutex name includes a hash of the settings directory, so starts that share
            // settings count as one instance; using var holds the mutex until Main returns after
            // Run.
            using var instance = new Mutex(true, "ymm4-instance:" + AppDirectories.ComputeSettingsDirectoryHash(), out var isFirstInstance);
            if (!isFirstInstance)
            {
                using var client = new ProcessCommandClient();
                // The argument is handed over only when the running editor accepts the connection;
                // if connecting fails, this start goes on to open its own editor.
                if (client.TryConnectAsync().GetAwaiter().GetResult())
                {
                    if (argument is null)
                        client.SendCommand(ProcessCommands.CreateNewWindow);
                    else if (Enum.TryParse<ProcessCommands>(argument, out var command))
                        client.SendCommand(command);
                    else
                        client.SendFilePath(Path.GetFullPath(argument));
                    return;
                }
            }

            var app = new App();
            app.InitializeComponent();
            // Start runs from inside Run, on the Startup event; Run blocks until the application
            // exits.
            app.Startup += (_, _) => app.Start(argument);
            app.Run();
        }

        void Start(string? argument)
        {
            DispatcherUnhandledException += (_, e) =>
            {
                // Marking the exception handled keeps the application running; the feedback window
                // is shown modally.
                e.Handled = true;
                ShowFeedback(new FeedbackViewModel(e.Exception, Texts.UnhandledExceptionMessage));
            };

            var splash = new Splash();
            splash.Show();

            // Settings and plug-ins load here, behind the splash.
            var language = SettingsBase<YMMSettings>.Default.Language;
            if (language is not Language.Default)
            {
                // The Language value is used directly as a culture identifier, and only localize
                // plug-ins receive it.
                var culture = new System.Globalization.CultureInfo((int)language);
                foreach (var localizer in PluginLoader.LocalizePlugins)
                    localizer.SetCulture(culture);
            }
            // The list is discarded; ToList only forces the plug-in enumeration to run now, while
            // the splash is visible.
            _ = PluginLoader.Plugins.ToList();
            Resources.MergedDictionaries.Add(ToolManager.ResourceDictionary);
            // Guarantees a saved state at index 0, with a 1280×720 window, for the first view
            // model created below.
            if (SettingsBase<YMMSettings>.Default.MainWindowStates.IsEmpty)
                SettingsBase<YMMSettings>.Default.MainWindowStates = [new MainWindowState(new Settings.WindowState(1280, 720), new AreaLayouts(), new ToolWindowLayouts())];

            var viewModel = new MainViewModel(0);
            var view = new MainView { DataContext = viewModel };
            MainWindow = view;
            view.Show();
            splash.Close();

            commandServer = new ProcessCommandServer();
            // A project handed over by a second start opens where the settings' OpenYMMPFileMode says.
            commandServer.OpenFileCommandRequested += (_, file) => Dispatcher.InvokeAsync(() => (SettingsBase<YMMSettings>.Default.GetOpenYMMPFileMode() is OpenYMMPFileMode.OpenNewWindow ? CreateNewWindow() : viewModel).OpenProject(file));
            // These handlers act on the first window's view model, not on windows opened later,
            // and InvokeAsync queues each onto the UI thread.
            commandServer.CreateNewProjectCommandRequested += (_, _) => Dispatcher.InvokeAsync(() => viewModel.CreateProject());
            commandServer.OpenLatestProjectCommandRequested += (_, _) => Dispatcher.InvokeAsync(() => OpenLatestProject(viewModel));
            commandServer.ShutdownRequested += (_, _) => Dispatcher.InvokeAsync(viewModel.Close);
            commandServer.CreateNewWindowCommandRequested += (_, _) => Dispatcher.InvokeAsync(CreateNewWindow);
            JumpListService.Start();

            // Enum.TryParse fails on null, so no argument opens nothing; only CreateNewProject and
            // OpenLatestProject act here, other command names are ignored, and any other text is
            // opened as a project path.
            if (Enum.TryParse<ProcessCommands>(argument, out var command))
            {
                if (command is ProcessCommands.CreateNewProject) viewModel.CreateProject();
                else if (command is ProcessCommands.OpenLatestProject) OpenLatestProject(viewModel);
            }
            else if (argument is not null)
            {
                viewModel.OpenProject(argument);
            }
        }

        /// <summary>
        /// Opens another main window on the first index no open window uses; its saved state
        /// (MainWindowStates[index]) is added when there is none yet.
        /// </summary>
        internal MainViewModel CreateNewWindow()
        {
            // Indices held by open main windows; a window whose DataContext is not a MainViewModel
            // contributes null and blocks no index.
            var used = Windows.OfType<MainView>().Select(x => (x.DataContext as MainViewModel)?.Index).ToArray();
            // Among used.Length + 1 candidates at least one is free: with windows on 0 and 2, used
            // has length 2, the range is 0..2 and index 1 is picked.
            var index = Enumerable.Range(0, used.Length + 1).First(i => !used.Contains(i));
            var settings = SettingsBase<YMMSettings>.Default;
            // Add's result is stored back into the setting; one default 1280×720 state is appended
            // when the list is too short, e.g. Count 1 and index 1 gives Count 2.
            if (settings.MainWindowStates.Count <= index)
                settings.MainWindowStates = settings.MainWindowStates.Add(new MainWindowState(new Settings.WindowState(1280, 720), new AreaLayouts(), new ToolWindowLayouts()));
            // A closed window's view model is disposed, so its players, model and settings
            // handlers (and through them the window) do not live on.
            var viewModel = new MainViewModel(index);
            var view = new MainView { DataContext = viewModel };
            view.Closed += (_, _) => viewModel.Dispose();
            view.Show();
            return viewModel;
        }

        static void OpenLatestProject(MainViewModel viewModel)
        {
            // Takes the first recent project whose file still exists; when none does, nothing
            // opens.
            var latest = SettingsBase<FileSettings>.Default.Groups.Project.RecentFiles.Select(x => x.Path).FirstOrDefault(File.Exists);
            if (latest is not null)
                viewModel.OpenProject(latest);
        }

        static void ShowFeedback(FeedbackViewModel viewModel)
        {
            // The view model is disposed once the modal window closes.
            using (viewModel)
            {
                new Window { Content = new FeedbackView { DataContext = viewModel }, SizeToContent = SizeToContent.WidthAndHeight }.ShowDialog();
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            commandServer?.Dispose();
            SettingManager.SaveAll();
            base.OnExit(e);
        }

        /// <summary>
        /// True when Windows' application control (code integrity) policy refused to load code
        /// somewhere in the exception's chain.
        /// </summary>
        public static bool IsBlockedByApplicationControlPolicy(Exception exception)
        {
            // Walks from the outer exception through each InnerException; reaching the end of the
            // chain returns false.
            for (Exception? e = exception; e is not null; e = e.InnerException)
            {
                // 0x80070000 marks a Win32 code wrapped as an HRESULT: 4551 is 0x11C7, giving
                // 0x800711C7, and HResult is cast to uint so its negative int value compares
                // equal.
                if ((uint)e.HResult == (0x80070000 | ERROR_SYSTEM_INTEGRITY_POLICY_VIOLATION))
                    return true;
            }
            return false;
        }
    }
}
