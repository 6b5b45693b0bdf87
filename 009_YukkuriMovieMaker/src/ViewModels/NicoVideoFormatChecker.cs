/*
 * Checks a video's size and length against limits, fixing three flags at construction.
 * PropertyChanged discards subscribers because the values never change.
 */
using System;
using System.ComponentModel;
using System.Windows;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.ViewModels
{
    class NicoVideoFormatChecker : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged { add { } remove { } }

        public bool IsEnabled { get;}
        public bool VideoSize { get; }
        public bool VideoLength { get; }

        public NicoVideoFormatChecker(int width,int height,int fps, int length,Size videoSize, TimeSpan videoLength)
        {
            // True when either the width or the height is within its limit; the other dimension
            // may exceed its own.
            VideoSize = videoSize.Width <= width || videoSize.Height <= height;
            // Passes only when the time converted from length frames at fps is strictly shorter
            // than videoLength.
            VideoLength = FrameTime.FrameToTime(length, fps) < videoLength;
            IsEnabled = VideoSize && VideoLength;
        }
    }
}
