/*
 * Loads HLSL pixel shader source from a file, runs it as a Direct2D custom effect on the item's
 * input image, and routes the result through an affine transform whose output is the fixed Output
 * image. Update rebuilds the shader effect on the first call, after SetInput or ClearInput, or
 * when the file path changes. Otherwise it only pushes parameters that changed since the previous
 * frame. A shader that reports an error is replaced by a command list with the message drawn as
 * white text. A disabled shader passes the input straight through.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using static YukkuriMovieMaker.Player.Video.EffectDescription;
using CustomEffect = YukkuriMovieMaker.Player.Video.Effects.CustomEffects.HlslPixelShaderCustomEffect;
using Effect = YukkuriMovieMaker.Project.Effects.HlslPixelShaderFileEffect;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    internal partial class HlslPixelShaderFileEffect : IVideoEffectProcessor
    {
        /// <summary>
        /// Owns the transform, its output, the text resources and whichever shader effect or error
        /// command list is current. Replaced ones are removed and disposed so they are not released
        /// twice.
        /// </summary>
        readonly DisposeCollector disposer = new();
        CustomEffect? effect;
        ID2D1CommandList? commandList;
        /// <summary>
        /// Output comes from this transform and never changes, so callers can keep it while the
        /// shader effect or command list behind it is swapped.
        /// </summary>
        readonly Vortice.Direct2D1.Effects.AffineTransform2D wrap;
        readonly Vortice.DirectWrite.IDWriteTextFormat textFormat;
        readonly Vortice.Direct2D1.ID2D1SolidColorBrush brush;
        readonly IGraphicsDevicesAndContext devices;
        readonly Effect item;
        ID2D1Image? input;
        /// <summary>
        /// Set back to true whenever the shader is rebuilt, so every parameter is pushed to the new
        /// effect.
        /// </summary>
        bool isFirst = true;
        bool isInputChanged;
        string? file;
        /// <summary>
        /// Values from the previous Update, compared against the new ones to skip setting unchanged
        /// effect properties.
        /// </summary>
        double itemTime;
        double itemDuration;
        double value0;
        double value1;
        double value2;
        double value3;
        double inputExpand;
        double outputExpand;
        Vortice.RawRectF rect = new();

        public ID2D1Image Output { get; }

        public HlslPixelShaderFileEffect(IGraphicsDevicesAndContext devices, Effect item)
        {
            this.devices = devices;
            this.item = item;

            wrap = new Vortice.Direct2D1.Effects.AffineTransform2D(devices.DeviceContext);
            disposer.Collect(wrap);
            Output = wrap.Output;
            disposer.Collect(Output);

            var writeFactory = Vortice.DirectWrite.DWrite.DWriteCreateFactory<Vortice.DirectWrite.IDWriteFactory7>(Vortice.DirectWrite.FactoryType.Shared);
            disposer.Collect(writeFactory);
            textFormat = writeFactory.CreateTextFormat("Arial", 32);
            disposer.Collect(textFormat);
            brush = devices.DeviceContext.CreateSolidColorBrush(new(1, 1, 1, 1));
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

            var file = item.File;
            // Computed every frame and passed to the effect as Rect, so a change in input size
            // reaches the shader even without a rebuild.
            var rect = devices.DeviceContext.GetImageLocalBounds(input);
            if (isFirst || isInputChanged || this.file != file)
            {
                // .NET Core ships without the Shift-JIS code page, and GetEncoding("shift-jis")
                // below fails unless this provider is registered.
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                // A missing or unreadable file leaves the source empty. The empty source still
                // goes to CustomEffect, whose error check decides what is shown.
                var hlsl = "";
                if (System.IO.File.Exists(file))
                {
                    try
                    {
                        hlsl = System.IO.File.ReadAllText(file, Encoding.GetEncoding("shift-jis"));
                    }
                    catch { }
                }

                // Forces all cached parameters to be written to the freshly created effect further
                // down.
                isFirst = true;
                if (this.effect is not null)
                {
                    disposer.RemoveAndDispose(ref this.effect);
                }
                this.effect = new CustomEffect(devices, hlsl);
                var errorMessage = this.effect.GetErrorMessage();
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    this.effect.Dispose();
                    this.effect = null;

                    // Without Singleline, ".*" stops at line breaks, so on each line everything up
                    // to the last "Shader@" collapses to that word. For example,
                    // "C:\a\bShader@(3,5): error" becomes "Shader@(3,5): error".
                    errorMessage = ShaderErrorMessageRegex().Replace(errorMessage, "Shader@");

                    if (this.commandList is not null)
                    {
                        disposer.RemoveAndDispose(ref this.commandList);
                    }

                    var deviceContext = devices.DeviceContext;
                    this.commandList = deviceContext.CreateCommandList();
                    disposer.Collect(this.commandList);

                    // The text is recorded into the command list by making it the target. The
                    // target is then cleared, and the list is closed, because a command list can
                    // only be used as an image input after Close.
                    deviceContext.Target = this.commandList;
                    deviceContext.BeginDraw();
                    deviceContext.Clear(null);
                    var screenSize = effectDescription.ScreenSize;
                    // The layout box starts at minus half the screen size, placing the text at the
                    // top-left of a screen centred on the origin.
                    deviceContext.DrawText(
                        errorMessage, 
                        this.textFormat, 
                        new Vortice.Mathematics.Rect(-screenSize.Width / 2f, -screenSize.Height / 2f, screenSize.Width, screenSize.Height), 
                        brush);
                    deviceContext.EndDraw();
                    deviceContext.Target = null;

                    this.commandList.Close();

                    wrap.SetInput(0, this.commandList, true);
                }
                else if (effect.IsEnabled is false)
                {
                    this.effect.Dispose();
                    this.effect = null;

                    wrap.SetInput(0, input, true);
                }
                else
                {
                    disposer.Collect(this.effect);
                    this.effect.SetInput(0, input, true);

                    // Releases only this local reference to the effect output once the transform
                    // has taken it as input.
                    using var effectImage = this.effect.Output;
                    wrap.SetInput(0, effectImage, true);
                }
            }
            // No parameters are pushed when the shader failed or is disabled. The caches below are
            // still updated, which is fine because any rebuild sets isFirst again.
            if (this.effect is not null)
            {
                if (isFirst || this.inputExpand != inputExpand)
                {
                    // The expansion values are truncated toward zero, so 2.7 becomes 2.
                    this.effect.InputExpand = (int)inputExpand;
                }
                if (isFirst || this.outputExpand != outputExpand)
                {
                    this.effect.OutputExpand = (int)outputExpand;
                }
                if (isFirst || this.value0 != value0)
                {
                    this.effect.Value0 = (float)value0;
                }
                if (isFirst || this.value1 != value1)
                {
                    this.effect.Value1 = (float)value1;
                }
                if (isFirst || this.value2 != value2)
                {
                    this.effect.Value2 = (float)value2;
                }
                if (isFirst || this.value3 != value3)
                {
                    this.effect.Value3 = (float)value3;
                }

                if (isFirst || this.itemTime != itemTime)
                {
                    this.effect.ItemTime = (float)itemTime;
                }
                if (isFirst || this.itemDuration != itemDuration)
                {
                    this.effect.ItemDuration = (float)itemDuration;
                }

                if (isFirst || !this.rect.Equals(rect))
                {
                    this.effect.Rect = rect;
                }
            }

            // All caches are refreshed whether or not an effect exists, so the next frame compares
            // against this frame's values.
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
            this.file = file;
            this.rect = rect;

            return effectDescription.DrawDescription;
        }

        /// <summary>
        /// Only stores the image. The shader effect is rebuilt around it on the next Update.
        /// </summary>
        public void SetInput(ID2D1Image? input)
        {
            this.input = input;
            isInputChanged = true;
        }

        public void ClearInput()
        {
            input = null;
            isInputChanged = true;
            // Detaches the input from whichever stage currently holds it: the shader effect, or
            // the transform when there is no effect.
            if (this.effect is not null)
            {
                this.effect.SetInput(0, null, true);
            }
            else
            {
                this.wrap.SetInput(0, null, true);
            }
        }

        public void Dispose()
        {
            // Inputs are detached before the collected resources are disposed.
            this.effect?.SetInput(0, null, true);
            this.wrap?.SetInput(0, null, true);
            disposer.Dispose();
        }

        [GeneratedRegex(".*Shader@")]
        private static partial Regex ShaderErrorMessageRegex();
    }
}
