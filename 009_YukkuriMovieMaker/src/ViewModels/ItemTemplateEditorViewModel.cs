/*
 * Backs a naming dialog for an item template, where the user types a name and may pick a group.
 * Submitting is allowed only while the name still has non-blank text after its last slash. A
 * submit records the command's parameter as Result and closes the window, and Dispose releases the
 * subscriptions.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System.ComponentModel;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.ViewModels
{
    internal class ItemTemplateEditorViewModel : INotifyPropertyChanged, IDisposable
    {
        private readonly System.Reactive.Disposables.CompositeDisposable disposer = [];

#pragma warning disable CS0067
        public event PropertyChangedEventHandler? PropertyChanged;
#pragma warning restore CS0067

        public ItemTemplateEditorViewModel(string placeHolder, IEnumerable<string> templateNames)
        {
            PlaceHolder = placeHolder;
            TemplateNames = templateNames;
            // The greedy pattern strips everything up to the last slash, so "folder/" leaves
            // nothing and stays disabled, while "folder/a" enables submit; null starts and stays
            // false.
            SubmitCommandIsEnabled = Name.Select(x => x is not null && !string.IsNullOrWhiteSpace(Regex.Replace(x, ".*/", ""))).ToReadOnlyReactivePropertySlim(false).AddTo(disposer);

            // The command's executability tracks SubmitCommandIsEnabled, so a blank name cannot be
            // submitted.
            SubmitCommand = SubmitCommandIsEnabled.ToReactiveCommand<string>().AddTo(disposer);
            // Result takes the command parameter, not Name, so the view must pass the name text
            // when invoking.
            // The dialog closes once the name is taken.
            SubmitCommand.Subscribe(x =>
            {
                Result = x;
                WindowCloseControlViewModel.TryClose();
            }).AddTo(disposer);
        }
        public string PlaceHolder { get; }

        public WindowCloseControlViewModel WindowCloseControlViewModel { get; } = new();

        public IEnumerable<string> TemplateNames { get; }

        public IReactiveProperty<ItemTemplateGroup> Group { get; } = new ReactivePropertySlim<ItemTemplateGroup>(ItemTemplateGroup.None);

        public IReactiveProperty<string?> Name { get; } = new ReactivePropertySlim<string?>();

        /// <summary>
        /// Stays null unless the submit command ran, such as when the dialog is closed another way.
        /// </summary>
        public string? Result { get; private set; }

        public IReadOnlyReactiveProperty<bool> SubmitCommandIsEnabled { get; }

        public ReactiveCommand<string> SubmitCommand { get; }

        public void Dispose()
        {
            disposer.Dispose();
        }
    }
}
