/*
 * A video effect whose pixel shader is HLSL source text, edited in an in-app code editor. It also
 * has input and output expand amounts in pixels and four generic animated values. Exo export
 * writes the four values as tracks and puts the source, with its line breaks removed, into the
 * param line. Rendering is delegated to a player-side processor that receives this instance and so
 * reads the current source and animation values. The default source passes the sampled input
 * texture through unchanged.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Controls.AvalonEdit.AutoCompletionStrategy;
using YukkuriMovieMaker.Controls.AvalonEdit.FoldingStrategy;
using YukkuriMovieMaker.Controls.AvalonEdit.ToolBarStrategy;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("HlslPixelShaderCodeEffect", ["YMM4Key_EffectCategoryFilteringName"], ["pixel shader"], IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    class HlslPixelShaderCodeEffect : VideoEffectBase
    {
        public override string Label => Texts.HlslPixelShaderCodeEffect;

        [Display(GroupName = nameof(Texts.HlslPixelShaderCodeEffect), Name = nameof(Texts.SourceCode), Description = nameof(Texts.SourceCode), ResourceType = typeof(Texts))]
        [CodeEditor(Language = "HLSL", FoldingStrategyType = typeof(BraceFoldingStrategy), AutoCompletionStrategyType = typeof(HlslAutoCompletionStrategy), ToolBarStrategyType = typeof(HlslToolBarStrategy), PropertyEditorSize = PropertyEditorSize.Large)]
        public string Source { get => source; set => Set(ref source, value); }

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
                $"name=HLSLピクセルシェーダーコード@YMM4-未実装\r\n" +
                $"param=" +
                $"local source = \"{source?.Replace("\r", "")?.Replace("\n", "")}\"" +
                $"\r\n";
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.HlslPixelShaderCodeEffect(devices, this);
        }

        /// <summary>
        /// InputExpand and OutputExpand are animated here but are not written to the exo output,
        /// which carries only the four values.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [InputExpand, OutputExpand, Value0, Value1, Value2, Value3];

        [Display(GroupName = nameof(Texts.HlslPixelShaderCodeEffect), Name = nameof(Texts.InputExpand), Description = nameof(Texts.InputExpandDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "px", 0, 2000)]
        public Animation InputExpand { get; } = new Animation(0, 0, 2000);

        [Display(GroupName = nameof(Texts.HlslPixelShaderCodeEffect), Name = nameof(Texts.OutputExpand), Description = nameof(Texts.OutputExpandDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "px", 0, 2000)]
        public Animation OutputExpand { get; } = new Animation(0, 0, 2000);

        [Display(GroupName = nameof(Texts.HlslPixelShaderCodeEffect), Name = nameof(Texts.Value0), Description = nameof(Texts.Value0), ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "", -1, 1)]
        public Animation Value0 { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.HlslPixelShaderCodeEffect), Name = nameof(Texts.Value1), Description = nameof(Texts.Value1), ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "", -1, 1)]
        public Animation Value1 { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.HlslPixelShaderCodeEffect), Name = nameof(Texts.Value2), Description = nameof(Texts.Value2), ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "", -1, 1)]
        public Animation Value2 { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.HlslPixelShaderCodeEffect), Name = nameof(Texts.Value3), Description = nameof(Texts.Value3), ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "", -1, 1)]
        public Animation Value3 { get; } = new Animation(0, -100000, 100000);

        /// <summary>
        /// The default shader samples the input at its own uv and returns the colour unchanged. In
        /// its constant buffer each packoffset component is four bytes: time is at byte 0, duration
        /// at 4, value0 to value3 at 8 to 20, and left, top, right and bottom at 24 to 36.
        /// </summary>
        string source = "Texture2D InputTexture : register(t0);\r\n" +
            "SamplerState InputSampler : register(s0);\r\n" +
            "cbuffer constants : register(b0)\r\n" +
            "{\r\n" +
            "\tfloat time: packoffset(c0.x);\r\n" +
            "\tfloat duration: packoffset(c0.y);\r\n" +
            "\r\n" +
            "\tfloat value0 : packoffset(c0.z);\r\n" +
            "\tfloat value1 : packoffset(c0.w);\r\n" +
            "\tfloat value2 : packoffset(c1.x);\r\n" +
            "\tfloat value3 : packoffset(c1.y);\r\n" +
            "\r\n" +
            "\tfloat left : packoffset(c1.z);\r\n" +
            "\tfloat top : packoffset(c1.w);\r\n" +
            "\tfloat right : packoffset(c2.x);\r\n" +
            "\tfloat bottom : packoffset(c2.y);\r\n" +
            "}; \r\n" +
            "\r\n" +
            "float4 main(float4 pos : SV_POSITION, float4 posScene : SCENE_POSITION, float4 uv : TEXCOORD0) : SV_Target\r\n" +
            "{\r\n" +
            "\tfloat4 color = InputTexture.Sample(InputSampler, uv.xy);\r\n" +
            "\treturn color;\r\n" +
            "};";
    }
}
