using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Base of the video effect processors: builds the effect chain once, passes the input on to it
    /// and hands out its output; when CreateEffect returns null the input itself is the output.
    /// </summary>
    public abstract class VideoEffectProcessorBase : IVideoEffectProcessor
    {
        protected readonly DisposeCollector disposer = new();
        readonly ID2D1Image? output;
        ID2D1Image? input;
        bool isDisposed;

        /// <summary>
        /// True when the effect could not be built (or has no image chain): the input is drawn as it is.
        /// </summary>
        public bool IsPassThroughEffect { get; }

        public ID2D1Image Output => (IsPassThroughEffect ? input : output) ?? throw new InvalidOperationException("SetInput must be called before Output is read.");

        protected VideoEffectProcessorBase(IGraphicsDevicesAndContext devices)
        {
            output = CreateEffect(devices);
            IsPassThroughEffect = output is null;
        }

        protected abstract ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices);
        protected abstract void setInput(ID2D1Image? input);
        protected abstract void ClearEffectChain();
        public abstract DrawDescription Update(EffectDescription effectDescription);

        public void SetInput(ID2D1Image? input)
        {
            this.input = input;
            if (!IsPassThroughEffect)
                setInput(input);
        }

        /// <summary>
        /// Releases the input; the chain itself is cleared on Dispose (ClearEffectChain may call this).
        /// </summary>
        public void ClearInput() => SetInput(null);

        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed) return;
            if (disposing)
            {
                if (!IsPassThroughEffect)
                    ClearEffectChain();
                disposer.Dispose();
            }
            isDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
