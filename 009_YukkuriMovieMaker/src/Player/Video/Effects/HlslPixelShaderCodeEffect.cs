/*
 * Runs a user-written HLSL pixel shader on a video item's input image with Direct2D. On each
 * Update it reads the animated parameters for the current frame. It rebuilds the shader effect on
 * the first call, after the input is replaced or cleared, or when the source text changes. After
 * that it pushes only the parameter values that changed. The wrapper transform's output is always
 * exposed as Output, and its input is one of three things: the shader output, the raw input when
 * the shader reports itself disabled, or a command list showing the compile error.
 */
using System.Text.RegularExpressions;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.DirectWrite;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project.Effects;


namespace YukkuriMovieMaker.Player.Video.Effects
{
    internal partial class HlslPixelShaderCodeEffect : IVideoEffectProcessor
    {
        /// <summary>
        /// Owns every Direct2D and DirectWrite object created here, so Dispose releases them
        /// together; a replaced effect or command list is removed and disposed through it.
        /// </summary>
        private readonly DisposeCollector disposer = new DisposeCollector();
        private readonly IDWriteTextFormat textFormat;
        private readonly ID2D1SolidColorBrush brush;
        private ID2D1CommandList? commandList;
        private ID2D1Image? input;
        private HlslPixelShaderCustomEffect? effect;
        private readonly AffineTransform2D wrap;
        private readonly IGraphicsDevicesAndContext devices;
        private readonly YukkuriMovieMaker.Project.Effects.HlslPixelShaderCodeEffect item;
        /// <summary>
        /// Stays true through an Update that rebuilds the effect, so that every parameter is pushed
        /// into the new instance.
        /// </summary>
        private bool isFirst = true;
        private bool isInputChanged = false;
        /// <summary>
        /// Values pushed during the last Update; each is compared with the fresh value so the
        /// effect is only written when something changed.
        /// </summary>
        private string? source = null;
        private double itemTime = 0;
        private double itemDuration = 0;
        private double value0 = 0;
        private double value1 = 0;
        private double value2 = 0;
        private double value3 = 0;
        private double inputExpand = 0;
        private double outputExpand = 0;
        private RawRectF rect = new RawRectF();
        public ID2D1Image Output { get; }

        public HlslPixelShaderCodeEffect(IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.HlslPixelShaderCodeEffect item)
        {
            this.devices = devices;
            this.item = item;

            // Created once and never rebuilt, so the Output reference handed to callers stays
            // valid while the shader behind it is replaced.
            wrap = new AffineTransform2D(devices.DeviceContext);
            disposer.Collect(wrap);
            Output = wrap.Output;
            disposer.Collect(Output);

            var directWriteFactory = DWrite.DWriteCreateFactory<IDWriteFactory7>();
            disposer.Collect(directWriteFactory);
            textFormat = directWriteFactory.CreateTextFormat("Arial", 32);
            disposer.Collect(textFormat);

            brush = devices.DeviceContext.CreateSolidColorBrush(new Color(1f, 1f, 1f, 1f));
            disposer.Collect(brush);
        }

        public DrawDescription Update(EffectDescription effectDescription)
        {
            var fps = effectDescription.FPS;
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var itemTime = effectDescription.ItemPosition.Time.TotalSeconds;
            var itemDuration = effectDescription.ItemDuration.Time.TotalSeconds;

            var inputExpand = item.InputExpand.GetValue(frame, length, fps);
            var outputExpand = item.OutputExpand.GetValue(frame, length, fps);
            var value0 = item.Value0.GetValue(frame, length, fps);
            var value1 = item.Value1.GetValue(frame, length, fps);
            var value2 = item.Value2.GetValue(frame, length, fps);
            var value3 = item.Value3.GetValue(frame, length, fps);
            var source = item.Source;

            // These bounds are passed to the effect as Rect and cached, so a resized input
            // triggers a new push.
            var imageSize = devices.DeviceContext.GetImageLocalBounds(input);

            if (isFirst || isInputChanged || this.source != source)
            {
                // Forces the parameter block below to write every value, because the new effect
                // has not yet received the cached ones.
                isFirst = true;
                if (effect is not null)
                    disposer.RemoveAndDispose(ref effect);
                effect = new HlslPixelShaderCustomEffect(devices, source);
                var errorMessage = effect.GetErrorMessage();
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    effect.Dispose();
                    effect = null;

                    // Drops everything on a line up to its last "Shader@" and keeps that marker.
                    // For example, "path\xShader@(3,5): error" becomes "Shader@(3,5): error".
                    errorMessage = ShaderErrorMessageRegex().Replace(errorMessage, "Shader@");

                    if (commandList is not null)
                        disposer.RemoveAndDispose(ref commandList);

                    var dc = devices.DeviceContext;
                    // The error text is recorded into a command list, so it can be used as an
                    // ordinary image input for the wrapper.
                    commandList = dc.CreateCommandList();
                    disposer.Collect(commandList);
                    dc.Target = commandList;
                    dc.BeginDraw();
                    // Clearing with null leaves the background transparent, so only the message
                    // text is visible.
                    dc.Clear(null);
                    var size = effectDescription.ScreenSize;
                    // The layout rectangle is screen-sized and centred on the origin. For example,
                    // a 1920x1080 screen gives left -960, top -540, width 1920, height 1080.
                    dc.DrawText(errorMessage,
                        textFormat,
                        new Vortice.Mathematics.Rect(-size.Width / 2f, -size.Height / 2f,
                        size.Width, size.Height),
                        brush);
                    dc.EndDraw();
                    dc.Target = null;
                    // The list must be closed before it can be drawn as an image.
                    commandList.Close();
                    wrap.SetInput(0, commandList, true);
                }
                else if (effect.IsEnabled is false)
                {
                    // A disabled shader is bypassed: the input passes to the wrapper unchanged.
                    effect.Dispose();
                    effect = null;
                    wrap.SetInput(0, input, true);
                }
                else
                {
                    disposer.Collect(effect);
                    effect.SetInput(0, input, true);
                    // Only this local reference to the effect output is released; the wrapper
                    // keeps the output it was given as input.
                    using var output = effect.Output;
                    wrap.SetInput(0, output, true);
                }
            }

            if (effect is not null)
            {
                // Expand amounts are truncated to whole numbers, so 2.7 becomes 2.
                if (isFirst || this.inputExpand != inputExpand) effect.InputExpand = (int)inputExpand;
                if (isFirst || this.outputExpand != outputExpand) effect.OutputExpand = (int)outputExpand;
                if (isFirst || this.value0 != value0) effect.Value0 = (float)value0;
                if (isFirst || this.value1 != value1) effect.Value1 = (float)value1;
                if (isFirst || this.value2 != value2) effect.Value2 = (float)value2;
                if (isFirst || this.value3 != value3) effect.Value3 = (float)value3;
                if (isFirst || this.itemTime != itemTime) effect.ItemTime = (float)itemTime;
                if (isFirst || this.itemDuration != itemDuration) effect.ItemDuration = (float)itemDuration;
                if (isFirst || rect.Equals(imageSize) is false) effect.Rect = imageSize;
            }

            // Caching happens after the pushes, so a failed or disabled build still records the
            // source and does not rebuild again until something changes.
            isFirst = false;
            isInputChanged = false;
            this.inputExpand = inputExpand;
            this.outputExpand = outputExpand;
            this.value0 = value0;
            this.value1 = value1;
            this.value2 = value2;
            this.value3 = value3;
            this.itemTime = itemTime;
            this.itemDuration = itemDuration;
            this.source = source;
            this.rect = imageSize;

            return effectDescription.DrawDescription;
        }

        /// <summary>
        /// The new image is only recorded here; it is attached when the next Update rebuilds the
        /// effect.
        /// </summary>
        public void SetInput(ID2D1Image? input)
        {
            this.input = input;
            this.isInputChanged = true;
        }

        /// <summary>
        /// Unlike SetInput, this detaches the old image at once from whichever object currently
        /// receives it.
        /// </summary>
        public void ClearInput()
        {
            input = null;
            isInputChanged = true;
            if (effect is null)
            {
                wrap.SetInput(0, null, true);
            }
            else
            {
                effect.SetInput(0, null, true);
            }
        }
        public void Dispose()
        {
            // Inputs are detached first so neither object still references an image when the
            // collected resources are disposed.
            effect?.SetInput(0, null, true);
            wrap?.SetInput(0, null, true);
            disposer.Dispose();
        }


        [GeneratedRegex(@".*Shader@")]
        private static partial Regex ShaderErrorMessageRegex();
    }


}
