using System.Windows.Input;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// 実行可否の判定と実行処理をデリゲートで受け取る<see cref="ICommand"/>
    /// </summary>
    public class ActionCommand : ICommand
    {
        readonly Func<object?, bool> canExecute;
        readonly Action<object?> execute;
        event EventHandler? canExecuteChanged;

        /// <param name="canExecute">実行できるかを判定する処理</param>
        /// <param name="execute">実行する処理</param>
        public ActionCommand(Func<object?, bool> canExecute, Action<object?> execute)
        {
            this.canExecute = canExecute;
            this.execute = execute;
        }

        /// <summary>
        /// Handlers are also attached to <see cref="CommandManager.RequerySuggested"/>, so WPF
        /// re-evaluates CanExecute on its own; <see cref="RaiseCanExecuteChanged"/> forces it.
        /// </summary>
        public event EventHandler? CanExecuteChanged
        {
            add
            {
                canExecuteChanged += value;
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                canExecuteChanged -= value;
                CommandManager.RequerySuggested -= value;
            }
        }

        /// <inheritdoc/>
        public bool CanExecute(object? parameter) => canExecute(parameter);

        /// <inheritdoc/>
        public void Execute(object? parameter) => execute(parameter);

        /// <summary>
        /// <see cref="CanExecuteChanged"/>イベントを発生させる
        /// </summary>
        public void RaiseCanExecuteChanged() => canExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
