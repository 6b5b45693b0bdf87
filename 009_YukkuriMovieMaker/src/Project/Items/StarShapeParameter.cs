/*
 * Star shape that adds two editor settings to CommonShapeParameterBase, both marked YMM4Only: an
 * animatable inflation ratio and a choice of which corners are rounded. The geometry comes from
 * StarGeometryFactory. The class extends the animatable list, the shared-data round trip and the
 * parameter hash so that both settings are included. The star values are kept in the store as a
 * separate StarShapeParameterData entry next to the base entry.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Player.Video.Items.ShapeGeometry;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Shape;

namespace YukkuriMovieMaker.Project.Items
{
    public class StarShapeParameter : CommonShapeParameterBase
    {
        [Display(Name = nameof(Texts.StarShapeParameterInflationRatioName), Description = nameof(Texts.StarShapeParameterInflationRatioDesc), ResourceType = typeof(Texts), Order = 31)]
        [AnimationSlider("F1", "%", 0, 100)]
        [YMM4Only]
        public Animation InflationRatio { get; } = new Animation(50.0, 0, 100.0, 0);

        /// <summary>
        /// Starts as OuterOnly until an edit or a loaded snapshot replaces it.
        /// </summary>
        private StarCornerRoundTarget cornerRoundTarget = StarCornerRoundTarget.OuterOnly;
        [Display(Name = nameof(Texts.StarShapeParameterCornerRoundTargetName), Description = nameof(Texts.StarShapeParameterCornerRoundTargetDesc), ResourceType = typeof(Texts), Order = 32)]
        [EnumComboBox]
        [YMM4Only]
        public StarCornerRoundTarget CornerRoundTarget
        {
            get => cornerRoundTarget;
            set => Set(ref cornerRoundTarget, value);
        }

        public StarShapeParameter(SharedDataStore sharedData) : base(ShapeType.Star, sharedData)
        {
        }

        [Obsolete("JsonSerializer用")]
        public StarShapeParameter() : this(null!)
        {
        }

        public override ID2D1Geometry CreateGeometry(IGraphicsDevicesAndContext devices, int frame, int length, int fps, System.Drawing.Size screenSize)
        {
            return StarGeometryFactory.Create(devices.D2D, this, frame, length, fps);
        }

        /// <summary>
        /// InflationRatio is appended after the base animatables; CornerRoundTarget is an enum and
        /// is not animatable.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => base.GetAnimatables().Concat([InflationRatio]);

        protected override void SaveSharedData(SharedDataStore storage)
        {
            // The base settings are saved first, and the star values are then stored as their own
            // entry.
            base.SaveSharedData(storage);
            storage.Save(new StarShapeParameterData(this));
        }

        /// <summary>
        /// The inflation ratio and the corner target are restored from the stored star data.
        /// With no star data in the store, the base values still load and the star values are kept.
        /// </summary>
        protected override void LoadSharedData(SharedDataStore sharedData)
        {
            base.LoadSharedData(sharedData);
            var data = sharedData.Load<StarShapeParameterData>();
            if (data == null) return;
            data.CopyTo(this);
        }

        /// <summary>
        /// Builds on the base hash and adds the inflation value at this frame and the corner
        /// target. Two frames that match on every base value but differ in inflation therefore hash
        /// differently. HashCode is a struct, so the updated local copy is what gets returned.
        /// </summary>
        public override HashCode ToParameterHashCode(int frame, int totalFrame, int fps)
        {
            var hash = base.ToParameterHashCode(frame, totalFrame, fps);
            hash.Add(InflationRatio.GetValue(frame, totalFrame, fps));
            hash.Add(CornerRoundTarget);
            return hash;
        }

        /// <summary>
        /// Private snapshot of the two star-only settings, used only by the shared-data save and
        /// load above.
        /// </summary>
        private class StarShapeParameterData
        {
            public StarCornerRoundTarget CornerRoundTarget { get; }
            public Animation InflationRatio { get; } = new Animation(50.0, 0, 100.0, 0);

            /// <summary>
            /// Leaves CornerRoundTarget at its enum default and InflationRatio at 50.0, because
            /// only the copying constructor assigns them.
            /// </summary>
            public StarShapeParameterData()
            {
            }

            public StarShapeParameterData(StarShapeParameter from)
            {
                InflationRatio.CopyFrom(from.InflationRatio);
                CornerRoundTarget = from.CornerRoundTarget;
            }

            /// <summary>
            /// Writes through the CornerRoundTarget setter, so the restored value goes through Set
            /// like an edit.
            /// </summary>
            public void CopyTo(StarShapeParameter to)
            {
                to.InflationRatio.CopyFrom(InflationRatio);
                to.CornerRoundTarget = CornerRoundTarget;
            }
        }
    }
}
