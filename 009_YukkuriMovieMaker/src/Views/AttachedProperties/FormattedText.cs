using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Views.AttachedProperties;

class FormattedText
{
    public static readonly DependencyProperty FormattedTextProperty =
        DependencyProperty.RegisterAttached(
            nameof(FormattedText),
            typeof(string),
            typeof(FormattedText),
            new PropertyMetadata(string.Empty, OnChanged));

    public static string GetFormattedText(DependencyObject obj)
    {
        return (string)obj.GetValue(FormattedTextProperty);
    }

    public static void SetFormattedText(DependencyObject obj, string value)
    {
        obj.SetValue(FormattedTextProperty, value);
    }

    public static readonly DependencyProperty OpenLinkCommandProperty =
        DependencyProperty.RegisterAttached(
            "OpenLinkCommand",
            typeof(ICommand),
            typeof(FormattedText),
            new PropertyMetadata(null, OnChanged));

    public static ICommand GetOpenLinkCommand(DependencyObject obj)
    {
        return (ICommand)obj.GetValue(OpenLinkCommandProperty);
    }

    public static void SetOpenLinkCommand(DependencyObject obj, ICommand value)
    {
        obj.SetValue(OpenLinkCommandProperty, value);
    }

    static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var textBlock = d as TextBlock;
        // Setting the properties on anything other than a TextBlock has no effect.
        if (textBlock == null)
        {
            return;
        }

        var formattedText = GetFormattedText(d);
        var openLinkCommand = GetOpenLinkCommand(d);
        // Only the two-character CRLF sequence splits lines, so a lone newline stays inside the
        // same line.
        var lines = formattedText.Split("\r\n");
        textBlock.Inlines.Clear();
        foreach (var line in lines)
        {
            // The whole line must be the link; a URL in the middle of a line stays plain text.
            if (line.StartsWith("http://") || line.StartsWith("https://"))
            {
                // new Uri throws if a line starts with the scheme but is not a valid URI.
                textBlock.Inlines.Add(new Hyperlink(new Run(line))
                {
                    NavigateUri = new Uri(line),
                    Command = openLinkCommand,
                    CommandParameter = line,
                });
            }
            else
            {
                textBlock.Inlines.Add(line);
            }
            // A LineBreak follows every line, including the last, so the text always ends with an
            // empty line.
            textBlock.Inlines.Add(new LineBreak());
        }
    }
}
