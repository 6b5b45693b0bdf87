/*
 * Holds the text a dialog edits and decides when the dialog may close: only through CloseCommand,
 * which is enabled when empty input is allowed or the text has non-whitespace content.
 */
namespace YukkuriMovieMaker.ViewModels
{
    class InputTextViewModel : Commons.Bindable
    {
        public WindowCloseControlViewModel WindowCloseControlViewModel { get; } = new WindowCloseControlViewModel();

        private string text = string.Empty;
        public string Text
        {
            get => text;
            set => Set(ref text, value);
        }

        public bool AllowEmpty { get; }

        public Commons.ActionCommand CloseCommand { get; }
        public InputTextViewModel(string text, bool allowEmpty)
        {
            Text = text;
            AllowEmpty = allowEmpty;

            WindowCloseControlViewModel.CloseRequested += (sender, e) =>
            {
                // ダイアログ自身で制御する
                e.Cancel = true;
            };

            // With allowEmpty false, text of "  " keeps the command disabled; this reads the
            // constructor argument, not AllowEmpty.
            CloseCommand = new(_ => allowEmpty || !string.IsNullOrWhiteSpace(Text), _ =>
            {
                WindowCloseControlViewModel.TryClose();
            });
        }
    }
}
