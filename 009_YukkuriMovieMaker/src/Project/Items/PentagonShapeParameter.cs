/*
 * Pentagon shape that adds no settings of its own: it passes ShapeType.Pentagon to
 * CommonShapeParameterBase and inherits all its parameters and behavior. For each frame, the
 * geometry is built by PentagonGeometryFactory from the Direct2D device, this parameter and the
 * frame, length and fps values.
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
    public class PentagonShapeParameter : CommonShapeParameterBase
    {
        public PentagonShapeParameter(SharedDataStore sharedData) : base(ShapeType.Pentagon, sharedData)
        {
        }

        /// <summary>
        /// Parameterless entry point for JsonSerializer; it passes null! as the shared data store.
        /// </summary>
        [Obsolete("JsonSerializer用")]
        public PentagonShapeParameter() : this(null!)
        {
        }

        public override ID2D1Geometry CreateGeometry(IGraphicsDevicesAndContext devices, int frame, int length, int fps, System.Drawing.Size screenSize)
        {
            return PentagonGeometryFactory.Create(devices.D2D, this, frame, length, fps);
        }
    }
}
