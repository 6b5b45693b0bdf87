/*
 * Adds a nullable IsSelected to change notification and disposal.
 */
using System.ComponentModel;

namespace YukkuriMovieMaker.ViewModels
{
    internal interface ITemplateEditorItemViewModel :
        INotifyPropertyChanged,
        IDisposable
    {
        bool? IsSelected { get; set; }
    }
}
