/*
 * Shows an enum-typed Value as a drop-down inside a templated control. The item list is rebuilt
 * from the enum's members whenever the template is applied or EnumType changes. The inner
 * ComboBox's SelectedValue is then bound two-way to Value, and DisplayText mirrors the selected
 * item's display name. A user selection that differs from Value is written back between BeginEdit
 * and EndEdit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// コンボボックス(Enum版)
    /// </summary>
    public class EnumComboBox : Control, IPropertyEditorControl
    {
        static EnumComboBox()
        {
            // The default style found for this type must supply a ComboBox named PART_ComboBox;
            // otherwise InitControl returns early and no items are filled in.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EnumComboBox), new FrameworkPropertyMetadata(typeof(EnumComboBox)));
        }

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(object), typeof(EnumComboBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public Type EnumType
        {
            get { return (Type)GetValue(EnumTypeProperty); }
            set { SetValue(EnumTypeProperty, value); }
        }

        public static readonly DependencyProperty EnumTypeProperty =
            DependencyProperty.Register(nameof(EnumType), typeof(Type), typeof(EnumComboBox), new FrameworkPropertyMetadata(null, new PropertyChangedCallback((s, a) => ((EnumComboBox)s).InitControl())));

        public string DisplayText
        {
            get { return (string)GetValue(DisplayTextProperty); }
            private set { SetValue(DisplayTextProperty, value); }
        }

        public static readonly DependencyProperty DisplayTextProperty =
            DependencyProperty.Register(nameof(DisplayText), typeof(string), typeof(EnumComboBox), new PropertyMetadata(""));

        /// <summary>
        /// Read only when the item list is rebuilt. Unlike the dependency properties, it is not
        /// watched for changes.
        /// </summary>
        public EnumComboBoxItemOrderRule OrderRule
        {
            get; set;
        }

        ComboBox? combobox;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The handler is detached from the previous template's ComboBox before the new part is
            // fetched, so a reapplied template does not leave it subscribed twice.
            RemoveEvent();
            GetControls();
            AddEvent();
            InitControl();
        }

        void GetControls()
        {
            combobox = GetTemplateChild("PART_ComboBox") as ComboBox;
        }

        void RemoveEvent()
        {
            if (combobox == null) return;
            combobox.SelectionChanged -= Combobox_SelectionChanged;
        }

        void AddEvent()
        {
            if (combobox == null) return;
            combobox.SelectionChanged += Combobox_SelectionChanged;
        }

        void InitControl()
        {
            if (combobox == null) return;
            if (EnumType == null) return;

            // The binding and handler are removed while ItemsSource is replaced, so selection
            // changes caused by the rebuild neither write into Value nor raise edit events.
            BindingOperations.ClearBinding(combobox, Selector.SelectedValueProperty);
            combobox.SelectionChanged -= Combobox_SelectionChanged;

            var enumNames = new List<string>();
            foreach (var name in EnumType.GetEnumNames())
            {
                enumNames.Add(name);
            }

            // Members whose display attribute sets AutoGenerateField to false are dropped. Within
            // one rule every sort key has a single type, and the fallback key 0 keeps declaration
            // order because OrderBy is stable. DistinctBy keeps only the first of several names
            // sharing one value.
            var enumMembers = enumNames
                .Select(name => new EnumComboBoxItemViewModel(EnumType, name))
                .Where(x => x.IsVisible)
                .OrderBy(x => OrderRule switch
                {
                    EnumComboBoxItemOrderRule.DisplayOrder => (object)x.Order,
                    EnumComboBoxItemOrderRule.DisplayName => x.Display,
                    EnumComboBoxItemOrderRule.ValueName => x.Value,
                    _ => 0
                })
                .DistinctBy(x => x.Value)
                .ToList();

            combobox.ItemsSource = enumMembers;
            combobox.SelectedValuePath = nameof(EnumComboBoxItemViewModel.Value);
            combobox.SelectionChanged += Combobox_SelectionChanged;

            // Bound last, so selecting the current Value fires the handler once; it sets
            // DisplayText and returns early because the values already match.
            combobox.SetBinding(Selector.SelectedValueProperty, new Binding(nameof(Value)) { Source = this, Mode = BindingMode.TwoWay });
        }

        private void Combobox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            DisplayText = (combobox?.SelectedItem as EnumComboBoxItemViewModel)?.Display ?? string.Empty;
            // A change that arrives through the Value binding already matches, so only a differing
            // user pick raises BeginEdit and EndEdit.
            if (Equals(combobox?.SelectedValue, Value)) return;
            BeginEdit?.Invoke(this, EventArgs.Empty);
            Value = combobox!.SelectedValue;
            EndEdit?.Invoke(this, EventArgs.Empty);
        }
    }
}
