using System.Collections.Generic;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Plugin.Shape
{
    /// <summary>
    /// Base of the shape parameters: shared data across shape types, the exo export and the drawing source.
    /// </summary>
    public abstract class ShapeParameterBase : SharedParameterBase, IShapeParameter
    {
        protected ShapeParameterBase(SharedDataStore? sharedData = null) : base(sharedData)
        {
        }

        public abstract IEnumerable<string> CreateShapeItemExoFilter(int keyFrameIndex, ExoOutputDescription desc);

        public abstract IEnumerable<string> CreateMaskExoFilter(int keyFrameIndex, ExoOutputDescription desc, ShapeMaskExoOutputDescription shapeMaskParameters);

        public abstract IShapeSource CreateShapeSource(IGraphicsDevicesAndContext devices);
    }
}
