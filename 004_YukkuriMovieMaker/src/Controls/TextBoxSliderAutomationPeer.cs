/*
 * Bridges a TextBoxSlider to UI Automation. Range queries read Value, Min, Max and Delta from the
 * slider, and SetValue writes back to it. The control calls AttachTextBoxPeer or DetachTextBoxPeer
 * when its text box changes, and the Raise methods when its value or name changes, so clients see
 * current children and property events.
 */
using System.Collections.Generic;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// Presents a TextBoxSlider to screen readers as one range value (a slider) whose name is the
    /// control's AutomationName; its text box is the only child.
    /// </summary>
    internal class TextBoxSliderAutomationPeer(TextBoxSlider owner) : FrameworkElementAutomationPeer(owner), IRangeValueProvider
    {
        /// <summary>
        /// Starts with the text box the owner exposes at construction; later changes arrive only
        /// through AttachTextBoxPeer and DetachTextBoxPeer.
        /// </summary>
        TextBox? textBox = owner.AutomationTextBox;

        TextBoxSlider Slider => (TextBoxSlider)Owner;

        protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Slider;
        protected override string GetClassNameCore() => nameof(TextBoxSlider);
        protected override string GetNameCore() => Slider.AutomationName ?? base.GetNameCore();

        public override object GetPattern(PatternInterface patternInterface)
        {
            // Returning this peer for RangeValue is what lets clients call Value, Minimum, Maximum
            // and SetValue below.
            return patternInterface == PatternInterface.RangeValue ? this : base.GetPattern(patternInterface);
        }

        protected override List<AutomationPeer>? GetChildrenCore()
        {
            if (textBox is null)
                return null;
            return UIElementAutomationPeer.CreatePeerForElement(textBox) is { } peer ? [peer] : null;
        }

        public void AttachTextBoxPeer(TextBox? newTextBox)
        {
            textBox = newTextBox;
            ResetChildrenCache();
        }

        public void DetachTextBoxPeer(TextBox? oldTextBox)
        {
            // Clears only when the box being detached is the current one, so a late detach of an
            // old box after a new one was attached keeps the new child.
            if (ReferenceEquals(textBox, oldTextBox))
                textBox = null;
            ResetChildrenCache();
        }

        public void RaiseRangeValuePropertyChanged(AutomationProperty property, object oldValue, object newValue)
        {
            RaisePropertyChangedEvent(property, oldValue, newValue);
        }

        public void RaiseNamePropertyChanged(string? oldName, string? newName)
        {
            RaisePropertyChangedEvent(AutomationElementIdentifiers.NameProperty, oldName ?? string.Empty, newName ?? string.Empty);
        }

        public double Value => Slider.Value;
        public double Minimum => Slider.Min;
        public double Maximum => Slider.Max;
        public double SmallChange => Slider.Delta;
        /// <summary>
        /// Both step sizes report Delta, so a small step and a large step move the value by the
        /// same amount.
        /// </summary>
        public double LargeChange => Slider.Delta;
        public bool IsReadOnly => !Slider.IsEnabled;
        public void SetValue(double value) => Slider.Value = value;
    }
}
