/*
 * Adds an animated stroke thickness and a brush to geometry shapes, and forwards file and resource
 * queries to that brush. Its values are saved to and loaded from the shared data store as a
 * StrokeShapeParameterBaseData snapshot. Derived classes extend that snapshot with their own data.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Items
{
    using Brush = YukkuriMovieMaker.Plugin.Brush.Brush;
    public abstract class StrokeShapeParameterBase : GeometryShapeParameterBase, IFileItem, IResourceItem
    {
        [Display(Name = "StrokeShapeParameterBaseStrokeThicknessName", Description = "StrokeShapeParameterBaseStrokeThicknessDesc", Order = 30, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 50)]
        public virtual Animation StrokeThickness { get; } = new Animation(4000, 0, 100000);

        [Display(AutoGenerateField = true, ResourceType = typeof(Texts), GroupName = "StrokeShapeParameterBaseBrushGroupName")]
        public virtual Brush Brush { get; } = new Brush();

        protected StrokeShapeParameterBase(SharedDataStore? sharedData = null) : base(sharedData)
        {
        }

        protected override void SaveSharedData(SharedDataStore storage) => storage.Save(new StrokeShapeParameterBaseData(this));

        protected override void LoadSharedData(SharedDataStore sharedData)
        {
            var data = sharedData.Load<StrokeShapeParameterBaseData>();
            if (data is null)
                return;
            StrokeThickness.CopyFrom(data.StrokeThickness);
            Brush.CopyFrom(data.Brush);
        }
        public override HashCode ToParameterHashCode(int frame, int totalFrame, int fps)
        {
            return base.ToParameterHashCode(frame, totalFrame, fps);
        }

        /// <summary>
        /// Derived classes append their own animatables to this pair.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables()
            => new IAnimatable[] { StrokeThickness, Brush };

        /// <summary>
        /// The shape's files come only from its brush, so listing and renaming them pass straight
        /// through to it.
        /// </summary>
        public IEnumerable<string> GetFiles() => Brush.GetFiles();
        public void ReplaceFile(string from, string to) => Brush.ReplaceFile(from, to);

        public IEnumerable<TimelineResource> GetResources() => Brush.GetResources();

        /// <summary>
        /// Write-only property for older project files that stored a plain stroke color. The color
        /// is applied only when the brush currently uses a solid color parameter; otherwise it is
        /// dropped.
        /// </summary>
        [Obsolete("古いJson用")]
        public Color Stroke
        {
            set
            {
                if (Brush.Parameter is SolidColorBrushParameter s)
                    s.Color = value;
            }
        }
    }

    /// <summary>
    /// Snapshot of thickness and brush for the shared data store. Stroke is never copied from the
    /// source and stays white.
    /// </summary>
    public class StrokeShapeParameterBaseData
    {
        public Animation StrokeThickness { get; } = new Animation(4000, 0, 100000);
        public Color Stroke { get; } = Colors.White;
        public Brush Brush { get; } = new Brush();

        public StrokeShapeParameterBaseData()
        {
        }

        public StrokeShapeParameterBaseData(StrokeShapeParameterBase from)
        {
            StrokeThickness.CopyFrom(from.StrokeThickness);
            Brush.CopyFrom(from.Brush);
        }
    }
}
