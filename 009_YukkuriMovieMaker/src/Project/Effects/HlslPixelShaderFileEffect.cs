/*
 * A video effect that takes its pixel shader from an .hlsl or .fx file picked on disk rather than
 * from inline text. Otherwise it has the same expand amounts and four animated values as the
 * inline-code variant. Exo export writes the values as tracks and the path, with its backslashes
 * escaped, as the param. The path also takes part in project file handling: it is added to the
 * timeline resources when it parses, listed among the effect's files, and swapped when a file is
 * renamed.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("HlslPixelShaderFileEffect", ["YMM4Key_EffectCategoryFilteringName"], ["pixel shader"], IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    class HlslPixelShaderFileEffect : VideoEffectBase
    {
        public override string Label => Texts.HlslPixelShaderFileEffect;

        [Display(GroupName = nameof(Texts.HlslPixelShaderFileEffect), Name = nameof(Texts.SourceCode), Description = nameof(Texts.SourceCode), ResourceType = typeof(Texts))]
        [FileSelector(FileGroupType.Image, CustomFilterName = nameof(Texts.FileDialogPixelShaderSourceFilterName), CustomFilterValue = "*.hlsl;*.fx", ResourceType = typeof(Texts))]
        public string File { get => file; set => Set(ref file, value); }
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            yield return
                $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={Value0.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track1={Value1.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track2={Value2.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track3={Value3.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=HLSLピクセルシェーダーファイル@YMM4-未実装\r\n" +
                $"param=" +
                $"local file = \"{file?.Replace("\\", "\\\\")}\"" +
                $"\r\n";
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.HlslPixelShaderFileEffect(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [InputExpand, OutputExpand, Value0, Value1, Value2, Value3];

        [Display(GroupName = nameof(Texts.HlslPixelShaderFileEffect), Name = nameof(Texts.InputExpand), Description = nameof(Texts.InputExpandDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "px", 0, 2000)]
        public Animation InputExpand { get; } = new Animation(0, 0, 2000);

        [Display(GroupName = nameof(Texts.HlslPixelShaderFileEffect), Name = nameof(Texts.OutputExpand), Description = nameof(Texts.OutputExpandDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "px", 0, 2000)]
        public Animation OutputExpand { get; } = new Animation(0, 0, 2000);

        [Display(GroupName = nameof(Texts.HlslPixelShaderFileEffect), Name = nameof(Texts.Value0), Description = nameof(Texts.Value0), ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "", -1, 1)]
        public Animation Value0 { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.HlslPixelShaderFileEffect), Name = nameof(Texts.Value1), Description = nameof(Texts.Value1), ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "", -1, 1)]
        public Animation Value1 { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.HlslPixelShaderFileEffect), Name = nameof(Texts.Value2), Description = nameof(Texts.Value2), ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "", -1, 1)]
        public Animation Value2 { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.HlslPixelShaderFileEffect), Name = nameof(Texts.Value3), Description = nameof(Texts.Value3), ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "", -1, 1)]
        public Animation Value3 { get; } = new Animation(0, -100000, 100000);
        /// <summary>
        /// Stays null until a file is chosen, because there is no initializer.
        /// </summary>
        string file;

        public override IEnumerable<TimelineResource> GetResources()
        {
            foreach (var resource in base.GetResources())
            {
                yield return resource;
            }
            // The base resources come first. The shader file is appended only when
            // TryParseFromPath succeeds, so a path that does not parse adds nothing.
            if (TimelineResource.TryParseFromPath(File, TimelineResourceType.VideoEffect, out var r))
            {
                yield return r;
            }
        }
        public override IEnumerable<string> GetFiles()
        {
            foreach (var file in base.GetFiles())
            {
                yield return file;
            }
            // The path is yielded unconditionally after the base files.
            yield return File;
        }

        public override void ReplaceFile(string from, string to)
        {
            // The base runs first so any files it owns are replaced as well.
            base.ReplaceFile(from, to);
            // The == on strings is an exact, case-sensitive comparison, so a path that differs
            // only in letter case is left untouched.
            if (File == from)
            {
                // Assigning through the property, not the field, makes Set raise the change
                // notification.
                File = to;
            }
        }
    }
}
