/*
 * Keeps separate popup sizes for the video and audio effect editors, each adding a list height, a
 * splitter offset and a category list width to the base width and height, each with its own floor.
 */
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Settings
{
    public class EffectEditorSettings : SettingsBase<EffectEditorSettings>
    {
        public override SettingsCategory Category => SettingsCategory.None;

        public override string Name => throw new NotImplementedException();

        public override bool HasSettingView => false;

        public override object SettingView => throw new NotImplementedException();


        public override void Initialize()
        {
        }

        public EffectEditorSizes VideoEditorSize { get; } = new();
        public EffectEditorSizes AudioEditorSize { get; } = new();

        public class EffectEditorSizes : EditorSize
        {
            /// <summary>
            /// The list height never falls below 182 (160 + 22), the same value it starts at.
            /// </summary>
            double listHeight = 160 + 22;
            public double ListHeight { get => listHeight; set => Set(ref listHeight, Math.Max(value, 160 + 22)); }
            double listSplitterOffset;
            public double ListSplitterOffset { get => listSplitterOffset; set => Set(ref listSplitterOffset, Math.Max(value, 0)); }
            public void ResetListSplitterOffset()
            {
                ListSplitterOffset = 0;
            }

            double categoryListWidth = 100;
            public double CategoryListWidth { get => categoryListWidth; set => Set(ref categoryListWidth, Math.Max(value, 26)); }

            public override void FixPopupSize(UIElement element)
            {
                base.FixPopupSize(element);
                // Runs after the base clamp so the category list fits the already-fitted width:
                // with Width 300 it is capped at 228 (300 - 20 - 52), though its own floor of 26
                // still applies.
                CategoryListWidth = Math.Min(CategoryListWidth, Width - 20 - 52);
            }
        }
    }
}
