/*
 * Builds the data for an About dialog: the application name, a list of license text files found in
 * the app's Resources/License directory, and a shortened change log. License files named for the
 * application itself are moved to the front of the list and one of them becomes the initially
 * selected license. Each license's text is read only when first requested, through
 * TextFileViewModel. Errors while listing the directory, wrapping a single file or reading the
 * change log are swallowed, so the dialog still opens with a partial list or with ChangeLog left
 * unset.
 */
using System.ComponentModel;
using System.IO;
using System.Reactive.Disposables;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.ViewModels;

class AboutViewModel : IDisposable, INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    public string AppName { get; }

    public MessageBoxViewModel MessageBoxViewModel { get; } = new();
    public string ChangeLog { get; }
    public List<TextFileViewModel> Licenses { get; }
    private readonly CompositeDisposable disposer = new CompositeDisposable();
    public Reactive.Bindings.IReactiveProperty<TextFileViewModel?> CurrentLicense { get; } = new Reactive.Bindings.ReactivePropertySlim<TextFileViewModel?>();
    public AboutViewModel()
    {
        AppName = Texts.YukkuriMovieMaker4;


		Licenses = [];
        try
        {
            foreach (var file in Directory.GetFiles(Path.Combine(AppDirectories.AppDirectory, "Resources", "License")))
            {
                try
                {
                    var name = Path.GetFileNameWithoutExtension(file);
                    if (name == "ゆっくりMovieMaker4" || name == "ゆっくりMovieMaker4 Lite")
                    {
                        // Inserting at index 0 puts the application's own license ahead of the
                        // third-party ones; if both named files exist, the one enumerated later
                        // ends up first.
                        Licenses.Insert(0, new TextFileViewModel(file));
                    }
                    else
                    {
                        Licenses.Add(new TextFileViewModel(file));
                    }
                }
                catch { }
            }
        }
        catch { }

        try
        {
            using (var fs = new FileStream(Path.Combine(AppDirectories.AppDirectory, "Resources", "ChangeLog.txt"), FileMode.Open, FileAccess.Read, FileShare.Read))
            using (var sr = new StreamReader(fs))
            {
                var txt = string.Empty;
                int count = 0;
                while (!sr.EndOfStream)
                {
                    var line = sr.ReadLine();
                    if (line is not null)
                    {
                        // Each line starting with ■ counts as one release heading; when the sixth
                        // heading is reached the loop stops before adding it, so exactly five
                        // sections are kept.
                        if (line.Length > 0 && line.StartsWith('■'))
                        {
                            count++;
                        }
                        if (count > 5)
                        {
                            break;
                        }

                        txt += line + "\r\n";
                    }
                }
                // The marker appended after two blank lines tells the reader the rest of the log
                // was cut off.
                ChangeLog = (txt + "\r\n\r\n以下略");
            }
        }
        catch { }

		//既定のライセンスは"ゆっくりMovieMaker4"
		CurrentLicense.Value = Licenses.FirstOrDefault(x => x.Name is "ゆっくりMovieMaker4" or "ゆっくりMovieMaker4 Lite");
    }

    public void Dispose()
    {
        disposer.Dispose();
    }
}
/// <summary>
/// Wraps one text file: Name is the file name without extension, and Text loads the content on
/// first access and caches it.
/// </summary>
class TextFileViewModel(string file) : INotifyPropertyChanged
{
	/// <summary>
	/// Because the exception is caught inside the factory, a failed read produces the localized
	/// failure message, and Lazy caches that message so the file is not tried again.
	/// </summary>
	private readonly Lazy<string> lazyText = new(()=>
	{
		try
		{
			using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
			using (var sr = new StreamReader(fs))
			{
				return sr.ReadToEnd();
			}
		}
		catch
		{
			return Texts.LoadingLicenseFileFailedMessage;
		}
	});

	public string Name => Path.GetFileNameWithoutExtension(File);
	public string File { get; } = file;
	public string Text => lazyText.Value;

	public event PropertyChangedEventHandler? PropertyChanged;
}
