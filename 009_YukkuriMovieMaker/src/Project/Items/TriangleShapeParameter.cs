/*
 * A triangle shape that passes ShapeType.Triangle to the common base and builds its geometry with
 * TriangleGeometryFactory. Round, the exo output and the shared data all come from the base.
 */
using System;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Items.ShapeGeometry;
using Vortice.Direct2D1;
using System.Drawing;
using Size = System.Drawing.Size;

namespace YukkuriMovieMaker.Project.Items
{
    public class TriangleShapeParameter : CommonShapeParameterBase
    {
        public TriangleShapeParameter(SharedDataStore sharedData) : base(ShapeType.Triangle, sharedData)
        {
        }

        /// <summary>
        /// Used for JSON deserialization. It chains to the main constructor with a null
        /// SharedDataStore.
        /// </summary>
        [Obsolete("JsonSerializer用")]
        public TriangleShapeParameter() : this(null)
        {
        }

        public override ID2D1Geometry CreateGeometry(IGraphicsDevicesAndContext devices, int frame, int length, int fps, Size screenSize)
        {
            return TriangleGeometryFactory.Create(devices.D2D, this, frame, length, fps);
        }
    }
}
