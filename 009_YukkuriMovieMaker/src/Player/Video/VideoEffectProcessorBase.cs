/*
 * Gives effect processors a shared lifecycle. The first SetInput calls CreateEffect once. A
 * non-null result is that processor's output, and a null result makes Output return the input
 * itself. Subclasses apply each frame's values in Update and route the image to their effects in
 * setInput. Dispose clears the input and the effect chain before releasing everything the disposer
 * collected.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video
{
    /// <summary>
    /// The base of the video effect processors: the effect graph is made once by CreateEffect when
    /// the first input arrives; a processor whose CreateEffect gives null passes its input through.
    /// </summary>
    public abstract class VideoEffectProcessorBase : IVideoEffectProcessor
    {
        protected readonly IGraphicsDevicesAndContext devices;
        protected readonly DisposeCollector disposer = new();
        /// <summary>
        /// Protected, so subclasses can read the current image in Update, for example to get its
        /// bounds.
        /// </summary>
        protected ID2D1Image? input;
        ID2D1Image? effectOutput;
        bool isCreated;

        protected bool IsPassThroughEffect { get; private set; }

        /// <summary>
        /// Before the first SetInput, both the input and the effect output are null, so reading
        /// Output throws.
        /// </summary>
        public ID2D1Image Output => (IsPassThroughEffect ? input : effectOutput) ?? throw new InvalidOperationException("SetInput has not been called.");

        protected VideoEffectProcessorBase(IGraphicsDevicesAndContext devices)
        {
            this.devices = devices;
        }

        void EnsureEffect()
        {
            if (isCreated)
                return;
            // The flag is set before CreateEffect, so a processor that returns null is never asked
            // to build its graph again.
            isCreated = true;
            effectOutput = CreateEffect(devices);
            // A null result switches the processor to pass-through, so Output returns the input
            // unchanged.
            if (effectOutput is null)
                IsPassThroughEffect = true;
            else
                disposer.Collect(effectOutput);
        }

        public abstract DrawDescription Update(EffectDescription effectDescription);

        protected abstract ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices);

        protected abstract void setInput(ID2D1Image? input);

        protected abstract void ClearEffectChain();

        public void SetInput(ID2D1Image? input)
        {
            // The graph is built first, so setInput finds the subclass's effects already created.
            EnsureEffect();
            this.input = input;
            setInput(input);
        }

        public void ClearInput()
        {
            input = null;
            // Before creation there is no graph to unhook, so only the cached reference is
            // cleared.
            if (isCreated)
                setInput(null);
        }

        #region IDisposable
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // Dispose can be called more than once; this flag makes the work run only the first
            // time.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The inputs and links are cleared before the disposer releases the effects
                    // they point to.
                    ClearInput();
                    ClearEffectChain();
                    disposer.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
