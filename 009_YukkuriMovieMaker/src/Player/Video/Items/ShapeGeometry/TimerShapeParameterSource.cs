/*
 * Shows a timer as text by driving a private TextItem through a TextSource. Each Update computes
 * the timer value for the current frame and formats it. The text and font settings are copied into
 * the item only on the first call or when one of them differs from what the item holds. Only then
 * is the TextSource re-run and Output taken from its first output, so unchanged frames keep the
 * previous image.
 */
using System;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry
{
    class TimerShapeParameterSource : IShapeSource, IDrawable
    {
        private readonly TimerShapeParameter parameter;
        private readonly TextSource source;

        /// <summary>
        /// Null until the first Update.
        /// </summary>
        public ID2D1Image Output { get; private set; }
        

        private readonly DisposeCollector disposer = new();
        /// <summary>
        /// Forces the first UpdateResource call to fill the item even if every compared value
        /// already matches the item's defaults.
        /// </summary>
        private bool isFirst = true;

        readonly TextItem item = new();

        public TimerShapeParameterSource(IGraphicsDevicesAndContext devices, TimerShapeParameter parameter)
        {
            this.parameter = parameter;

            source = new(devices, item);
            disposer.Collect(source);
        }


        private bool UpdateResource(TimelineItemSourceDescription desc)
        {
            bool update = false;

            int frame = desc.ItemPosition.Frame;
            int length = desc.ItemDuration.Frame;
            TimeSpan time = desc.ItemPosition.Time;
            TimeSpan duration = desc.ItemDuration.Time;
            int fps = desc.FPS;

            double initialValue = parameter.InitialValue.GetValue(frame, length, fps);
            // The rate is given in percent, so 100 becomes a rate of 1.
            double playbackRate = parameter.PlaybackRate.GetValue(frame, length, fps) / 100;

            // Counting down starts at the initial value plus the item duration and falls to the
            // initial value at the item's end. For example, initial 0 with duration 10s gives 10
            // at time 0 and 0 at time 10s.
            if (parameter.Direction is TimerCountDirection.CountDown)
            {
                initialValue += duration.TotalSeconds;
                playbackRate *= -1;
            }

            // Seconds are rounded to hundredths before conversion to ticks. For example, initial
            // 15, rate -1 and time 2.004s give 12.996, which becomes 1300 hundredths and then 13s
            // in ticks.
            TimeSpan timerTimeSpan = TimeSpan.FromTicks((int)Math.Round((initialValue + time.TotalSeconds * playbackRate) * 100) * TimeSpan.TicksPerSecond / 100);

            // The s formats truncate to whole seconds and zero-pad, so 5.7s with ss gives 05. The
            // TimeSpan patterns print components, so ss and mm wrap at 60 and ff is hundredths.
            // Any other format value throws.
            var text = parameter.Format switch
            {
                TimerShapeFormat.s => ((int)timerTimeSpan.TotalSeconds).ToString("D1"),
                TimerShapeFormat.ss => ((int)timerTimeSpan.TotalSeconds).ToString("D2"),
                TimerShapeFormat.sss => ((int)timerTimeSpan.TotalSeconds).ToString("D3"),
                TimerShapeFormat.ssss => ((int)timerTimeSpan.TotalSeconds).ToString("D4"),
                TimerShapeFormat.ssff => timerTimeSpan.ToString("ss\\.ff"),
                TimerShapeFormat.mmss => timerTimeSpan.ToString("mm\\:ss"),
                TimerShapeFormat.mmssff => timerTimeSpan.ToString("mm\\:ss\\.ff"),
                TimerShapeFormat.hhmmss => timerTimeSpan.ToString("hh\\:mm\\:ss"),
                TimerShapeFormat.hhmmssff => timerTimeSpan.ToString("hh\\:mm\\:ss\\.ff"),
                _ => throw new NotImplementedException(),
            };

            // FontSize and LetterSpacing2 are compared with DeepEquals and copied into the item's
            // own values with CopyFrom rather than assigned.
            if (isFirst || 
                item.Text != text ||
                item.Font != parameter.Font ||
                !item.FontSize.DeepEquals(parameter.FontSize) ||
                !item.LetterSpacing2.DeepEquals(parameter.LetterSpacing2) ||
                item.BasePoint != parameter.BasePoint ||
                item.FontColor != parameter.FontColor ||
                item.Style != parameter.Style ||
                item.StyleColor != parameter.StyleColor ||
                item.Bold != parameter.Bold ||
                item.Italic != parameter.Italic)
            {
                update = true;

                item.Text = text;
                item.Font = parameter.Font;
                item.FontSize.CopyFrom(parameter.FontSize);
                item.LetterSpacing2.CopyFrom(parameter.LetterSpacing2);
                item.BasePoint = parameter.BasePoint;
                item.FontColor = parameter.FontColor;
                item.Style = parameter.Style;
                item.StyleColor = parameter.StyleColor;
                item.Bold = parameter.Bold;
                item.Italic = parameter.Italic;
            }

            isFirst = false;
            return update;
        }

        public void Update(TimelineItemSourceDescription desc)
        {
            // Skips re-rendering when nothing changed, keeping the previous Output.
            if (!UpdateResource(desc))
                return;

            source.Update(desc);
            Output = source.Outputs[0].Output;
        }


        #region IDisposable Support
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Disposes the TextSource created in the constructor.
                    disposer?.DisposeAndClear();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
