/*
 * A circle shape that passes ShapeType.Circle to the common base and builds its geometry with
 * CircleGeometryFactory. The exo and mask output come from the base.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Items.ShapeGeometry;
using Vortice.Direct2D1;
using System.Drawing;
using Size = System.Drawing.Size;

namespace YukkuriMovieMaker.Project.Items
{
    public class CircleShapeParameter : CommonShapeParameterBase
    {
        public CircleShapeParameter(SharedDataStore sharedData) : base(ShapeType.Circle, sharedData)
        {
        }

        /// <summary>
        /// Overrides Round only to attach JsonIgnore and hide it from the generated editor; the
        /// value is still the base Animation.
        /// </summary>
        [Display(AutoGenerateFilter = false)]
        [JsonIgnore]
        public override Animation Round => base.Round;

        [Obsolete("JsonSerializer用")]
        public CircleShapeParameter() : this(null)
        {
        }

        public override ID2D1Geometry CreateGeometry(IGraphicsDevicesAndContext devices, int frame, int length, int fps, Size screenSize)
        {
            return CircleGeometryFactory.Create(devices.D2D, this, frame, length, fps);
        }
    }
}
