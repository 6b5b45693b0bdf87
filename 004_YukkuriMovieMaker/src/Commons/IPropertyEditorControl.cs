/*
 * Editor controls signal when an edit begins and ends; focusing defaults to doing nothing.
 */
using System;

namespace YukkuriMovieMaker.Commons
{
    public interface IPropertyEditorControl
    {
        event EventHandler? BeginEdit;
        event EventHandler? EndEdit;
        void SetFocus() { }  
    }
}
