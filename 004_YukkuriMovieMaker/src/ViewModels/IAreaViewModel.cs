/*
 * Contract for an area's view model: a display title, a stable Id separate from the title, an
 * active flag, and the bound view model. It also provides change notification and disposal.
 */
using System;
using System.ComponentModel;

namespace YukkuriMovieMaker.ViewModels
{
    public interface IAreaViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// エリアに名前を表示する際に使用する
        /// </summary>
        string Title { get; }

        /// <summary>
        /// 一貫性の取れたID（Title/SubTitleIdなどとは異なる）
        /// </summary>
        string Id { get; }

        bool IsActive { get; set; }

        /// <summary>
        /// View内にバインド表示を含む場合はこのプロパティにViewModelを保持しておく必要があるため、このプロパティにViewModelを設定してください。
        /// </summary>
        object ViewModel { get; }
    }
}
