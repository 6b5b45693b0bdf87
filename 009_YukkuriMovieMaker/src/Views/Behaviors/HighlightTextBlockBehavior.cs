/*
 * Renders a sequence of text segments into a TextBlock as separate Runs, giving the highlighted
 * ones a shared background brush. Setting the Segments attached property calls OnSegmentsChanged,
 * which rebuilds the TextBlock's Inlines from scratch each time.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace YukkuriMovieMaker.Views.Behaviors
{
    public record HighlightSegment(string Text, bool IsHighlighted);

    /// <summary>
    /// TextBlockにセグメント列を流し込んで、該当箇所の背景色を変えるためのアタッチドビヘイビア。
    /// Inlinesをbinding経由で直接操作できないため、AttachedProperty越しに変更通知を受けてRunを組み立てる。
    /// </summary>
    public static class HighlightTextBlockBehavior
    {
        /// <summary>
        /// Created once in the static constructor and frozen, so every highlighted Run in every
        /// TextBlock shares this single brush instance.
        /// </summary>
        private static readonly System.Windows.Media.Brush highlightBrush;

        static HighlightTextBlockBehavior()
        {
            highlightBrush = new SolidColorBrush(Color.FromArgb(0x60, 0xFF, 0xB9, 0x00));
            highlightBrush.Freeze();
        }

        /// <summary>
        /// Defaults to null; changes to the contents of an assigned collection are not observed,
        /// since nothing subscribes to them, so only assigning a new value rebuilds the text.
        /// </summary>
        public static readonly DependencyProperty SegmentsProperty =
            DependencyProperty.RegisterAttached("Segments", typeof(IEnumerable<HighlightSegment>), typeof(HighlightTextBlockBehavior),
                new PropertyMetadata(null, OnSegmentsChanged));

        public static void SetSegments(TextBlock element, IEnumerable<HighlightSegment> value)
        {
            element.SetValue(SegmentsProperty, value);
        }

        public static IEnumerable<HighlightSegment> GetSegments(TextBlock element)
        {
            return (IEnumerable<HighlightSegment>)element.GetValue(SegmentsProperty);
        }

        private static void OnSegmentsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not TextBlock tb)
            {
                return;
            }
            // Cleared before the type check so that a null or non-segment value leaves the
            // TextBlock empty instead of keeping the previous text.
            tb.Inlines.Clear();
            if (e.NewValue is not IEnumerable<HighlightSegment> segments)
            {
                return;
            }
            foreach (var segment in segments)
            {
                // Null or empty segments produce no Run.
                if (string.IsNullOrEmpty(segment.Text))
                {
                    continue;
                }
                var run = new Run(segment.Text);
                if (segment.IsHighlighted)
                {
                    run.Background = highlightBrush;
                }
                tb.Inlines.Add(run);
            }
        }
    }
}
