/*
 * Offers labelled choices in a dialog and stores the chosen option's integer Result when the
 * submit command runs. Options come from a string array indexed from zero, from a prepared list,
 * or from enum fields that carry a DisplayAttribute. Close requests raised through
 * WindowCloseControlViewModel are cancelled until the command sets its flag. Exactly one option
 * must be selected when the command runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.ViewModels
{
    internal class OptionSelectorViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Set only by the submit command; the Closing handler reads it to allow or cancel closing.
        /// </summary>
        private bool isSubmitButtonClicked;
        private bool disposedValue;

        /// <summary>
        /// Subscriptions are discarded; the bound values are never reported as changed.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged { add { } remove { } }

        public string Caption { get; }
        public string Message { get; }
        public List<Option> Options { get; }
        public ICommand Command { get; }

        /// <summary>
        /// Holds zero until the submit command has run.
        /// </summary>
        public int Result { get; private set; }

        public WindowCloseControlViewModel WindowCloseControlViewModel { get; } = new WindowCloseControlViewModel();

        public OptionSelectorViewModel(string caption, string message, int defaultOption = 0, params string[] options)
        {
            Caption = caption;
            Message = message;
            WindowCloseControlViewModel.Closing += WindowCloseControlViewModel_Closing;
            Command = new ActionCommand(
                _ => true,
                _ =>
                {
                    // The flag is set before TryClose so the Closing handler does not cancel this
                    // close.
                    isSubmitButtonClicked = true;
                    WindowCloseControlViewModel.TryClose();
                    // Single throws if no option, or more than one, is selected.
                    Result = Options.Single(x => x.IsSelected).Result;
                });

            // Each string's position becomes its Result, so options ("A", "B") give 0 and 1.
            Options = options.Select((x, i) => new Option(i, x)).ToList();
            // A defaultOption outside the array's range throws here.
            Options[defaultOption].IsSelected = true;
        }

        public OptionSelectorViewModel(string caption, string message, List<Option> options)
        {
            Caption = caption;
            Message = message;
            WindowCloseControlViewModel.Closing += WindowCloseControlViewModel_Closing;
            Command = new ActionCommand(
                _ => true,
                _ =>
                {
                    isSubmitButtonClicked = true;
                    WindowCloseControlViewModel.TryClose();
                    Result = Options.Single(x => x.IsSelected).Result;
                });

            Options = options;
            // Keeps any preselected options; otherwise the first is selected, and an empty list
            // throws.
            if (!Options.Any(x => x.IsSelected))
            {
                Options[0].IsSelected = true;
            }
        }

        private void WindowCloseControlViewModel_Closing(object? sender, CancelEventArgs e)
        {
            e.Cancel = !isSubmitButtonClicked;
        }

        public static OptionSelectorViewModel FromEnum<T>(string caption, string message, T defaultValue) where T : Enum
        {
            var options = new List<Option>();
            foreach (var item in Enum.GetValues(typeof(T)))
            {
                // Looks up the enum member's field by its name to read its attributes.
                var field = typeof(T).GetField(item.ToString()!);
                if (field is not null)
                {
                    var attrib = field.GetCustomAttribute<DisplayAttribute>();
                    if (attrib is not null)
                    {
                        // GetAutoGenerateField returns null when the value is unset, so only an
                        // explicit false hides the member.
                        if (attrib.GetAutoGenerateField() != false)
                        {
                            // Members without a DisplayAttribute are skipped, and the option
                            // matching defaultValue starts selected.
                            options.Add(new Option((int)item, attrib.GetName()!) { IsSelected = object.Equals(item, defaultValue) });
                        }
                    }
                }
            }
            return new OptionSelectorViewModel(caption, message, options);
        }

        public class Option : INotifyPropertyChanged
        {
            public Option(int result, string text)
            {
                Text = text;
                Result = result;
            }

            public event PropertyChangedEventHandler? PropertyChanged;

            public string Text { get; }
            public int Result { get; }
            private bool isSelected;
            public bool IsSelected
            {
                get => isSelected; set
                {
                    // Raises PropertyChanged only when the value actually changes.
                    if (value == isSelected) return;
                    isSelected = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Sets the flag so that repeated calls do nothing further.
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
