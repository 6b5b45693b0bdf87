using Microsoft.Xaml.Behaviors;
using System.Linq;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Views.Triggers
{
    class DropFileTrigger : TriggerBase<UIElement>
    {
        /// <summary>
        /// When false, only the first dropped file is passed on. Defaults to false.
        /// </summary>
        public bool AllowMultiFile
        {
            get => (bool)GetValue(AllowMultiFileProperty);
            set => SetValue(AllowMultiFileProperty, value);
        }
        /// <summary>
        /// When true, dropped text is accepted as well as files. Defaults to false.
        /// </summary>
        public bool AllowText
        {
            get => (bool)GetValue(AllowTextProperty);
            set => SetValue(AllowTextProperty, value);
        }

        public static readonly DependencyProperty AllowMultiFileProperty =
            DependencyProperty.Register(nameof(AllowMultiFile), typeof(bool), typeof(DropFileTrigger), new PropertyMetadata(false));

        public static readonly DependencyProperty AllowTextProperty =
            DependencyProperty.Register(nameof(AllowText), typeof(bool), typeof(DropFileTrigger), new PropertyMetadata(false));

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.PreviewDragOver += AssociatedObject_PreviewDragOver;
            AssociatedObject.Drop += AssociatedObject_Drop;
            // Without AllowDrop the element raises no drag or drop events, so neither handler
            // would run.
            AssociatedObject.AllowDrop = true;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.PreviewDragOver -= AssociatedObject_PreviewDragOver;
            AssociatedObject.Drop -= AssociatedObject_Drop;
        }

        private void AssociatedObject_PreviewDragOver(object sender, DragEventArgs e)
        {
            var dataObject = DataObjectFormatHandler.FromDataObject(e.Data);
            // Files are accepted regardless of AllowText, while text is accepted only when
            // AllowText is set.
            if (dataObject.HasFiles() || (AllowText && dataObject.HasText()))
            {
                e.Effects = DragDropEffects.Copy;
                e.Handled = true;
            }
        }

        private void AssociatedObject_Drop(object sender, DragEventArgs e)
        {
            var dataObject = DataObjectFormatHandler.FromDataObject(e.Data);
            string[] fileNames;
            // Files take precedence, so when the data holds both files and text, only the files
            // are used.
            if (dataObject.HasFiles())
            {
                // For example, three dropped files give all three with AllowMultiFile, or just the
                // first without it.
                fileNames = AllowMultiFile ? dataObject.GetFiles().ToArray() : dataObject.GetFiles().Take(1).ToArray();
                if (fileNames.Length == 0)
                {
                    return;
                }

                ActivateWindow();
                InvokeActions(fileNames);
                e.Handled = true;
            }
            else if (AllowText && dataObject.HasText())
            {
                var text = dataObject.GetText();
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                if (SettingsBase<ResourceDirectorySettings>.Default.TextDropBehavior == TextDropBehavior.AsTextItem)
                {
                    fileNames = [$"text://{text}"];
                }
                else
                {
                    fileNames = [$"voice://{text}"];
                }
                ActivateWindow();
                InvokeActions(fileNames);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Brings the element's window to the front and moves focus into its content before the
        /// actions run.
        /// </summary>
        private void ActivateWindow()
        {
            var window = System.Windows.Window.GetWindow(AssociatedObject);
            window.Activate();
            FocusHelper.FocusWindowContent(AssociatedObject);
        }
    }
}
