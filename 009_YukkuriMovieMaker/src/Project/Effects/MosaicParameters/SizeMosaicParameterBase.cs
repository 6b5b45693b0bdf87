/*
 * Holds a single animated size for the mosaic shapes and syncs it with a `SharedDataStore` by way
 * of the `SizeMosaicParameterData` snapshot. `Save` stores a copy of the current size, and `Load`
 * copies a stored size back when one exists. The default exo output is a plain mosaic section.
 */
using System.ComponentModel.DataAnnotations;
using System.Reactive;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.MosaicParameters
{
    internal abstract class SizeMosaicParameterBase : MosaicParameterBase
    {
        [Display(Name = nameof(Texts.SizeMosaicParameterBaseSizeName), Description = nameof(Texts.SizeMosaicParameterBaseSizeDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 1, 500)]
        public Animation Size { get; } = new Animation(10, 0, 2000);

        protected SizeMosaicParameterBase(SharedDataStore? store = null) : base(store)
        {
        }

        /// <summary>
        /// Only `Size` is returned, so `GetParameterHash` depends on the size value alone.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Size];

        protected override void LoadSharedData(SharedDataStore sharedData)
        {
            SizeMosaicParameterData? data = sharedData.Load<SizeMosaicParameterData>();
            // With nothing stored, the current size is left as it is.
            if (data is null) return;
            Size.CopyFrom(data.Size);
        }

        protected override void SaveSharedData(SharedDataStore storage)
        {
            // Saves a snapshot copy of the size, not the live `Animation` instance.
            storage.Save(new SizeMosaicParameterData(this));
        }

        /// <summary>
        /// The size is written with zero decimals and the tile flag is always 0; for example,
        /// `isEnabled` true gives `_disable=0`.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription, bool isEnabled)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            yield return "_name=モザイク\r\n" +
                $"_disable={(isEnabled ? 0 : 1)}\r\n" +
                $"サイズ={Size.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                $"タイル風=0\r\n";
        }
    }

    /// <summary>
    /// A plain holder for the size that is put into and read from the shared store.
    /// </summary>
    internal class SizeMosaicParameterData
    {
        public Animation Size { get; } = new Animation(10, 0, 2000);
        public SizeMosaicParameterData(SizeMosaicParameterBase item)
        {
            Size.CopyFrom(item.Size);
        }
    }
}
