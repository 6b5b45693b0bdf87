/*
 * Base for a Direct2D custom effect whose whole job is a single pixel shader. Initialize loads the
 * shader bytecode under a GUID and installs this object as the only transform node. SetDrawInfo
 * binds that shader and describes each input, and PrepareForRender calls the subclass's
 * UpdateConstants before each render. The bytecode comes either from an array passed to the
 * constructor or from a WPF resource URI. By default the rectangle mapping passes areas through
 * unchanged and stores the first input rectangle in inputRect for subclasses to use.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Mathematics;

namespace YukkuriMovieMaker.Player.Video
{
    public abstract class D2D1CustomShaderEffectImplBase<T> : CustomEffectBase, ID2D1DrawTransform where T : D2D1CustomShaderEffectImplBase<T>
    {
        /// <summary>
        /// Static fields are separate for each closed generic type, so each derived effect gets its
        /// own fresh shader GUID for the life of the process.
        /// </summary>
        protected static readonly Guid GUID_PixelShader = Guid.NewGuid();
        protected const int MaxInputPixel = 4096;
        private readonly int inputCount;
        protected ID2D1DrawInfo? drawInformation;
        protected RawRect inputRect;
        readonly Uri? shaderUri;
        byte[]? shaderBytes;

        protected abstract void UpdateConstants();

        public D2D1CustomShaderEffectImplBase(Uri shaderUri) : this()
        {
            this.shaderUri = shaderUri;
        }
        public D2D1CustomShaderEffectImplBase(byte[] shaderBytes) : this()
        {
            this.shaderBytes = shaderBytes;
        }

        D2D1CustomShaderEffectImplBase()
        {
            var attribute = GetType()?.GetCustomAttribute<CustomEffectAttribute>();
            // The input count is the number of inputs declared in the concrete type's
            // CustomEffectAttribute, or one when that attribute is absent.
            inputCount = attribute?.Inputs.Length ?? 1;
        }

        public override void Initialize(ID2D1EffectContext effectContext, ID2D1TransformGraph transformGraph)
        {
            // ピクセルシェーダのコードファイルを指定
            var bytes = GetShaderBytes();
            effectContext.LoadPixelShader(GUID_PixelShader, bytes, bytes.Length);

            transformGraph.SetSingleTransformNode(this);

            if (SharpGen.Runtime.Configuration.EnableObjectTracking)
            {
                SharpGen.Runtime.Diagnostics.ObjectTracker.UnTrack(drawInformation);
            }
        }

        protected byte[] GetShaderBytes()
        {
            if (shaderBytes != null)
            {
                var result = shaderBytes;
                // The array is returned once and the field cleared, so the instance no longer
                // holds the bytecode after it has been loaded.
                shaderBytes = null;
                return result;
            }
            var stream = Application.GetResourceStream(shaderUri).Stream;
            using var bin = new BinaryReader(stream);
            var ba = new byte[stream.Length];
            bin.Read(ba, 0, (int)stream.Length);
            return ba;
        }

        public override void PrepareForRender(ChangeType changeType)
        {
            UpdateConstants();
        }

        public override void SetGraph(ID2D1TransformGraph transformGraph) => throw new NotImplementedException();

        public virtual void SetDrawInfo(ID2D1DrawInfo drawInfo)
        {
            drawInformation = drawInfo;
            drawInformation.SetPixelShader(GUID_PixelShader);

            // Each input gets the same description: linear min/mag/mip filtering and a single
            // level of detail.
            for (int i = 0; i < inputCount; i++)
            {
                drawInformation.SetInputDescription(i, new InputDescription
                {
                    Filter = Filter.MinMagMipLinear,
                    LevelOfDetailCount = 1,
                });
            }
        }

        public virtual RawRect MapInvalidRect(int inputIndex, RawRect invalidInputRect)
        {
            return invalidInputRect;
        }

        public virtual void MapInputRectsToOutputRect(RawRect[] inputRects, RawRect[] inputOpaqueSubRects, out RawRect outputRect, out RawRect outputOpaqueSubRect)
        {
            // Throws when no input rectangles are supplied. Otherwise the output covers exactly
            // the first input, and no part of it is declared opaque.
            ArgumentOutOfRangeException.ThrowIfLessThan(inputRects.Length, 1);
            inputRect = inputRects[0];
            outputRect = inputRect;
            outputOpaqueSubRect = default;
        }

        public virtual void MapOutputRectToInputRects(RawRect outputRect, RawRect[] inputRects)
        {
            ArgumentOutOfRangeException.ThrowIfLessThan(inputRects.Length, 1);
            // Every input is asked for the same area as the requested output.
            for (int i = 0; i < inputRects.Length; i++)
            {
                inputRects[i] = outputRect;
            }
        }

        public virtual int GetInputCount()
        {
            return inputCount;
        }

        protected static RawRect ClampInputRect(RawRect inputRect)
        {
            var result = inputRect;
            // Half of any width beyond 4096 is cut from each side, rounded up. For example, a
            // width of 5001 gives ceil((5001 - 4096) / 2) = ceil(452.5) = 453, which leaves 4095
            // pixels centred on the original. Sizes up to 4096 are unchanged.
            var extraX = (int)Math.Ceiling(Math.Max(0, ((result.Right - result.Left) - MaxInputPixel) / 2f));
            var extraY = (int)Math.Ceiling(Math.Max(0, ((result.Bottom - result.Top) - MaxInputPixel) / 2f));
            if (extraX > 0 || extraY > 0)
            {
                result = new RawRect(
                    result.Left + extraX,
                    result.Top + extraY,
                    result.Right - extraX,
                    result.Bottom - extraY);
            }

            return result;
        }
    }
}
