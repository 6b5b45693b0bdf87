/*
 * Supplies a property-editor attribute that creates an AnimationSlider and fills it with
 * formatting, range and animation values, plus a factory that builds the slider's context menu of
 * animation types and easing modes. SetBindings reads display settings and the current value from
 * the first item property, and gathers the animations of all given properties that share the first
 * one's minimum, maximum and loop setting. SetBindings and ClearBindings both make their
 * assignments inside the scope returned by DeferViewModelUpdate. The menu factory tags each item
 * with a numeric string: a standard animation type uses its enum value, and an easing item uses
 * its group prefix times 100 plus a mode from 1 to 8.
 */
using System.Collections.Immutable;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Controls
{
    public class AnimationSliderAttribute : PropertyEditorAttribute2
    {
        public AnimationSliderAttribute(string stringFormat, string unitText, double defaultMin, double defaultMax)
        {
            StringFormat = stringFormat;
            UnitText = unitText;

            // The step size comes from the format: "F2" parses 2 and gives 0.1^2 = 0.01, while "F"
            // with no digits after it and any "D" format give 1. Any other format throws
            // NotSupportedException, so the attribute cannot be constructed.
            Delta = stringFormat switch
            {
                string when stringFormat.StartsWith('F') => int.TryParse(stringFormat[1..], out var d) ? Math.Pow(0.1, d) : 1,
                string when stringFormat.StartsWith('D') => 1,
                _ => throw new NotSupportedException("Not supported string format : " + stringFormat)
            };

            DefaultMin = defaultMin;
            DefaultMax = defaultMax;
        }

        public string StringFormat { get; }
        public string UnitText { get; }
        public double Delta { get; }
        public double DefaultMin { get; }
        public double DefaultMax { get; }
        public int Delay { get; }
        /// <summary>
        /// When set, UnitText is treated as the name of a static property on this type, and that
        /// property's string value becomes the slider's unit text.
        /// </summary>
        public Type? ResourceType { get; set; }

        public override FrameworkElement Create()
        {
            return new AnimationSlider();
        }

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            ArgumentNullException.ThrowIfNull(control);
            // An empty array is rejected because the first element supplies the value, the default
            // value and the automation name.
            ArgumentOutOfRangeException.ThrowIfZero(itemProperties.Length);

            var itemProperty = itemProperties[0];
            var propertyOwner = itemProperty.PropertyOwner;
            var propertyInfo = itemProperty.PropertyInfo;
            var slider = control as AnimationSlider
                ?? throw new ArgumentException("control must be " + nameof(AnimationSlider));

            // Every slider setting below is assigned before the deferral scope is disposed at the
            // end of the block.
            using (slider.DeferViewModelUpdate())
            {
                slider.AutomationName = PropertyEditorAutomationName.GetName(itemProperty);
                slider.StringFormat = StringFormat;
                slider.Unit = GetUnitText();
                slider.Delta = Delta;
                slider.DefaultMin = DefaultMin;
                slider.DefaultMax = DefaultMax;
                slider.Delay = Delay;
                // DefaultValue is only assigned when the property currently holds an Animation;
                // otherwise the slider keeps whatever DefaultValue it already had.
                if (propertyInfo.GetValue(propertyOwner) is Animation animation)
                    slider.DefaultValue = animation.DefaultValue;
                slider.Animation = itemProperties[0].GetValue<Animation>();
                slider.Animations = GetAnimations(itemProperties);
            }
        }

        private string GetUnitText()
        {
            if (ResourceType is not null)
                return ResourceType.GetProperty(UnitText)?.GetValue(null) as string ?? UnitText;

            return UnitText;
        }

        public override void ClearBindings(FrameworkElement control)
        {
            // Unlike SetBindings, a control of another type is ignored instead of causing an
            // exception.
            if (control is not AnimationSlider slider)
                return;

            using (slider.DeferViewModelUpdate())
            {
                slider.AutomationName = null;
                slider.Animations = null;
                slider.Animation = null;
            }
        }

        private static Animation[] GetAnimations(ItemProperty[] itemProperties)
        {
            // OfType drops null values and values that are not Animation instances.
            var animations = itemProperties.Select(x => x.GetValue<Animation>()).OfType<Animation>();
            var first = animations.FirstOrDefault();
            if (first is not null)
            {
                // The first animation always passes its own test. For example, if the first has
                // MinValue 0, MaxValue 100 and Loop false, another with MaxValue 50 is left out.
                // With no animations at all, an empty array is returned.
                return animations
                    .Where(x => x.MinValue == first.MinValue && x.MaxValue == first.MaxValue && x.Loop == first.Loop)
                    .ToArray();
            }
            else
            {
                return [];
            }
        }
    }

    internal static class AnimationSliderMenuFactory
    {
        private const string NormalHeaderStyleKey = "AnimationSliderNormalHeaderMenuStyle";
        private const string InterpolationHeaderStyleKey = "AnimationSliderInterpolationHeaderMenuStyle";

        /// <summary>
        /// The order here is the order of the menu items, and each item's Tag is the enum's integer
        /// value as an invariant-culture string.
        /// </summary>
        internal static ImmutableArray<AnimationType> StandardAnimations { get; } =
        [
            AnimationType.なし,
            AnimationType.直線移動,
            AnimationType.Linear_Bezier,
            AnimationType.加減速移動,
            AnimationType.瞬間移動,
            AnimationType.移動量指定,
            AnimationType.ランダム移動,
            AnimationType.反復移動,
            AnimationType.補間移動,
            AnimationType.Interpolation_Bezier,
        ];

        /// <summary>
        /// Each descriptor gives the prefix used in the easing item tags, the icon shown on the
        /// group item, and whether the first interpolation item gets focus.
        /// </summary>
        internal static ImmutableArray<EasingGroupDescriptor> FirstEasingGroups { get; } =
        [
            new(104, EasingGroupIcon.Sine, false),
            new(100, EasingGroupIcon.VerticalLine, false),
            new(101, EasingGroupIcon.VerticalLine, true),
            new(102, EasingGroupIcon.VerticalLine, true),
            new(103, EasingGroupIcon.DownArrow, true),
            new(106, EasingGroupIcon.Expo, true),
        ];

        /// <summary>
        /// These groups have no icon and all focus their first interpolation item.
        /// </summary>
        internal static ImmutableArray<EasingGroupDescriptor> SecondEasingGroups { get; } =
        [
            new(105, EasingGroupIcon.None, true),
            new(107, EasingGroupIcon.None, true),
            new(108, EasingGroupIcon.None, true),
            new(109, EasingGroupIcon.None, true),
        ];

        /// <summary>
        /// Resulting layout: one checkable item for each standard animation, a separator, the six
        /// first easing groups, a separator, the four second groups, and a closing separator.
        /// </summary>
        internal static ContextMenu Create(FrameworkElement resourceOwner)
        {
            var menu = new ContextMenu
            {
                Name = "PART_ContextMenu",
            };

            foreach (var animation in StandardAnimations)
            {
                menu.Items.Add(new MenuItem
                {
                    Header = AnimationTypeToToolTipConverter.ConvertText(animation, false),
                    Tag = ((int)animation).ToString(CultureInfo.InvariantCulture),
                    IsCheckable = true,
                });
            }

            menu.Items.Add(new Separator());

            AddEasingGroups(menu, resourceOwner, FirstEasingGroups);
            menu.Items.Add(new Separator());
            AddEasingGroups(menu, resourceOwner, SecondEasingGroups);
            menu.Items.Add(new Separator());

            return menu;
        }

        private static void AddEasingGroups(
            ContextMenu menu,
            FrameworkElement resourceOwner,
            ImmutableArray<EasingGroupDescriptor> descriptors)
        {
            foreach (var descriptor in descriptors)
                menu.Items.Add(CreateEasingGroup(resourceOwner, descriptor));
        }

        private static MenuItem CreateEasingGroup(FrameworkElement resourceOwner, EasingGroupDescriptor descriptor)
        {
            var groupMenu = new MenuItem
            {
                Icon = GetIcon(descriptor.Icon),
            };

            groupMenu.Items.Add(CreateHeader(resourceOwner, NormalHeaderStyleKey, Texts.EasingKeyFrameModeNormal));
            // Modes 1 to 4 sit under the normal header; the mode 1 item is made its own focused
            // element in its focus scope.
            for (var mode = 1; mode <= 4; mode++)
            {
                var easingItem = CreateEasingItem(descriptor.Prefix, mode);
                if (mode == 1)
                    FocusManager.SetFocusedElement(easingItem, easingItem);

                groupMenu.Items.Add(easingItem);
            }

            groupMenu.Items.Add(CreateHeader(resourceOwner, InterpolationHeaderStyleKey, Texts.EasingKeyFrameModeInterpolation));
            // Modes 5 to 8 sit under the interpolation header; the mode 5 item gets the same focus
            // setting only when the descriptor asks for it.
            for (var mode = 5; mode <= 8; mode++)
            {
                var easingItem = CreateEasingItem(descriptor.Prefix, mode);
                if (mode == 5 && descriptor.FocusInterpolationStart)
                    FocusManager.SetFocusedElement(easingItem, easingItem);

                groupMenu.Items.Add(easingItem);
            }

            return groupMenu;
        }

        private static MenuItem CreateHeader(
            FrameworkElement resourceOwner,
            string styleKey,
            string fallbackHeader)
        {
            // A header cannot take focus or receive mouse input, so it behaves as a label between
            // the groups of easing items.
            var header = new MenuItem
            {
                Focusable = false,
                IsHitTestVisible = false,
            };

            // The style is looked up through resourceOwner's resources; when it is found the
            // header text is left to the style, and otherwise the localized fallback text is used.
            if (resourceOwner.TryFindResource(styleKey) is Style style)
                header.Style = style;
            else
                header.Header = fallbackHeader;

            return header;
        }

        private static MenuItem CreateEasingItem(int prefix, int mode)
        {
            // The header depends on mode % 4, so modes 1 and 5 are ease-in, 2 and 6 ease-out, 3
            // and 7 ease-in-out, and 4 and 8 (remainder 0) out-in. The tag joins prefix and mode:
            // prefix 104 with mode 6 gives 104 * 100 + 6 = 10406, written as "10406".
            return new MenuItem
            {
                Header = (mode % 4) switch
                {
                    1 => Texts.AnimationSliderEaseInMenuHeader,
                    2 => Texts.AnimationSliderEaseOutMenuHeader,
                    3 => Texts.AnimationSliderEaseInOutMenuHeader,
                    0 => Texts.EasingModeOutInName,
                    _ => throw new InvalidOperationException()
                },
                Tag = (prefix * 100 + mode).ToString(CultureInfo.InvariantCulture),
                IsCheckable = true,
            };
        }

        private static object? GetIcon(EasingGroupIcon icon)
        {
            // None gives no icon; two icons come from localized texts and two are single
            // characters built with a StringBuilder.
            return icon switch
            {
                EasingGroupIcon.None => null,
                EasingGroupIcon.Sine => Texts.AnimationSliderEase1MenuIcon,
                EasingGroupIcon.VerticalLine => new StringBuilder()
                    .Append('｜').ToString(),
                EasingGroupIcon.DownArrow => new StringBuilder()
                    .Append('↓').ToString(),
                EasingGroupIcon.Expo => Texts.AnimationSliderEase6MenuIcon,
                _ => throw new InvalidOperationException()
            };
        }

        internal enum EasingGroupIcon
        {
            None,
            Sine,
            VerticalLine,
            DownArrow,
            Expo,
        }

        /// <summary>
        /// Prefix, icon and focus flag for one easing group menu; CreateEasingGroup reads all three
        /// when building that group.
        /// </summary>
        internal readonly record struct EasingGroupDescriptor(
            int Prefix,
            EasingGroupIcon Icon,
            bool FocusInterpolationStart);
    }
}
