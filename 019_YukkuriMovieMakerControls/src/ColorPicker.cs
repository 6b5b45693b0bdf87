/*
 * Implements a templated WPF color editor whose single source of truth is Value, a Color that
 * binds two way. A change to Value fans out to RGB bytes, HSV bytes, LCh doubles and a hex code
 * while IsValueChanging is set. Edits from the template sliders, the saturation/value thumb and
 * the hex or name text flow back into Value, so each edit passes through one property callback.
 * OnApplyTemplate looks up the PART_ elements, rewires their handlers and installs the palette
 * commands. Opening the popup raises BeginEdit and hooks the host window so outside clicks,
 * deactivation or visibility changes close it; closing raises EndEdit.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Controls;

public partial class ColorPicker : Control, IPropertyEditorControl
{
    /// <summary>
    /// Raised when the popup opens; isEditing pairs it with EndEdit, so each BeginEdit is followed
    /// by at most one EndEdit.
    /// </summary>
    public event EventHandler? BeginEdit;

    public event EventHandler? EndEdit;

    /// <summary>
    /// Slider_ValueChanged groups a1, a2 and a3 with the RGB, HSV and LCh sliders respectively.
    /// </summary>
    Slider? a1Slider;
    Slider? a2Slider;
    Slider? a3Slider;
    TextBox? a1TextBox;
    TextBox? a2TextBox;
    TextBox? a3TextBox;
    Slider? rSlider;
    Slider? gSlider;
    Slider? bSlider;
    Slider? hSlider;
    Slider? sSlider;
    Slider? vSlider;
    Slider? LChLSlider;
    Slider? LChCSlider;
    Slider? LChHSlider;
    TextBox? rTextBox;
    TextBox? gTextBox;
    TextBox? bTextBox;
    TextBox? hTextBox;
    TextBox? sTextBox;
    TextBox? vTextBox;
    TextBox? LChLTextBox;
    TextBox? LChCTextBox;
    TextBox? LChHTextBox;
    TextBox? rgbCodeTextBox;
    Slider? mainHSlider;
    Thumb? mainSVThumb;
    Popup? popup;
    /// <summary>
    /// Host window, captured when the popup opens and unhooked again in InvokeEndEdit.
    /// </summary>
    Window? window;
    /// <summary>
    /// True from popup open until EndEdit; Popup_Opened returns early when it is already set, and
    /// InvokeEndEdit does nothing while it is clear.
    /// </summary>
    bool isEditing;
    bool isSpoitPopupOpened;
    Button? openPickerButton;
    /// <summary>
    /// Set when a text box gains focus through a left click, so select-all waits for the mouse-up;
    /// otherwise the caret placed by that click would replace the selection.
    /// </summary>
    bool isSelectAllColorCodeTextRequested;

    /// <summary>
    /// Extra names accepted by the RGBCode parser, checked after the public static Color properties
    /// of Colors and SystemColors.
    /// </summary>
    static readonly Dictionary<string, Color> additionalColorNames = new()
    {
        ["rebeccapurple"] = Color.FromRgb(102, 51, 153)
    };

    /// <summary>
    /// The four command properties are filled by OnApplyTemplate with new command instances each
    /// time a template is applied.
    /// </summary>
    public static readonly DependencyProperty SelectPaletteColorCommandProperty = DependencyProperty.Register(
        nameof(SelectPaletteColorCommand),
        typeof(ICommand),
        typeof(ColorPicker));
    public ICommand? SelectPaletteColorCommand
    {
        get => (ICommand?)GetValue(SelectPaletteColorCommandProperty);
        set => SetValue(SelectPaletteColorCommandProperty, value);
    }

    public static readonly DependencyProperty ChangePaletteColorCommandProperty = DependencyProperty.Register(
        nameof(ChangePaletteColorCommand),
        typeof(ICommand),
        typeof(ColorPicker));
    public ICommand? ChangePaletteColorCommand
    {
        get => (ICommand?)GetValue(ChangePaletteColorCommandProperty);
        set => SetValue(ChangePaletteColorCommandProperty, value);
    }

    public static readonly DependencyProperty AddPaletteColorCommandProperty = DependencyProperty.Register(
        nameof(AddPaletteColorCommand),
        typeof(ICommand),
        typeof(ColorPicker));
    public ICommand? AddPaletteColorCommand
    {
        get => (ICommand?)GetValue(AddPaletteColorCommandProperty);
        set => SetValue(AddPaletteColorCommandProperty, value);
    }

    public static readonly DependencyProperty DeletePaletteColorCommandProperty = DependencyProperty.Register(
        nameof(DeletePaletteColorCommand),
        typeof(ICommand),
        typeof(ColorPicker));
    public ICommand? DeletePaletteColorCommand
    {
        get => (ICommand?)GetValue(DeletePaletteColorCommandProperty);
        set => SetValue(DeletePaletteColorCommandProperty, value);
    }

    /// <summary>
    /// True while the Value callback or Thumb_Drag writes component properties; Slider_ValueChanged
    /// and the RGBCode callback check it so those writes do not feed back into Value.
    /// </summary>
    public static readonly DependencyProperty IsValueChangingProperty = DependencyProperty.Register(
        nameof(IsValueChanging),
        typeof(bool),
        typeof(ColorPicker),
        new PropertyMetadata(false));
    public bool IsValueChanging
    {
        get => (bool)GetValue(IsValueChangingProperty);
        set => SetValue(IsValueChangingProperty, value);
    }

    /// <summary>
    /// Default is Transparent, and the property binds two way by default, so a bound source
    /// receives every edit made in the popup.
    /// </summary>
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
        nameof(Value),
        typeof(Color),
        typeof(ColorPicker),
        new FrameworkPropertyMetadata(
            Colors.Transparent,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            (s, a) =>
            {
                if (s is not ColorPicker picker) return;
                if (a.NewValue == a.OldValue) return;
                if (a.NewValue is not Color value) return;

                // Raising the flag first makes the slider and hex-code handlers ignore the
                // component writes below; otherwise they would rebuild Value from a half-updated
                // set.
                picker.IsValueChanging = true;

                picker.R = value.R;
                picker.G = value.G;
                picker.B = value.B;
                picker.A = value.A;

                // Colors rebuilt from the current HSV and LCh components are compared with the new
                // value, and a space is recomputed only when it no longer reproduces that color.
                // Components that already yield this exact color are kept rather than overwritten
                // by the conversion.
                var rgb = ColorEx.FromHSV(picker.H, picker.S, picker.V, picker.HSVA);
                // LChL and LChC are divided by 100, LChH by 360 and LChA by 255 before FromLch.
                var lch = ColorEx.FromLch(
                    picker.LChL / 100,
                    picker.LChC / 100,
                    picker.LChH / 360,
                    picker.LChA / 255d);

                if (value != rgb)
                {
                    var hsv = ColorEx.ToHSV(value);
                    picker.H = hsv[0];
                    picker.S = hsv[1];
                    picker.V = hsv[2];
                    picker.HSVA = hsv[3];
                }
                if (value != lch)
                {
                    var hsv = ColorEx.ToLch(value);
                    picker.LChL = hsv.l;
                    picker.LChC = hsv.c;
                    picker.LChH = hsv.h;
                    // Alpha is scaled by 255 and clamped before the byte cast, so a result outside
                    // 0 to 1 cannot wrap around.
                    picker.LChA = (byte)Math.Clamp(hsv.alpha * 255, 0, 255);
                }

                // Opaque colors get a six-digit lowercase code and all others get eight digits
                // with alpha last; for example, red with A=128 gives #ff000080.
                if (value.A == byte.MaxValue) picker.RGBCode = $"#{value.R:x2}{value.G:x2}{value.B:x2}";
                else picker.RGBCode = $"#{value.R:x2}{value.G:x2}{value.B:x2}{value.A:x2}";

                // The RGBCode write above ran while the flag was set, so its callback returned
                // without parsing the text again.
                picker.IsValueChanging = false;
            }));
    public Color Value
    {
        get => (Color)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public static readonly DependencyProperty RProperty = DependencyProperty.Register(
        nameof(R),
        typeof(byte),
        typeof(ColorPicker),
        new PropertyMetadata((byte)0));
    public byte R
    {
        get => (byte)GetValue(RProperty);
        set => SetValue(RProperty, value);
    }

    public static readonly DependencyProperty GProperty = DependencyProperty.Register(
        nameof(G),
        typeof(byte),
        typeof(ColorPicker),
        new PropertyMetadata((byte)0));
    public byte G
    {
        get => (byte)GetValue(GProperty);
        set => SetValue(GProperty, value);
    }

    public static readonly DependencyProperty BProperty = DependencyProperty.Register(
        nameof(B),
        typeof(byte),
        typeof(ColorPicker),
        new PropertyMetadata((byte)0));
    public byte B
    {
        get => (byte)GetValue(BProperty);
        set => SetValue(BProperty, value);
    }

    public static readonly DependencyProperty AProperty = DependencyProperty.Register(
        nameof(A),
        typeof(byte),
        typeof(ColorPicker),
        new PropertyMetadata((byte)0));
    public byte A
    {
        get => (byte)GetValue(AProperty);
        set => SetValue(AProperty, value);
    }

    public static readonly DependencyProperty HProperty = DependencyProperty.Register(
        nameof(H),
        typeof(byte),
        typeof(ColorPicker),
        new PropertyMetadata((byte)0));
    public byte H
    {
        get => (byte)GetValue(HProperty);
        set => SetValue(HProperty, value);
    }

    public static readonly DependencyProperty SProperty = DependencyProperty.Register(
        nameof(S),
        typeof(byte),
        typeof(ColorPicker),
        new PropertyMetadata((byte)0));
    public byte S
    {
        get => (byte)GetValue(SProperty);
        set => SetValue(SProperty, value);
    }

    public static readonly DependencyProperty VProperty = DependencyProperty.Register(
        nameof(V),
        typeof(byte),
        typeof(ColorPicker),
        new PropertyMetadata((byte)0));
    public byte V
    {
        get => (byte)GetValue(VProperty);
        set => SetValue(VProperty, value);
    }

    public static readonly DependencyProperty HSVAProperty = DependencyProperty.Register(
        nameof(HSVA),
        typeof(byte),
        typeof(ColorPicker),
        new PropertyMetadata((byte)0));
    public byte HSVA
    {
        get => (byte)GetValue(HSVAProperty);
        set => SetValue(HSVAProperty, value);
    }

    public static readonly DependencyProperty LChLProperty = DependencyProperty.Register(
        nameof(LChL),
        typeof(double),
        typeof(ColorPicker),
        new PropertyMetadata(0.0));
    public double LChL
    {
        get => (double)GetValue(LChLProperty);
        set => SetValue(LChLProperty, value);
    }

    public static readonly DependencyProperty LChCProperty = DependencyProperty.Register(
        nameof(LChC),
        typeof(double),
        typeof(ColorPicker),
        new PropertyMetadata(0.0));
    public double LChC
    {
        get => (double)GetValue(LChCProperty);
        set => SetValue(LChCProperty, value);
    }

    public static readonly DependencyProperty LChHProperty = DependencyProperty.Register(
        nameof(LChH),
        typeof(double),
        typeof(ColorPicker),
        new PropertyMetadata(0.0));
    public double LChH
    {
        get => (double)GetValue(LChHProperty);
        set => SetValue(LChHProperty, value);
    }

    public static readonly DependencyProperty LChAProperty = DependencyProperty.Register(
        nameof(LChA),
        typeof(byte),
        typeof(ColorPicker),
        new PropertyMetadata((byte)0));
    public byte LChA
    {
        get => (byte)GetValue(LChAProperty);
        set => SetValue(LChAProperty, value);
    }

    public static readonly DependencyProperty RGBCodeProperty = DependencyProperty.Register(
        nameof(RGBCode),
        typeof(string),
        typeof(ColorPicker),
        new PropertyMetadata(
            null,
            (s, arg) =>
            {
                if (s is not ColorPicker picker) return;
                if (arg.NewValue == arg.OldValue) return;
                if (arg.NewValue is not string value) return;
                // Codes written by the Value callback are skipped; only text set from outside,
                // such as typed or bound input, is parsed.
                if (picker.IsValueChanging) return;

                string code;
                // Accepts 1 to 8 hex digits with an optional leading #; the digits are captured as
                // code.
                var match = RGBCodeRegex().Match(value);
                if (match.Success)
                {
                    code = match.Groups["code"].Value;
                }
                else
                {
                    // Text that is not hex is treated as a color name, and every grey is spelled
                    // gray so that, for example, DarkGrey finds DarkGray.
                    code = value.Replace("grey", "gray", StringComparison.OrdinalIgnoreCase);

                    // Reflection finds public static properties of Colors and SystemColors whose
                    // name matches the text, ignoring case; the type filter drops non-Color
                    // properties such as brushes.
                    var colorNameFromSystem =
                        new[] { typeof(Colors), typeof(SystemColors) }
                        .SelectMany(type => type.GetProperties(BindingFlags.Public | BindingFlags.Static))
                        .Where(property => property.Name.Equals(code, StringComparison.OrdinalIgnoreCase))
                        .Where(property => property.PropertyType == typeof(Color))
                        .Select(property => property.GetValue(null))
                        .Cast<Color?>();

                    var additionalColorName =
                        additionalColorNames
                        .Where(pair => pair.Key.Equals(code, StringComparison.OrdinalIgnoreCase))
                        .Select(x => new Color?(x.Value));

                    // Built-in names are tried before additionalColorNames; when nothing matches,
                    // FirstOrDefault yields null, the text is ignored and Value stays unchanged.
                    Color? colorFromName = colorNameFromSystem.Concat(additionalColorName).FirstOrDefault();

                    if (colorFromName is Color color)
                    {
                        // A named color becomes an eight-digit RRGGBBAA code, so it takes the same
                        // parsing path as typed hex.
                        code = $"{color.R:X2}{color.G:X2}{color.B:X2}{color.A:X2}";
                    }
                    else
                    {
                        return;
                    }
                }

                // Short codes are expanded to eight digits in RRGGBBAA order: a single digit
                // repeats six times, so 7 gives 777777FF.
                if (code.Length == 1)
                {
                    List<char> codeList = [];
                    codeList.AddRange(Enumerable.Repeat(code, 6).SelectMany(x => x));
                    codeList.AddRange("FF");
                    code = new string(codeList.ToArray());
                }
                else if (code.Length == 2)
                {
                    // Two digits repeat three times, so 3c gives 3c3c3cFF.
                    List<char> codeList = [];
                    codeList.AddRange(Enumerable.Repeat(code, 3).SelectMany(x => x));
                    codeList.AddRange("FF");
                    code = new string(codeList.ToArray());
                }
                else if (code.Length == 3)
                {
                    // Three digits are shorthand with each digit doubled, so f80 gives ff8800FF.
                    List<char> codeList = [];
                    codeList.AddRange(Enumerable.Range(0, 3).SelectMany(i => Enumerable.Repeat(code[i], 2)));
                    codeList.AddRange("FF");
                    code = new string(codeList.ToArray());
                }
                else if (code.Length == 4)
                {
                    // Four digits double each digit including alpha, so f808 gives ff880088.
                    code = new string(Enumerable.Range(0, 4).SelectMany(i => Enumerable.Repeat(code[i], 2)).ToArray());
                }
                else if (code.Length == 5)
                {
                    // Five digits repeat the last digit and add opaque alpha, so 12345 gives
                    // 123455FF.
                    code = $"{code}{code[^1]}{"FF"}";
                }
                else if (code.Length == 6)
                {
                    // Six digits are RRGGBB and get opaque alpha.
                    code = $"{code}{"FF"}";
                }
                else if (code.Length == 7)
                {
                    // Seven digits repeat the last one as the low alpha digit, so 1234567 gives
                    // 12345677.
                    code = $"{code}{code[^1]}";
                }
                else if (code.Length is < 0 or > 8)
                {
                    return;
                }

                // Eight-digit codes skip the expansion; code is now RRGGBBAA, so ff880088 gives R
                // 255, G 136, B 0 and A 136.
                var r = Convert.ToInt32($"{code[..2]}", 16);
                var g = Convert.ToInt32($"{code[2..4]}", 16);
                var b = Convert.ToInt32($"{code[4..6]}", 16);
                var a = Convert.ToInt32($"{code[6..]}", 16);
                var R = (byte)Math.Clamp(r, 0, 255);
                var G = (byte)Math.Clamp(g, 0, 255);
                var B = (byte)Math.Clamp(b, 0, 255);
                var A = (byte)Math.Clamp(a, 0, 255);
                // When the parsed color differs from the current one, assigning Value runs its
                // callback, which rewrites RGBCode in canonical form, so f80 becomes #ff8800.
                picker.Value = Color.FromArgb(A, R, G, B);
            }));

    public string RGBCode
    {
        get => (string)GetValue(RGBCodeProperty);
        set => SetValue(RGBCodeProperty, value);
    }

    static ColorPicker()
    {
        // Points DefaultStyleKey at this type so the control takes its template from the style
        // keyed by ColorPicker.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorPicker), new FrameworkPropertyMetadata(typeof(ColorPicker)));
    }

    /// <summary>
    /// Unhooks handlers from the previous template's parts before looking up the new ones, so a
    /// reapplied template leaves no old elements wired to this control; the palette commands are
    /// recreated each time.
    /// </summary>
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        RemoveEvents();
        GetControls();
        AddEvents();
        SelectPaletteColorCommand = new SelectColorCommand(this);
        ChangePaletteColorCommand = new ChangeColorCommand(this);
        DeletePaletteColorCommand = new DeleteColorCommand();
        AddPaletteColorCommand = new AddColorCommand(this);
    }

    /// <summary>
    /// Every part is optional: a missing or differently typed element leaves its field null, and
    /// the add and remove helpers skip nulls.
    /// </summary>
    void GetControls()
    {
        a1Slider = GetTemplateChild("PART_A1Slider") as Slider;
        a2Slider = GetTemplateChild("PART_A2Slider") as Slider;
        a3Slider = GetTemplateChild("PART_A3Slider") as Slider;

        a1TextBox = GetTemplateChild("PART_A1TextBox") as TextBox;
        a2TextBox = GetTemplateChild("PART_A2TextBox") as TextBox;
        a3TextBox = GetTemplateChild("PART_A3TextBox") as TextBox;

        rSlider = GetTemplateChild("PART_RSlider") as Slider;
        gSlider = GetTemplateChild("PART_GSlider") as Slider;
        bSlider = GetTemplateChild("PART_BSlider") as Slider;

        rTextBox = GetTemplateChild("PART_RTextBox") as TextBox;
        gTextBox = GetTemplateChild("PART_GTextBox") as TextBox;
        bTextBox = GetTemplateChild("PART_BTextBox") as TextBox;

        hSlider = GetTemplateChild("PART_HSlider") as Slider;
        sSlider = GetTemplateChild("PART_SSlider") as Slider;
        vSlider = GetTemplateChild("PART_VSlider") as Slider;

        hTextBox = GetTemplateChild("PART_HTextBox") as TextBox;
        sTextBox = GetTemplateChild("PART_STextBox") as TextBox;
        vTextBox = GetTemplateChild("PART_VTextBox") as TextBox;

        LChLSlider = GetTemplateChild("PART_LChLSlider") as Slider;
        LChCSlider = GetTemplateChild("PART_LChCSlider") as Slider;
        LChHSlider = GetTemplateChild("PART_LChHSlider") as Slider;

        LChLTextBox = GetTemplateChild("PART_LChLTextBox") as TextBox;
        LChCTextBox = GetTemplateChild("PART_LChCTextBox") as TextBox;
        LChHTextBox = GetTemplateChild("PART_LChHTextBox") as TextBox;

        mainHSlider = GetTemplateChild("PART_MainHSlider") as Slider;
        mainSVThumb = GetTemplateChild("PART_SVThumb") as Thumb;

        rgbCodeTextBox = GetTemplateChild("PART_RGBCodeTextBox") as TextBox;

        popup = GetTemplateChild("PART_Popup") as Popup;

        openPickerButton = GetTemplateChild("PART_OpenPickerButton") as Button;
    }

    /// <summary>
    /// Works on the fields as they currently are, so it must run before GetControls replaces them.
    /// </summary>
    void RemoveEvents()
    {
        RemoveEvent(a1Slider);
        RemoveEvent(a2Slider);
        RemoveEvent(a3Slider);

        RemoveEvent(a1TextBox);
        RemoveEvent(a2TextBox);
        RemoveEvent(a3TextBox);

        RemoveEvent(rSlider);
        RemoveEvent(gSlider);
        RemoveEvent(bSlider);

        RemoveEvent(rTextBox);
        RemoveEvent(gTextBox);
        RemoveEvent(bTextBox);

        RemoveEvent(hSlider);
        RemoveEvent(sSlider);
        RemoveEvent(vSlider);

        RemoveEvent(hTextBox);
        RemoveEvent(sTextBox);
        RemoveEvent(vTextBox);

        RemoveEvent(LChLSlider);
        RemoveEvent(LChCSlider);
        RemoveEvent(LChHSlider);

        RemoveEvent(LChLTextBox);
        RemoveEvent(LChCTextBox);
        RemoveEvent(LChHTextBox);

        RemoveEvent(mainHSlider);
        RemoveEvent(mainSVThumb);

        RemoveEvent(rgbCodeTextBox);

        RemoveEvent(popup);

        RemoveOpenPickerButtonEvent(openPickerButton);
    }

    void AddEvents()
    {
        AddEvent(a1Slider);
        AddEvent(a2Slider);
        AddEvent(a3Slider);

        AddEvent(a1TextBox);
        AddEvent(a2TextBox);
        AddEvent(a3TextBox);

        AddEvent(rSlider);
        AddEvent(gSlider);
        AddEvent(bSlider);

        AddEvent(rTextBox);
        AddEvent(gTextBox);
        AddEvent(bTextBox);

        AddEvent(hSlider);
        AddEvent(sSlider);
        AddEvent(vSlider);

        AddEvent(hTextBox);
        AddEvent(sTextBox);
        AddEvent(vTextBox);

        AddEvent(LChLSlider);
        AddEvent(LChCSlider);
        AddEvent(LChHSlider);

        AddEvent(LChLTextBox);
        AddEvent(LChCTextBox);
        AddEvent(LChHTextBox);

        AddEvent(mainHSlider);
        AddEvent(mainSVThumb);

        AddEvent(rgbCodeTextBox);

        AddEvent(popup);

        AddOpenPickerButtonEvent(openPickerButton);
    }

    void AddOpenPickerButtonEvent(Button? button)
    {
        if (button is null) return;

        // The click opens the eyedropper dialog instead of the template popup.
        button.Click += OpenPickerPopupButton_Click;
    }

    /// <summary>
    /// Opens the screen eyedropper as a modal dialog. The flag blocks InvokeEndEdit while the
    /// dialog is open, because the dialog takes activation and that closes the popup. EndEdit is
    /// raised once afterwards, after a picked color has been applied; a cancelled dialog leaves
    /// Value unchanged.
    /// </summary>
    void OpenPickerPopupButton_Click(object sender, RoutedEventArgs e)
    {
        var popup = new ColorPickerPopup();
        isSpoitPopupOpened = true;
        var picked = popup.ShowDialog() == true;
        isSpoitPopupOpened = false;
        if (picked)
            Value = popup.Value;
        InvokeEndEdit();
    }

    void RemoveOpenPickerButtonEvent(Button? button)
    {
        if (button is null) return;

        button.Click -= OpenPickerPopupButton_Click;
    }

    void AddEvent(Slider? slider)
    {
        if (slider is null) return;

        slider.ValueChanged += Slider_ValueChanged;
        slider.ValueChanged += Slider_ValueChanged;
        slider.ValueChanged += Slider_ValueChanged;
    }

    void RemoveEvent(Slider? slider)
    {
        if (slider is null) return;

        slider.ValueChanged -= Slider_ValueChanged;
        slider.ValueChanged -= Slider_ValueChanged;
        slider.ValueChanged -= Slider_ValueChanged;
    }

    /// <summary>
    /// All text boxes share the same Escape and select-all handlers.
    /// </summary>
    void AddEvent(TextBox? textbox)
    {
        if (textbox is null) return;

        textbox.KeyDown += Textbox_KeyDown;
        textbox.GotFocus += Textbox_GotFocus;
        textbox.PreviewMouseUp += Textbox_PreviewMouseUp;
    }

    /// <summary>
    /// Focus from the keyboard selects all text at once; focus from a left click only sets the flag
    /// and leaves the selection to Textbox_PreviewMouseUp.
    /// </summary>
    void Textbox_GotFocus(object sender, RoutedEventArgs e)
    {
        if (sender is not TextBox textbox) return;

        if (Mouse.LeftButton == MouseButtonState.Pressed)
        {
            isSelectAllColorCodeTextRequested = true;
        }
        else
        {
            textbox.SelectAll();
        }
    }

    void Textbox_PreviewMouseUp(object sender, MouseButtonEventArgs e)
    {
        if (isSelectAllColorCodeTextRequested)
        {
            if (sender is not TextBox textbox) return;

            isSelectAllColorCodeTextRequested = false;

            // Deferred through the dispatcher so it runs after the click has placed the caret; a
            // selection the user dragged out is kept, and only an empty or whitespace selection
            // becomes select-all.
            Dispatcher.BeginInvoke(() =>
            {
                if (string.IsNullOrWhiteSpace(textbox.SelectedText))
                {
                    textbox.SelectAll();
                }
            });
        }
    }

    void RemoveEvent(TextBox? textbox)
    {
        if (textbox is null) return;

        textbox.KeyDown -= Textbox_KeyDown;
        textbox.GotFocus -= Textbox_GotFocus;
        textbox.PreviewMouseUp -= Textbox_PreviewMouseUp;
    }

    /// <summary>
    /// All three drag phases run the same handler, so the color follows the pointer from press to
    /// release.
    /// </summary>
    void AddEvent(Thumb? thumb)
    {
        if (thumb is null) return;

        thumb.DragStarted += Thumb_Drag;
        thumb.DragDelta += Thumb_Drag;
        thumb.DragCompleted += Thumb_Drag;
    }

    void RemoveEvent(Thumb? thumb)
    {
        if (thumb is null) return;

        thumb.DragStarted -= Thumb_Drag;
        thumb.DragDelta -= Thumb_Drag;
        thumb.DragCompleted -= Thumb_Drag;
    }

    void AddEvent(Popup? popup)
    {
        if (popup is null) return;

        popup.Opened += Popup_Opened;
        popup.Closed += Popup_Closed;
        popup.KeyDown += Popup_KeyDown;
    }

    void RemoveEvent(Popup? popup)
    {
        if (popup is null) return;

        popup.Opened -= Popup_Opened;
        popup.Closed -= Popup_Closed;
        popup.KeyDown -= Popup_KeyDown;
    }

    /// <summary>
    /// These handlers close the popup when the host window is clicked outside this control and the
    /// popup, when it is deactivated, or when its visibility changes.
    /// </summary>
    void AddEvent(Window? window)
    {
        if (window is null) return;

        window.PreviewMouseDown += Window_PreviewMouseLeftButtonDown;
        window.Deactivated += Window_Deactivated;
        window.IsVisibleChanged += Window_IsVisibleChanged;
    }

    void RemoveEvent(Window? window)
    {
        if (window is null) return;

        window.PreviewMouseDown -= Window_PreviewMouseLeftButtonDown;
        window.Deactivated -= Window_Deactivated;
        window.IsVisibleChanged -= Window_IsVisibleChanged;
    }

    void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        popup!.IsOpen = false;
    }

    void Window_Deactivated(object? sender, EventArgs e)
    {
        popup!.IsOpen = false;
    }

    void Window_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Hit tests this control first, then the popup content, each at the pointer position
        // relative to itself; a hit on either leaves the click alone. Otherwise the popup closes,
        // and the click is marked handled so it does not also act on what lay under it.
        if ((VisualTreeHelper.HitTest(this, e.GetPosition(this)) ??
            VisualTreeHelper.HitTest(popup!.Child, e.GetPosition(popup.Child)))
            is not null) return;

        popup.IsOpen = false;
        e.Handled = true;
    }

    void Popup_Opened(object? sender, EventArgs e)
    {
        // A reopen while isEditing is still true skips focus, BeginEdit and window hooking, so a
        // session raises BeginEdit only once.
        if (isEditing) return;

        // SetFocus on the popup's own window handle gives that window keyboard focus, so key
        // presses such as Escape can reach Popup_KeyDown.
        if (PresentationSource.FromVisual(popup!.Child) is HwndSource source)
        {
            global::Windows.Win32.PInvoke.SetFocus((global::Windows.Win32.Foundation.HWND)source.Handle);
        }

        isEditing = true;
        BeginEdit?.Invoke(this, null!);
        // The host window is looked up at open time and stays hooked until InvokeEndEdit unhooks
        // it.
        window = Window.GetWindow(this);
        AddEvent(window);
    }

    void Popup_Closed(object? sender, EventArgs e)
    {
        InvokeEndEdit();
    }

    void InvokeEndEdit()
    {
        // Guarded so EndEdit fires once per session and not while the eyedropper dialog is open;
        // the eyedropper click handler calls this again after the dialog closes.
        if (!isEditing || isSpoitPopupOpened) return;
        EndEdit?.Invoke(this, null!);
        RemoveEvent(window);
        isEditing = false;
    }

    void Popup_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key is Key.Escape)
        {
            // Closing the popup raises Popup_Closed, which ends the edit session.
            popup!.IsOpen = false;
            e.Handled = true;
        }
    }

    void Textbox_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key is Key.Escape)
        {
            // Escape moves keyboard focus from the text box to the popup content.
            popup?.Child?.Focus();
        }
    }

    void Thumb_Drag(object sender, System.EventArgs e)
    {
        // Maps the pointer inside a fixed 150 by 150 square to saturation and value: x from the
        // left gives S, and y from the top gives inverted V. For example, a pointer at (75, 30)
        // gives S 127 and V 204.
        var pos = Mouse.GetPosition(sender as Thumb);
        var squareWidth = 150;
        var squareHeight = 150;
        // Clamping keeps a drag outside the square at the edge, so the byte casts below stay
        // within 0 to 255.
        var x = Math.Clamp(pos.X, 0, squareWidth);
        var y = Math.Clamp(pos.Y, 0, squareHeight);

        // The flag holds back Slider_ValueChanged while S and V change, so Value is built once
        // below from the final pair.
        IsValueChanging = true;

        S = (byte)((x / squareWidth) * byte.MaxValue);
        V = (byte)(((squareHeight - y) / squareHeight) * byte.MaxValue);

        IsValueChanging = false;

        Value = ColorEx.FromHSV(H, S, V, A);
    }

    void Slider_ValueChanged(object sender, EventArgs e)
    {
        // Returns during updates flagged by IsValueChanging. Otherwise the slider that moved
        // selects the color space to rebuild from, so the other spaces are then refreshed through
        // the Value callback.
        if (IsValueChanging) return;
        if (sender is null) return;

        if (sender == hSlider ||
            sender == sSlider ||
            sender == vSlider ||
            sender == mainHSlider ||
            sender == a2Slider)
        {
            Value = ColorEx.FromHSV(H, S, V, HSVA);
        }
        else if (sender == rSlider ||
            sender == gSlider ||
            sender == bSlider ||
            sender == a1Slider)
        {
            Value = Color.FromArgb(A, R, G, B);
        }
        else if (sender == LChLSlider ||
            sender == LChCSlider ||
            sender == LChHSlider ||
            sender == a3Slider)
        {
            Value = ColorEx.FromLch(LChL / 100, LChC / 100, LChH / 360, LChA / 255d);
        }
    }

    /// <summary>
    /// The whole string must be an optional # followed by 1 to 8 hex digits; any other text falls
    /// through to the color-name lookup.
    /// </summary>
    [GeneratedRegex("^#?(?<code>[0-9a-fA-F]{1,8})$")]
    private static partial Regex RGBCodeRegex();
}
