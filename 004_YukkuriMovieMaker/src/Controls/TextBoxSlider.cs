/*
 * A WPF control for editing one double, Value, through a text box and a slider. Every edit (a
 * slider drag, the arrow keys, the mouse wheel, typing, or UI Automation) runs between
 * OnStartEditing and OnEndEditing. These set IsEditing and raise BeginEdit and EndEdit, and ending
 * the edit rounds and clamps Value. ChangeMinMax widens the slider's visible range by a
 * power-of-two Scale once Value goes past DefaultMin or DefaultMax, and publishes the range as
 * CurrentMin and CurrentMax. OnApplyTemplate finds the PART_ elements, rebuilds the bindings and
 * handlers, and relinks the automation peer. The editing and cursor-lock flags are shared by all
 * handlers under locker.
 */
using System.Globalization;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Windows.Win32;
using YukkuriMovieMaker.Commons;
using Point = System.Drawing.Point;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
namespace YukkuriMovieMaker.Controls
{
	public class TextBoxSlider : Control, IPropertyEditorControl
	{
		/// <summary>
		/// Held by the wheel handlers, by the text commit and by start and end of editing.
		/// System.Threading.Lock lets the same thread enter again, so InvokeEndEditForTextBox can
		/// call OnEndEditing while it holds the lock.
		/// </summary>
		readonly Lock locker = new Lock();

		public static readonly DependencyProperty DefaultValueProperty = DependencyProperty.Register(nameof(DefaultValue), typeof(double), typeof(TextBoxSlider), new PropertyMetadata(0.0));
		/// <summary>
		/// While an edit is open, changes to Value do not rescale the range here. The editing
		/// handlers call ChangeMinMax themselves, and OnEndEditing calls it once IsEditing is
		/// false. Changes from outside rescale at once.
		/// </summary>
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(double), typeof(TextBoxSlider),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, static (s, a) =>
			{
				if (s is not TextBoxSlider slider)
				{
					return;
				}

				if (slider.IsEditing)
				{
					return;
				}

				slider.ChangeMinMax();
			}));
		public static readonly DependencyProperty UnitProperty = DependencyProperty.Register(nameof(Unit), typeof(string), typeof(TextBoxSlider), new FrameworkPropertyMetadata("px", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public static readonly DependencyProperty IsUnitVisibleProperty = DependencyProperty.Register(nameof(IsUnitVisible), typeof(bool), typeof(TextBoxSlider), new PropertyMetadata(true));
		/// <summary>
		/// Changing the format rebuilds the text box binding, because the format is part of that
		/// binding.
		/// </summary>
		public static readonly DependencyProperty StringFormatProperty = DependencyProperty.Register(nameof(StringFormat), typeof(string), typeof(TextBoxSlider), new FrameworkPropertyMetadata("F1", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, static (s, a) =>
		{
			(s as TextBoxSlider)?.UpdateTextBinding();
		}));
		/// <summary>
		/// One Delta is the change per logical pixel of drag. Delta also sets the rounding
		/// precision in FixValue and the wheel and key step in GetMediumDelta.
		/// </summary>
		public static readonly DependencyProperty DeltaProperty = DependencyProperty.Register(nameof(Delta), typeof(double), typeof(TextBoxSlider), new FrameworkPropertyMetadata(0.1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public static readonly DependencyProperty MinProperty = DependencyProperty.Register(nameof(Min), typeof(double), typeof(TextBoxSlider), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, static (s, _) =>
		{
			(s as TextBoxSlider)?.ChangeMinMax();
		}));
		public static readonly DependencyProperty MaxProperty = DependencyProperty.Register(nameof(Max), typeof(double), typeof(TextBoxSlider), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, static (s, _) =>
		{
			(s as TextBoxSlider)?.ChangeMinMax();
		}));
		/// <summary>
		/// DefaultMin and DefaultMax are the unscaled slider range that ChangeMinMax multiplies by
		/// AdjustedScale. Min and Max are the hard limits used for clamping.
		/// </summary>
		public static readonly DependencyProperty DefaultMixProperty = DependencyProperty.Register(nameof(DefaultMin), typeof(double), typeof(TextBoxSlider), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, static (s, _) =>
		{
			(s as TextBoxSlider)?.ChangeMinMax();
		}));
		public static readonly DependencyProperty DefaultMaxProperty = DependencyProperty.Register(nameof(DefaultMax), typeof(double), typeof(TextBoxSlider), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, static (s, _) =>
		{
			(s as TextBoxSlider)?.ChangeMinMax();
		}));
		public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register(nameof(Scale), typeof(int), typeof(TextBoxSlider), new FrameworkPropertyMetadata(1));
		/// <summary>
		/// Sets a lower bound for AdjustedScale, so the range can be kept wider than Value needs.
		/// </summary>
		public static readonly DependencyProperty MinScaleProperty = DependencyProperty.Register(nameof(MinScale), typeof(int), typeof(TextBoxSlider), new PropertyMetadata(1, static(s, a) =>
		{
			((TextBoxSlider)s).ChangeMinMax();
		}));
		public static readonly DependencyProperty AdjustedScaleProperty = DependencyProperty.Register(nameof(AdjustedScale), typeof(int), typeof(TextBoxSlider), new PropertyMetadata(1));
		/// <summary>
		/// Set only by ChangeMinMax, which keeps this within Min.
		/// </summary>
		public static readonly DependencyProperty CurrentMinProperty = DependencyProperty.Register(nameof(CurrentMin), typeof(double), typeof(TextBoxSlider), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public static readonly DependencyProperty CurrentMaxProperty = DependencyProperty.Register(nameof(CurrentMax), typeof(double), typeof(TextBoxSlider), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		/// <summary>
		/// Passed to the slider's Value binding. A value of -1 switches its trigger to LostFocus;
		/// any other value uses PropertyChanged with this delay.
		/// </summary>
		public static readonly DependencyProperty DelayProperty = DependencyProperty.Register(nameof(Delay), typeof(int), typeof(TextBoxSlider), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (s, _) =>
		{
			(s as TextBoxSlider)?.UpdateSliderValueBinding();
		}));
		public static readonly DependencyProperty TextBoxWidthProperty = DependencyProperty.Register(nameof(TextBoxWidth), typeof(double), typeof(TextBoxSlider), new PropertyMetadata(55.0));

		/// <summary>
		/// Captured when the text box gains focus, so that clicks outside, deactivation or a
		/// visibility change can commit the typed text. It is cleared in RemoveWindowEvent.
		/// </summary>
		Window? window;
		TextBox? textbox;
		Slider? slider;
		Control? arrow;

		/// <summary>
		/// isCursorLocked is true while a modifier or right or middle drag holds the mouse capture.
		/// isCursorHidden is true only when the system cursor was hidden, which happens only if an
		/// arrow part exists.
		/// </summary>
		bool isCursorLocked = false;
		bool isCursorHidden = false;
		/// <summary>
		/// Screen position in device pixels that the cursor returns to during a drag; drag distance
		/// is measured from it.
		/// </summary>
		Point cursorLockPoint;
		string? automationName;
		/// <summary>
		/// Set when focus arrives with the left button down; select-all then waits for mouse-up,
		/// which would otherwise collapse the selection.
		/// </summary>
		bool selectAllTextOnMouseUp = false;
		/// <summary>
		/// True while OnEndEditing runs, so that nested calls triggered by setting Value or by
		/// EndEdit handlers do not end the edit twice.
		/// </summary>
		bool isEndEditing = false;

		private bool IsEditing { get; set; } = false;

		public event EventHandler? BeginEdit;
		public event EventHandler? EndEdit;
		public event EventHandler<ScaleChangedEventArgs>? ScaleChanged;

		public double DefaultValue
		{
			get => (double)GetValue(DefaultValueProperty);
			set => SetValue(DefaultValueProperty, value);
		}
		public double Value
		{
			get => (double)GetValue(ValueProperty);
			set => SetValue(ValueProperty, value);
		}
		public string Unit
		{
			get => (string)GetValue(UnitProperty);
			set => SetValue(UnitProperty, value);
		}
		public bool IsUnitVisible
		{
			get => (bool)GetValue(IsUnitVisibleProperty);
			set => SetValue(IsUnitVisibleProperty, value);
		}
		public string StringFormat
		{
			get => (string)GetValue(StringFormatProperty);
			set => SetValue(StringFormatProperty, value);
		}
		public double Delta
		{
			get => (double)GetValue(DeltaProperty);
			set => SetValue(DeltaProperty, value);
		}
		public double Min
		{
			get => (double)GetValue(MinProperty);
			set => SetValue(MinProperty, value);
		}
		public double Max
		{
			get => (double)GetValue(MaxProperty);
			set => SetValue(MaxProperty, value);
		}
		public double DefaultMin
		{
			get => (double)GetValue(DefaultMixProperty);
			set => SetValue(DefaultMixProperty, value);
		}
		public double DefaultMax
		{
			get => (double)GetValue(DefaultMaxProperty);
			set => SetValue(DefaultMaxProperty, value);
		}
		public int Scale
		{
			get => (int)GetValue(ScaleProperty);
			set => SetValue(ScaleProperty, value);
		}
		public int MinScale
		{
			get => (int)GetValue(MinScaleProperty);
			set => SetValue(MinScaleProperty, value);
		}
		public int AdjustedScale
		{
			get => (int)GetValue(AdjustedScaleProperty);
			set => SetValue(AdjustedScaleProperty, value);
		}
		public double CurrentMin
		{
			get => (double)GetValue(CurrentMinProperty);
			private set => SetValue(CurrentMinProperty, value);
		}
		public double CurrentMax
		{
			get => (double)GetValue(CurrentMaxProperty);
			private set => SetValue(CurrentMaxProperty, value);
		}
		public int Delay
		{
			get => (int)GetValue(DelayProperty);
			set => SetValue(DelayProperty, value);
		}
		public double TextBoxWidth
		{
			get => (double)GetValue(TextBoxWidthProperty);
			set => SetValue(TextBoxWidthProperty, value);
		}

		static TextBoxSlider()
		{
			// Looks up the default style by this type, which supplies the template with the PART_
			// elements.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxSlider), new FrameworkPropertyMetadata(typeof(TextBoxSlider)));
		}

		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new TextBoxSliderAutomationPeer(this);
		}

		/// <summary>
		/// Forwards changes to UI Automation RangeValue events, but only once a peer of this
		/// control exists. Delta is reported as both small and large change, and IsEnabled is
		/// inverted into IsReadOnly.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			if (e.Property != ValueProperty
				&& e.Property != MinProperty
				&& e.Property != MaxProperty
				&& e.Property != DeltaProperty
				&& e.Property != IsEnabledProperty)
			{
				return;
			}

			if (UIElementAutomationPeer.FromElement(this) is not TextBoxSliderAutomationPeer peer)
			{
				return;
			}

			if (e.Property == ValueProperty)
			{
				peer.RaiseRangeValuePropertyChanged(RangeValuePatternIdentifiers.ValueProperty, e.OldValue, e.NewValue);
			}
			else if (e.Property == MinProperty)
			{
				peer.RaiseRangeValuePropertyChanged(RangeValuePatternIdentifiers.MinimumProperty, e.OldValue, e.NewValue);
			}
			else if (e.Property == MaxProperty)
			{
				peer.RaiseRangeValuePropertyChanged(RangeValuePatternIdentifiers.MaximumProperty, e.OldValue, e.NewValue);
			}
			else if (e.Property == DeltaProperty)
			{
				peer.RaiseRangeValuePropertyChanged(RangeValuePatternIdentifiers.SmallChangeProperty, e.OldValue, e.NewValue);
				peer.RaiseRangeValuePropertyChanged(RangeValuePatternIdentifiers.LargeChangeProperty, e.OldValue, e.NewValue);
			}
			else if (e.Property == IsEnabledProperty)
			{
				peer.RaiseRangeValuePropertyChanged(RangeValuePatternIdentifiers.IsReadOnlyProperty, !(bool)e.OldValue, !(bool)e.NewValue);
			}
		}

		public override void OnApplyTemplate()
		{
			// A new template mid-edit first ends the edit, so that the cursor and mouse capture
			// are restored on the old parts before their handlers are removed.
			if (IsEditing || isCursorLocked || isCursorHidden)
			{
				OnEndEditing(true);
			}

			TextBox? previousAutomationTextBox = textbox;
			base.OnApplyTemplate();
			// Must run before the fields are reassigned, because it unhooks handlers from the
			// previous parts.
			RemoveEvent();

			textbox = GetTemplateChild("PART_TextBox") as TextBox;
			slider = GetTemplateChild("PART_Slider") as Slider;
			arrow = GetTemplateChild("PART_Arrow") as Control;

			UpdateTextBinding();
			UpdateSliderValueBinding();

			AddEvent();
			ChangeMinMax();

			// The peer moves its link from the previous text box to the new one.
			if (UIElementAutomationPeer.FromElement(this) is TextBoxSliderAutomationPeer textBoxPeer)
			{
				textBoxPeer.DetachTextBoxPeer(previousAutomationTextBox);
				textBoxPeer.AttachTextBoxPeer(textbox);
			}
		}

		internal TextBox? AutomationTextBox => textbox;

		internal string? AutomationName
		{
			get => automationName;
			set
			{
				// The name-change event is raised only when the name the peer reports differs
				// before and after the field is updated.
				if (automationName == value)
				{
					return;
				}

				if (UIElementAutomationPeer.FromElement(this) is not TextBoxSliderAutomationPeer peer)
				{
					automationName = value;
					return;
				}

				string? oldName = peer.GetName();
				automationName = value;
				string? newName = peer.GetName();
				if (!string.Equals(oldName, newName, StringComparison.Ordinal))
				{
					peer.RaiseNamePropertyChanged(oldName, newName);
				}
			}
		}

		internal void SetValueFromAutomation(double value)
		{
			// Opens its own edit session only if none is open and none is ending. Otherwise the
			// value joins the current session, and BeginEdit and EndEdit still come in matching
			// pairs; finally closes a session opened here even if setting Value throws.
			bool startedEditing = !IsEditing && !isEndEditing;
			try
			{
				if (startedEditing)
				{
					OnStartEditing(this, EventArgs.Empty);
				}

				Value = FixValue(value);
			}
			finally
			{
				if (startedEditing)
				{
					OnEndEditing();
				}
			}
		}

		private void RemoveEvent()
		{
			if (textbox is not null)
			{
				textbox.GotFocus -= Textbox_GotFocus;
				textbox.LostFocus -= Textbox_LostFocus;
				textbox.KeyDown -= Textbox_KeyDown;
				textbox.PreviewKeyDown -= Textbox_PreviewKeyDown;
				textbox.PreviewMouseUp -= Textbox_PreviewMouseUp;
				textbox.PreviewMouseWheel -= Textbox_PreviewMouseWheel;
			}
			if (slider is not null)
			{
				// Gaining any pointer capture on the slider opens an edit, and losing it ends one.
				// Unloading also ends the edit, so a removed slider cannot leave the cursor
				// hidden.
				slider.GotMouseCapture -= OnStartEditing;
				slider.GotTouchCapture -= OnStartEditing;
				slider.GotStylusCapture -= OnStartEditing;
				slider.LostMouseCapture -= OnEndSliderEditing;
				slider.LostTouchCapture -= OnEndSliderEditing;
				slider.LostStylusCapture -= OnEndSliderEditing;

				slider.PreviewKeyDown -= Slider_PreviewKeyDown;
				slider.PreviewKeyUp -= Slider_PreviewKeyUp;
				slider.PreviewMouseWheel -= Slider_PreviewMouseWheel;
				slider.PreviewMouseDown -= Slider_PreviewMouseDown;
				slider.PreviewMouseUp -= Slider_PreviewMouseUp;
				slider.PreviewMouseMove -= Slider_PreviewMouseMove;
				slider.IsEnabledChanged -= Slider_IsEnabledChanged;
				slider.Unloaded -= OnEndSliderEditing;
			}
		}
		private void AddEvent()
		{
			if (textbox is not null)
			{
				textbox.GotFocus += Textbox_GotFocus;
				textbox.LostFocus += Textbox_LostFocus;
				textbox.KeyDown += Textbox_KeyDown;
				textbox.PreviewKeyDown += Textbox_PreviewKeyDown;
				textbox.PreviewMouseUp += Textbox_PreviewMouseUp;
				textbox.PreviewMouseWheel += Textbox_PreviewMouseWheel;
			}
			if (slider is not null)
			{
				slider.GotMouseCapture += OnStartEditing;
				slider.GotTouchCapture += OnStartEditing;
				slider.GotStylusCapture += OnStartEditing;
				slider.LostMouseCapture += OnEndSliderEditing;
				slider.LostTouchCapture += OnEndSliderEditing;
				slider.LostStylusCapture += OnEndSliderEditing;

				slider.PreviewKeyDown += Slider_PreviewKeyDown;
				slider.PreviewKeyUp += Slider_PreviewKeyUp;
				slider.PreviewMouseWheel += Slider_PreviewMouseWheel;
				slider.PreviewMouseDown += Slider_PreviewMouseDown;
				slider.PreviewMouseUp += Slider_PreviewMouseUp;
				slider.PreviewMouseMove += Slider_PreviewMouseMove;
				slider.IsEnabledChanged += Slider_IsEnabledChanged;
				slider.Unloaded += OnEndSliderEditing;
			}
		}

		private void Slider_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Disabling the slider in the middle of an edit or drag ends it, so the cursor is
			// shown again and capture released.
			if (slider!.IsEnabled)
			{
				return;
			}

			if (!IsEditing && !isCursorLocked && !isCursorHidden)
			{
				return;
			}

			OnEndSliderEditing(this, EventArgs.Empty);
		}

		private void Textbox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Wheel turns are ignored unless the text box has focus or a modifier is held.
			if (!textbox!.IsFocused && Keyboard.Modifiers == ModifierKeys.None)
			{
				return;
			}

			using var scope = locker.EnterScope();
			if (IsEditing)
			{
				// Step is GetMediumDelta, ten times that with Shift. Example: Delta 0.01 gives 0.1
				// per notch, or 1 with Shift. The sign of the wheel delta sets the direction.
				var delta = GetMediumDelta() * (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) ? 10 : 1);
				Value = Math.Clamp(Value + delta * Math.Sign(e.Delta), Min, Max);
				ChangeMinMax();
			}
			else
			{
				// Outside an edit, BeginEdit and EndEdit are raised around this one step without
				// setting IsEditing, so the value is clamped but not rounded.
				BeginEdit?.Invoke(this, EventArgs.Empty);
				var delta = GetMediumDelta() * (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) ? 10 : 1);
				Value = Math.Clamp(Value + delta * Math.Sign(e.Delta), Min, Max);
				ChangeMinMax();
				EndEdit?.Invoke(this, EventArgs.Empty);
			}
			e.Handled = true;
		}

		private void Slider_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			var left = e.LeftButton;
			var right = e.RightButton;
			var middle = e.MiddleButton;
			var modifier = Keyboard.Modifiers;
			// A left press with any modifier, or a right or middle press, enters drag mode. A
			// plain left press is left to the slider's own thumb handling.
			if (left is MouseButtonState.Pressed && modifier is not ModifierKeys.None || right is MouseButtonState.Pressed || middle is MouseButtonState.Pressed)
			{
				if (IsEditing)
				{
					return;
				}
				if (!HideCursor())
				{
					return;
				}
				e.Handled = true;
				OnStartEditing(sender, e);
			}
		}

		/// <summary>
		/// Returns false if a drag is already locked or if the mouse capture fails; in the failure
		/// case ShowCursor undoes the hiding. isCursorLocked is checked again after CaptureMouse,
		/// because handlers that run during capture may already have cleared it.
		/// </summary>
		private bool HideCursor()
		{
			if (isCursorLocked)
			{
				return false;
			}

			isCursorLocked = true;
			PInvoke.GetCursorPos(out cursorLockPoint);

			if (arrow is not null)
			{
				SetCursorVisibility(false);
				isCursorHidden = true;
				var pos = Mouse.GetPosition(this);
				// The arrow is drawn at the thumb's horizontal position and the pointer's vertical
				// position, standing in for the hidden system cursor.
				Canvas.SetLeft(arrow, GetCurrentValuePosition());
				Canvas.SetTop(arrow, pos.Y);
				arrow.Visibility = Visibility.Visible;
			}
			try
			{
				if (!slider!.CaptureMouse() || !isCursorLocked || !slider.IsMouseCaptured)
				{
					ShowCursor();
					return false;
				}
			}
			catch
			{
				ShowCursor();
				throw;
			}
			return true;
		}

		/// <summary>
		/// The flags are cleared before the capture is released. ReleaseMouseCapture raises
		/// LostMouseCapture, which leads back here through OnEndSliderEditing and OnEndEditing, and
		/// the cleared flags make that nested call return early.
		/// </summary>
		private void ShowCursor()
		{
			if (!isCursorLocked && !isCursorHidden)
			{
				return;
			}

			var isCursorPositionLocked = isCursorLocked;
			var wasCursorHidden = isCursorHidden;
			isCursorLocked = false;
			isCursorHidden = false;

			if (wasCursorHidden)
			{
				SetCursorVisibility(true);
			}

			slider?.ReleaseMouseCapture();
			if (isCursorPositionLocked && slider is not null)
			{
				var pos = new System.Windows.Point(GetCurrentValuePosition(), 0);
				// The cursor is placed over the thumb's final position, at the height of the
				// original press. If the slider is no longer shown, it returns to the press point
				// instead.
				if (slider.IsLoaded && PresentationSource.FromVisual(slider) is not null)
				{
					var p = slider.PointToScreen(pos);
					SetCursorPosition((int)p.X, cursorLockPoint.Y);
				}
				else
				{
					SetCursorPosition(cursorLockPoint.X, cursorLockPoint.Y);
				}
			}

			if (arrow is not null)
			{
				arrow.Visibility = Visibility.Collapsed;
			}
		}

		private void SetCursorVisibility(bool isVisible)
		{
			// Win32 ShowCursor keeps a display counter, so each hide must be matched by exactly
			// one show; isCursorHidden tracks that pairing.
			PInvoke.ShowCursor(isVisible);
		}

		private void SetCursorPosition(int x, int y)
		{
			PInvoke.SetCursorPos(x, y);
		}

		private double GetCurrentValuePosition()
		{
			// Thumb centre in slider coordinates, assuming a 5-pixel inset on each side. Example:
			// range 0 to 10, value 5, width 110 gives 0.5 × 100 + 5 = 55.
			return (slider!.Value - slider.Minimum) / (slider.Maximum - slider.Minimum) * (slider.ActualWidth - 10) + 5;
		}

		private void Slider_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			switch (e.ChangedButton)
			{
				case MouseButton.Left:
				case MouseButton.Middle:
				case MouseButton.Right:
				{
					// Releasing any of the three buttons ends a drag or capture, with rounding.
					if (slider!.IsMouseCaptured || isCursorLocked)
					{
						OnEndEditing(true);
					}
					break;
				}
			}
		}

		private void Slider_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			if (!IsEditing || !isCursorLocked)
			{
				return;
			}
			// Cursor positions are in device pixels, so the horizontal movement is divided by the
			// DPI scale. That way each logical pixel of drag changes Value by one Delta step.
			var dpi = PresentationSource.FromVisual(this)!.CompositionTarget!.TransformToDevice.M11;
			PInvoke.GetCursorPos(out var placement);
			// Movement is measured from the lock point and the cursor is then put back, so each
			// move event sees only the new offset. Example: DPI scale 1.5 and a 3-pixel move give
			// round(2) = 2 steps, which is +0.2 when Delta is 0.1. Shift multiplies the raw pixel
			// count by 10 before the division.
			var delta = placement.X - cursorLockPoint.X;
			if (delta == 0)
			{
				return;
			}
			if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
			{
				delta *= 10;
			}
			Value = Math.Clamp(Value + Math.Round(delta / dpi) * Delta, Min, Max);
			ChangeMinMax();
			// With the arrow, the cursor stays hidden at the press point and only the arrow moves.
			// Without it, the lock point follows the thumb so the visible cursor tracks it.
			if (arrow is not null)
			{
				Canvas.SetLeft(arrow, GetCurrentValuePosition());
				SetCursorPosition(cursorLockPoint.X, cursorLockPoint.Y);
			}
			else
			{
				var pos = new System.Windows.Point(GetCurrentValuePosition(), 0);
				var s = slider!.PointToScreen(pos);
				cursorLockPoint.X = (int)s.X;
				SetCursorPosition(cursorLockPoint.X, cursorLockPoint.Y);
			}
			e.Handled = true;
		}

		private void Slider_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Wheel on the slider does nothing unless a modifier is held or a drag is active.
			if (Keyboard.Modifiers is ModifierKeys.None && !isCursorLocked)
			{
				return;
			}
			using var scope = locker.EnterScope();
			if (isCursorLocked && IsEditing)
			{
				var delta = GetMediumDelta() * (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) ? 10 : 1);
				Value = Math.Clamp(Value + delta * Math.Sign(e.Delta), Min, Max);
				ChangeMinMax();
				if (arrow is not null)
				{
					Canvas.SetLeft(arrow, GetCurrentValuePosition());
					SetCursorPosition(cursorLockPoint.X, cursorLockPoint.Y);
				}
				else
				{
					var pos = new System.Windows.Point(GetCurrentValuePosition(), 0);
					var s = slider!.PointToScreen(pos);
					cursorLockPoint.X = (int)s.X;
					SetCursorPosition(cursorLockPoint.X, cursorLockPoint.Y);
				}
				e.Handled = true;
				return;
			}
			// An edit already open without a drag, such as from the keyboard, ignores the wheel
			// and leaves the event unhandled.
			if (IsEditing)
			{
				return;
			}
			// A one-step edit session, so OnEndEditing also rounds the new value.
			OnStartEditing(this, EventArgs.Empty);
			var d = GetMediumDelta() * (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) ? 10 : 1);
			Value = Math.Clamp(Value + d * Math.Sign(e.Delta), Min, Max);
			OnEndEditing();
			e.Handled = true;
		}

		/// <summary>
		/// One shared instance, so UpdateTextBinding can tell its own binding apart by reference.
		/// </summary>
		internal static CaluculationConverter CaluculationConverterInstance { get; } = new();

		/// <summary>
		/// The text shows the slider's Value, not this control's Value. The Explicit trigger means
		/// typed text reaches the slider only when InvokeEndEditForTextBox calls UpdateSource. An
		/// identical existing binding is kept, and nothing happens until both parts exist.
		/// </summary>
		private void UpdateTextBinding()
		{
			if (textbox is null)
			{
				return;
			}
			if (slider is null)
			{
				return;
			}
			// "F1" becomes "{0:F1}", so 2.345 displays as "2.3" in a culture that uses a point for
			// decimals.
			var format = "{0:" + this.StringFormat + "}";
			var culture = CultureInfo.CurrentCulture;
			if (BindingOperations.GetBindingBase(textbox, TextBox.TextProperty) is Binding existing
				&& existing.Source == slider
				&& existing.Path?.Path == nameof(Value)
				&& existing.StringFormat == format
				&& existing.Mode == BindingMode.Default
				&& existing.UpdateSourceTrigger == UpdateSourceTrigger.Explicit
				&& existing.Converter == CaluculationConverterInstance
				&& Equals(existing.ConverterCulture, culture))
			{
				return;
			}
			textbox.SetBinding(TextBox.TextProperty, new Binding(nameof(Value))
			{
				Source = slider,
				StringFormat = format,
				UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
				Converter = CaluculationConverterInstance,
				ConverterCulture = culture,
			});
		}

		private void UpdateSliderValueBinding()
		{
			if (slider is null)
			{
				return;
			}
			// Rebuilt only when Delay or the trigger it implies no longer matches the existing
			// binding.
			var updateSourceTrigger = Delay == -1 ? UpdateSourceTrigger.LostFocus : UpdateSourceTrigger.PropertyChanged;
			if (BindingOperations.GetBindingBase(slider, Slider.ValueProperty) is Binding existing
				&& existing.Source == this
				&& existing.Path?.Path == nameof(Value)
				&& existing.Delay == Delay
				&& existing.Mode == BindingMode.Default
				&& existing.UpdateSourceTrigger == updateSourceTrigger)
			{
				return;
			}
			slider.SetBinding(Slider.ValueProperty, new Binding(nameof(Value))
			{
				Source = this,
				Delay = Delay,
				UpdateSourceTrigger = updateSourceTrigger,
			});
		}

		private void Slider_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key is not (Key.Left or Key.Right or Key.Up or Key.Down))
			{
				return;
			}
			// Key repeat calls this again, but OnStartEditing returns early while an edit is open.
			OnStartEditing(this, EventArgs.Empty);
		}

		private void Slider_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key is not (Key.Left or Key.Right or Key.Up or Key.Down))
			{
				return;
			}
			OnEndEditing();
		}

		private void Textbox_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.Key)
			{
				// Enter and Escape both commit the typed text and move focus away. Escape does not
				// restore the previous text.
				case Key.Enter:
				case Key.Escape:
					{
						FocusHelper.FocusWindowContent(this);
						InvokeEndEditForTextBox();
						e.Handled = true;
						break;
					}
			}
		}

		private void Textbox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			e.Handled = true;
			// Up and Down step Value by GetMediumDelta, ten times with Shift, which here must be
			// the only modifier. Every other key is passed on unhandled.
			var d = GetMediumDelta() * (Keyboard.Modifiers == ModifierKeys.Shift ? 10 : 1);
			if (e.Key == Key.Up)
			{
				Value = Math.Clamp(Value + d, Min, Max);
				ChangeMinMax();
			}
			else if (e.Key == Key.Down)
			{
				Value = Math.Clamp(Value - d, Min, Max);
				ChangeMinMax();
			}
			else
			{
				e.Handled = false;
			}
		}

		private void Textbox_GotFocus(object sender, RoutedEventArgs e)
		{
			// The window is hooked so that clicking elsewhere, switching windows or hiding the
			// window commits the text.
			window = Window.GetWindow(this);
			AddWindowEvent();
			OnStartEditing(this, EventArgs.Empty);
			if (Mouse.LeftButton == MouseButtonState.Pressed)
			{
				selectAllTextOnMouseUp = true;
			}
			else
			{
				textbox!.SelectAll();
			}
		}

		private void Textbox_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			if (selectAllTextOnMouseUp)
			{
				selectAllTextOnMouseUp = false;
				// Deferred until after the text box has processed the mouse-up. Text the user
				// selected by dragging is kept; otherwise everything is selected.
				Dispatcher.BeginInvoke(() =>
				{
					if (string.IsNullOrWhiteSpace(textbox!.SelectedText))
					{
						textbox.SelectAll();
					}
				});
			}
		}

		private void Textbox_LostFocus(object sender, EventArgs e)
		{
			RemoveWindowEvent();
			InvokeEndEditForTextBox();
		}

		/// <summary>
		/// Commits typed text and closes the edit; it does nothing if no edit is open.
		/// </summary>
		private void InvokeEndEditForTextBox()
		{
			using var scope = locker.EnterScope();
			if (IsEditing == false)
			{
				return;
			}
			textbox!.Select(0, 0);
			var text = textbox.Text;
			// Text that still equals the formatted current value ends the edit without rounding.
			// Example: Value 1.234 shown as "1.2" with F1 stays 1.234 instead of becoming 1.2.
			if (IsCurrentValueDisplayText(text))
			{
				textbox.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
				OnEndEditing(false);
				return;
			}
			// TryParse here uses the current culture.
			if (double.TryParse(text, out var parsedValue))
			{
				Value = FixValue(parsedValue);
			}
			else if (string.IsNullOrWhiteSpace(text))
			{
				// 無効な入力時はデフォルト値を使用
				Value = DefaultValue;
				textbox.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
			}
			else
			{
				// Any other text goes through CaluculationConverter into the slider's Value, and
				// then through the slider's binding into this control. For example, "2*3" becomes
				// 6.
				textbox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
				var bindingExpression = slider!.GetBindingExpression(Slider.ValueProperty);
				if (bindingExpression?.IsDirty == true)
				{
					bindingExpression.UpdateSource();
				}
			}
			OnEndEditing();
		}

		/// <summary>
		/// Formats Value with the binding's own format and culture and compares it to the text
		/// exactly. A format the binding cannot apply counts as a mismatch.
		/// </summary>
		private bool IsCurrentValueDisplayText(string text)
		{
			if (textbox is null)
			{
				return false;
			}

			if (BindingOperations.GetBindingBase(textbox, TextBox.TextProperty) is not Binding binding
				|| binding.StringFormat is null)
			{
				return false;
			}

			var culture = binding.ConverterCulture ?? CultureInfo.CurrentCulture;

			try
			{
				return string.Equals(string.Format(culture, binding.StringFormat, Value), text, StringComparison.Ordinal);
			}
			catch (FormatException)
			{
				return false;
			}
		}

		private void AddWindowEvent()
		{
			if (window is null)
			{
				return;
			}
			window.PreviewMouseDown += Window_PreviewMouseLeftButtonDown;
			window.Deactivated += Window_Deactivated;
			window.IsVisibleChanged += Window_IsVisibleChanged;
		}
		private void RemoveWindowEvent()
		{
			if (window is null)
			{
				return;
			}
			window.PreviewMouseDown -= Window_PreviewMouseLeftButtonDown;
			window.Deactivated -= Window_Deactivated;
			window.IsVisibleChanged -= Window_IsVisibleChanged;
			// Cleared so a later AddWindowEvent hooks whatever window holds the control at that
			// time.
			window = null;
		}

		private void Window_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// A hit inside this control keeps the edit open. Any mouse button pressed elsewhere in
			// the window commits it.
			if (VisualTreeHelper.HitTest(this, e.GetPosition(this)) is not null)
			{
				return;
			}
			FocusHelper.FocusWindowContent(this);
			InvokeEndEditForTextBox();
		}

		private void Window_Deactivated(object? sender, EventArgs e)
		{
			FocusHelper.FocusWindowContent(this);
			InvokeEndEditForTextBox();
		}
		private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			FocusHelper.FocusWindowContent(this);
			InvokeEndEditForTextBox();
		}

		/// <summary>
		/// Calls made while an edit is open do nothing, so BeginEdit fires once per session.
		/// </summary>
		private void OnStartEditing(object sender, EventArgs e)
		{
			using var scope = locker.EnterScope();
			if (IsEditing)
			{
				return;
			}
			IsEditing = true;
			BeginEdit?.Invoke(this, EventArgs.Empty);
		}

		private void OnEndSliderEditing(object sender, EventArgs e)
		{
			// Pushes a slider value that Delay or a LostFocus trigger is still holding back, so
			// the final drag position reaches Value before it is rounded.
			var bindingExpression = slider!.GetBindingExpression(Slider.ValueProperty);
			if (bindingExpression?.IsDirty == true)
			{
				bindingExpression.UpdateSource();
			}
			OnEndEditing();
		}

		private void OnEndEditing(bool roundValue = true)
		{
			using var scope = locker.EnterScope();
			// Without an open edit this only restores the cursor. That covers a drag that locked
			// the cursor after an edit had already closed.
			if (!IsEditing)
			{
				if (isCursorLocked || isCursorHidden)
				{
					ShowCursor();
				}
				return;
			}
			if (isEndEditing) return;
			isEndEditing = true;
			try
			{
				if (isCursorLocked)
				{
					ShowCursor();
				}
				// Rounding is skipped only for unchanged text in the text box. IsEditing is
				// cleared before EndEdit and ChangeMinMax, so Value changes made by those handlers
				// rescale the range again.
				Value = roundValue ? FixValue(Value) : Math.Clamp(Value, Min, Max);
				IsEditing = false;
				EndEdit?.Invoke(this, EventArgs.Empty);
				ChangeMinMax();
			}
			finally
			{
				isEndEditing = false;
			}
		}

		private double FixValue(double value)
		{
			// Decimal places come from Delta. Example: Delta 0.1 gives 1/0.1/10 + 1 = 2 places,
			// Delta 1 gives 1, Delta 0.01 gives 11. The result is clamped to 0 through 15, and the
			// rounded value is then clamped to Min and Max.
			var decimals = Math.Clamp((int)(1 / Delta / 10 + 1), 0, 15);
			value = Math.Round(value, decimals, MidpointRounding.AwayFromZero);
			value = Math.Clamp(value, Min, Max);
			return value;
		}

		private double GetMediumDelta()
		{
			// Ten Delta steps, capped at 1. Example: Delta 0.1 or 0.5 gives 1, and Delta 0.01
			// gives 0.1.
			return Math.Min(1, Delta * 10);
		}

		private void ChangeMinMax()
		{
			var value = Value;
			// Value is divided by the negative DefaultMin, or by DefaultMax when it is not zero,
			// and floored. One is added, and the result is rounded up to a power of two. Example:
			// DefaultMax 100 and Value 250 give floor 2, then 3, so Scale is 4. Value 50 gives
			// Scale 1, and Value 100 gives Scale 2.
			Scale = (int)Math.Pow(2, Math.Ceiling(Math.Log(Math.Max(Math.Floor(DefaultMin >= 0 ? 0 : value / DefaultMin), Math.Floor(DefaultMax == 0 ? 0 : value / DefaultMax)) + 1, 2)));
			if (Scale > 1)
			{
				// A value sitting exactly on a hard limit that is a multiple of the default range
				// keeps the smaller scale. Example: Max 100 and Value 100 give Scale 1, not 2.
				if (DefaultMin * (Scale - 1) == Value && DefaultMin * (Scale - 1) == Min ||
					DefaultMax * (Scale - 1) == Value && DefaultMax * (Scale - 1) == Max)
				{
					Scale--;
				}
			}
			AdjustedScale = Math.Max(MinScale, Scale);
			// Multiplying stretches the default range outward on its own side. The inner Min and
			// Max keep it at least as wide as the default, and the outer call clamps it to the
			// hard limits.
			CurrentMin = Math.Max(Math.Min(DefaultMin * AdjustedScale, DefaultMin), Min);
			CurrentMax = Math.Min(Math.Max(DefaultMax * AdjustedScale, DefaultMax), Max);
			// Raised on every call, even when Scale has not changed. It carries Scale, not
			// AdjustedScale.
			ScaleChanged?.Invoke(this, new ScaleChangedEventArgs(Scale));
		}

		public class ScaleChangedEventArgs : EventArgs
		{
			public ScaleChangedEventArgs(int scale)
			{
				Scale = scale;
			}
			public int Scale { get; }
		}

		/// <summary>
		/// Convert passes the value through unchanged. ConvertBack turns a plain number or an NCalc
		/// arithmetic expression into a double.
		/// </summary>
		public class CaluculationConverter : IValueConverter
		{
			public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
			{
				return value;
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			{
				if (value is not string str)
				{
					return value;
				}

				// 数値形式の場合は文字列結合処理を回避
				if (double.TryParse(str, out var directNum))
				{
					return directNum;
				}
				try
				{
					// The "1.0 * " prefix makes the expression non-integer. Decimal and double
					// results become doubles, and any other result returns the original string.
					var result = new NCalc.Expression("1.0 * " + str, NCalc.ExpressionOptions.IgnoreCaseAtBuiltInFunctions).Evaluate();
					return result switch
					{
						decimal decimalValue => (double)decimalValue,
						double doubleValue => doubleValue,
						_ => value,
					};
				}
				catch
				{
					// UnsetValue makes the binding leave the slider's value as it was when the
					// expression cannot be evaluated.
					return DependencyProperty.UnsetValue;
				}
			}
		}
	}
}
