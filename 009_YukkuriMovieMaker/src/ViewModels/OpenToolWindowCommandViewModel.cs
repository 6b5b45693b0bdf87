/*
 * Turns a tool plugin into a menu entry, reading its Name and ViewModelType once when constructed.
 */
using System;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.ViewModels
{
    class OpenToolWindowCommandViewModel : Bindable
    {
        public OpenToolWindowCommandViewModel(IToolPlugin tool)
        {
            Header = tool.Name;
            ViewModelType = tool.ViewModelType;
        }
        public string Header { get; }
        public Type ViewModelType { get; }
    }
}
