/*
 * Groups the saved settings of several editor controls under one settings object that has no
 * category and no settings view. Both the frame-number and time-span editors use
 * FrameNumberEditorSettings; the time-span one starts with Mode set to Time.
 */
using System;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Controls
{
    public class ControlSettings : SettingsBase<ControlSettings>
    {
        public override SettingsCategory Category => SettingsCategory.None;
        /// <summary>
        /// Name and SettingView throw because HasSettingView is false and this object is never
        /// shown as a settings page.
        /// </summary>
        public override string Name => throw new NotSupportedException();
        public override bool HasSettingView => false;
        public override object SettingView => throw new NotSupportedException();

        public override void Initialize()
        {
        }

        public RichTextEditorSettings RichTextEditor { get; } = new RichTextEditorSettings();
        public TextEditorSettings TextEditor { get; } = new TextEditorSettings();
        public FrameNumberEditorSettings FrameNumberEditor { get; } = new FrameNumberEditorSettings();
        public FrameNumberEditorSettings TimeSpanEditor { get; } = new FrameNumberEditorSettings() { Mode = FrameNumberEditorMode.Time };
        public BezierAnimationEditorSettings BezierAnimationEditor { get; } = new BezierAnimationEditorSettings();
    }
}
