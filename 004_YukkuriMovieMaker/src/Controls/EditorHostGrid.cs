/*
 * A Grid whose UI Automation peer hides its children while the grid is not visible. A change to
 * Visibility resets the peer's child cache so automation clients see the new state.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Controls
{
    internal sealed class EditorHostGrid : Grid
    {
        protected override AutomationPeer OnCreateAutomationPeer() => new EditorHostGridAutomationPeer(this);

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == VisibilityProperty)
            {
                InvalidateAutomationChildren();
            }
        }

        internal void InvalidateAutomationChildren()
        {
            // FromElement returns only a peer that has already been created, so nothing is reset
            // when no automation client has asked for one.
            if (UIElementAutomationPeer.FromElement(this) is EditorHostGridAutomationPeer peer)
            {
                peer.InvalidateChildren();
            }
        }
    }
}
