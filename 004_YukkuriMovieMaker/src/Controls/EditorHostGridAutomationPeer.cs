/*
 * The automation peer for EditorHostGrid: it reports itself as a Pane that is neither a control
 * nor a content element, and it lists no children while its owner is not Visible.
 */
using System.Windows;
using System.Windows.Automation.Peers;

namespace YukkuriMovieMaker.Controls
{
    internal sealed class EditorHostGridAutomationPeer(EditorHostGrid owner) : FrameworkElementAutomationPeer(owner)
    {
        private readonly EditorHostGrid owner = owner;

        protected override string GetClassNameCore() => nameof(EditorHostGrid);

        protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Pane;

        protected override bool IsControlElementCore() => false;

        protected override bool IsContentElementCore() => false;

        /// <summary>
        /// Both Hidden and Collapsed give an empty child list.
        /// </summary>
        protected override List<AutomationPeer> GetChildrenCore() =>
            owner.Visibility == Visibility.Visible
                ? base.GetChildrenCore()
                : [];

        /// <summary>
        /// Lets EditorHostGrid reset the protected children cache after a visibility change.
        /// </summary>
        internal void InvalidateChildren()
        {
            ResetChildrenCache();
        }
    }
}
