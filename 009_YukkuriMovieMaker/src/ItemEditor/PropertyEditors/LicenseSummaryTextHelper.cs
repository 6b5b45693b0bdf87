/*
 * Attached properties that fill a TextBlock from text marked with <link> and </link>. Each marked
 * span becomes a Hyperlink running one shared command. Changing either the text or the command
 * rebuilds all the inlines from both current values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    public static class LicenseSummaryTextHelper
    {
        public static readonly DependencyProperty FormattedTextProperty =
            DependencyProperty.RegisterAttached(
                "FormattedText",
                typeof(string),
                typeof(LicenseSummaryTextHelper),
                new PropertyMetadata(null, OnChanged)
            );

        public static readonly DependencyProperty LinkCommandProperty =
            DependencyProperty.RegisterAttached(
                "LinkCommand",
                typeof(ICommand),
                typeof(LicenseSummaryTextHelper),
                new PropertyMetadata(null, OnChanged)
            );

        /// <summary>
        /// These tags are not paired when split. Each tag simply starts or ends a link, so text
        /// after the first tag is a link, text after the second is plain again, and so on.
        /// </summary>
        static readonly string[] linkSeparators = new[] { "<link>", "</link>" };

        public static string? GetFormattedText(DependencyObject obj) => (string?)obj.GetValue(FormattedTextProperty);
        public static void SetFormattedText(DependencyObject obj, string? value) => obj.SetValue(FormattedTextProperty, value);
        public static ICommand? GetLinkCommand(DependencyObject obj) => (ICommand?)obj.GetValue(LinkCommandProperty);
        public static void SetLinkCommand(DependencyObject obj, ICommand? value) => obj.SetValue(LinkCommandProperty, value);

        /// <summary>
        /// Shared change callback for both properties. It runs for any target, but it only acts on
        /// a TextBlock.
        /// </summary>
        static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not TextBlock tb)
            {
                return;
            }

            var text = GetFormattedText(d);
            var command = GetLinkCommand(d);

            tb.Inlines.Clear();
            // Only CRLF breaks a line. Null text yields no lines and leaves the TextBlock empty.
            var lines = text?.Split("\r\n") ?? [];
            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                var parts = lines[lineIndex].Split(linkSeparators, StringSplitOptions.None);

                for (int i = 0; i < parts.Length; i++)
                {
                    // Even parts are plain text and odd parts are link text. For example, "See
                    // <link>terms</link> now" gives "See ", "terms" and " now": a Run, a
                    // Hyperlink, and a Run.
                    if (i % 2 == 0)
                    {
                        tb.Inlines.Add(new Run(parts[i]));
                    }
                    else
                    {
                        // Every link gets the same command with no parameter, so all links on a
                        // line do the same thing.
                        var link = new Hyperlink(new Run(parts[i])) { Command = command };
                        tb.Inlines.Add(link);
                    }
                }

                // 行区切り
                if (lineIndex != lines.Length - 1)
                { 
                    tb.Inlines.Add(new LineBreak());
                }
            }
        }
    }
}
