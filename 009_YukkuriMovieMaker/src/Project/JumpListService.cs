/*
 * Builds the Windows taskbar jump list for the app from three fixed tasks and a custom category of
 * recent project files. Start fills it once and then rebuilds it on every change to the
 * recent-project list in the file settings. Each rebuild clears the list, adds every item again
 * and applies the result, so the list reflects the settings as of the last change.
 */
using System.IO;
using System.Windows;
using System.Windows.Shell;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project
{
    internal static class JumpListService
    {
        public static void Start()
        {
            Update();
            SettingsBase<FileSettings>.Default.Groups.Project.RecentFiles.CollectionChanged += RecentProjects_CollectionChanged;
        }

        private static void RecentProjects_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Update();
        }

        private static void Update()
        {
            // Invoke runs the rebuild synchronously on the application's dispatcher thread,
            // whichever thread raised the collection change.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var jumpList = JumpList.GetJumpList(Application.Current);
                // When the app has no jump list yet, a new one is attached to Application.Current
                // and reused on later updates.
                if (jumpList == null)
                {
                    jumpList = new JumpList();
                    JumpList.SetJumpList(Application.Current, jumpList);
                }

                // Clearing first stops the fixed tasks from piling up again on each update.
                jumpList.JumpItems.Clear();
                // Each task relaunches the app with one argument, the name of a ProcessCommands
                // value as given by ToString.
                jumpList.JumpItems.Add(new JumpTask
                {
                    Title = Texts.CreateNewProjectJumpListTitle,
                    Description = Texts.CreateNewProjectJumpListDesc,
                    ApplicationPath = AppDirectories.AppPath,
                    Arguments = ProcessCommands.CreateNewProject.ToString(),
                });
                jumpList.JumpItems.Add(new JumpTask
                {
                    Title = Texts.OpenPrevProjectJumpListTitle,
                    Description = Texts.OpenPrevProjectJumpListDesc,
                    ApplicationPath = AppDirectories.AppPath,
                    Arguments = ProcessCommands.OpenLatestProject.ToString(),
                });
                jumpList.JumpItems.Add(new JumpTask
                {
                    Title = Texts.CommandTypeCreateNewWindowName,
                    Description = Texts.CommandTypeCreateNewWindowName,
                    ApplicationPath = AppDirectories.AppPath,
                    Arguments = ProcessCommands.CreateNewWindow.ToString(),
                });

                // Shows the shell's own Recent category next to the custom one.
                jumpList.ShowRecentCategory = true;

                // Only existing files are listed, at most 10, in the saved order. The path, quoted
                // so a space keeps it one argument, is the command line, so the app opens it on launch.
                foreach (var recent in SettingsBase<FileSettings>.Default.Groups.Project.RecentFiles.Select(x => x.Path).Where(x => File.Exists(x)).Take(10))
                {
                    // Each entry has the file name as its title and the full path as its
                    // description, with the project icon from the app's Resources folder.
                    jumpList.JumpItems.Add(new JumpTask
                    {
                        CustomCategory = Texts.RecentProjectsJumpListCategoryName,
                        Title = Path.GetFileName(recent),
                        Description = recent,
                        ApplicationPath = AppDirectories.AppPath,
                        Arguments = $"\"{recent}\"",
                        IconResourcePath = Path.Combine(AppDirectories.AppDirectory, "Resources", "YMMP_logo.ico"),
                    });
                }

                // Nothing set above reaches the taskbar until Apply is called.
                jumpList.Apply();
            });
        }
    }
}
