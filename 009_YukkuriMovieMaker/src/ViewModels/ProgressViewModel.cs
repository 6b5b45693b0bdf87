/*
 * Shows the progress of one background task in a window and controls how that window closes and
 * how the task is cancelled. The constructor starts a polling loop that copies the shared
 * ProgressMessage into the bound Progress, Message and IsIndeterminate properties on the UI
 * dispatcher every 33 ms. Initialize must then be given the task. When the task finishes, polling
 * stops, IsCompleted becomes true and the window is closed. Until then every close attempt is
 * refused, and, when cancellation is supported, turned into a cancel request that cancels both the
 * exposed CancellationToken and the polling loop.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.ViewModels
{
    class ProgressViewModel : INotifyPropertyChanged, IDisposable
    {
        double progress = 0.0;
        string message = "";
        bool isIndeterminate = false;
        CancellationTokenSource? updateTaskCanceller;
        private readonly Task updateTask;
        public event PropertyChangedEventHandler? PropertyChanged;

        public ProgressMessage ProgressMessage { get; } = new ProgressMessage();

        public CancellationToken CancellationToken { get; private set; }

        CancellationTokenSource? cts;

        public string Title { get; }
        public bool IsIndeterminate
        {
            get => isIndeterminate;
            set
            {
                if (isIndeterminate == value) return;
                isIndeterminate = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsIndeterminate)));
            }
        }

        public double Progress
        {
            get => progress;
            set
            {
                if (progress == value) return;
                progress = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Progress)));
            }
        }
        public string Message
        {
            get => message;
            set
            {
                if (message == value) return;
                message = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Message)));
            }
        }


        public IReactiveProperty<bool> HasCancellationToken { get; } = new ReactivePropertySlim<bool>(false);

        public IReactiveProperty<bool> IsCancellationRequested { get; } = new ReactivePropertySlim<bool>(false);

        public IReactiveProperty<bool> IsCompleted { get; } = new ReactivePropertySlim<bool>(false);

        public ReactiveCommand CancelCommand { get; }

        public ReactiveCommand CloseCommand { get; }

        public WindowCloseControlViewModel WindowCloseControlViewModel { get; } = new WindowCloseControlViewModel();
        readonly CompositeDisposable disposer = [];


        public ProgressViewModel(string title, bool cancelSupport)
        {
            Title = title;
            updateTaskCanceller = new CancellationTokenSource().AddTo(this.disposer);
            updateTask = UpdateAsync(updateTaskCanceller.Token);


            CloseCommand = new ReactiveCommand();
            CloseCommand.Subscribe(() =>
            {
                WindowCloseControlViewModel.TryClose();
            }).AddTo(disposer);


            HasCancellationToken.Value = cancelSupport;

            cts = new CancellationTokenSource().AddTo(this.disposer);
            CancellationToken = cts.Token;


            // Enabled only while cancellation is supported and not yet requested, so the command
            // turns off once Cancel has run.
            CancelCommand = HasCancellationToken.CombineLatest(IsCancellationRequested, (has, requested) => has && !requested)
                .ToReactiveCommand()
                .AddTo(disposer);
            CancelCommand.Subscribe(Cancel).AddTo(disposer);

            WindowCloseControlViewModel.Closing += (sender, e) =>
            {
                if (IsCompleted.Value)
                {
                    return;
                }

                if (cancelSupport)
                {
                    Cancel();
                }
                // Set even after a cancel request, so the window stays open until the cancelled
                // task actually ends and Initialize's continuation closes it.
                e.Cancel = true;
            };

            void Cancel()
            {
                IsCancellationRequested.Value = true;
                cts?.Cancel();
                // Also stops the polling, so the displayed progress stays at its last value once
                // cancel is requested.
                updateTaskCanceller?.Cancel();
            }
        }

        private async Task UpdateAsync(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                // Cancelling either await raises a TaskCanceledException, which is swallowed here;
                // the while condition then sees the cancelled token and ends the loop.
                try
                {
                    await App.Current.Dispatcher.InvokeAsync(() =>
                    {
                        Progress = ProgressMessage.Rate;
                        Message = ProgressMessage.Message;
                        // A Rate of -1 marks progress as unknown; Progress then also holds -1
                        // while the bar is shown as indeterminate.
                        IsIndeterminate = ProgressMessage.Rate == -1;
                    }, DispatcherPriority.Normal, token);
                    await Task.Delay(33, token).ConfigureAwait(false);
                }
                catch (TaskCanceledException)
                {

                }
            }
        }
        public void Initialize(Task task)
        {
            // The continuation runs whether the task succeeds, faults or is cancelled. Handle(x =>
            // true) marks every inner exception as handled, so a failure is not rethrown and only
            // closes the window.
            task.ContinueWith((a) =>
            {
                updateTaskCanceller?.Cancel();
                IsCompleted.Value = true;
                if (a.IsFaulted)
                {
                    a.Exception.Handle(x => true);
                }
                WindowCloseControlViewModel.TryClose();
            });

        }

        public void Dispose()
        {
            // Cancels both sources before disposer disposes them along with the commands and their
            // subscriptions.
            cts.Cancel();
            updateTaskCanceller.Cancel();
            cts = null;
            updateTaskCanceller = null;
            disposer.Dispose();
        }
    }
}
