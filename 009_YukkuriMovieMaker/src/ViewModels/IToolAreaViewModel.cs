using System;
using System.ComponentModel;
using System.Reactive.Linq;
using YukkuriMovieMaker.Controls;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// A tool panel that can be docked. It is IDisposable, so whoever owns it must dispose it when
    /// it is closed.
    /// </summary>
    interface IToolAreaViewModel : INotifyPropertyChanged, IDisposable, IAreaViewModel
    {
        /// <summary>
        /// 非表示にできるかどうか
        /// </summary>
        bool CanHide { get; }
        /// <summary>
        /// 閉じられるかどうか
        /// </summary>
        bool CanClose { get; }
        /// <summary>
        /// 表示中かどうか
        /// </summary>
        bool IsVisible { get; set; }
        /// <summary>
        /// 選択中かどうか
        /// </summary>
        bool IsSelected { get; set; }
    }
}
