/*
 * Base for shapes that are drawn as Direct2D geometry. Each subclass builds geometry for a frame,
 * and this class supplies a hash of the instance and its animated values at that frame, together
 * with a generic shape source that wraps the parameter.
 */
using Vortice.Direct2D1;
using Vortice.DXGI;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Items.ShapeGeometry;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Resources;
using System.ComponentModel.DataAnnotations;
using System.Numerics;

namespace YukkuriMovieMaker.Project.Items
{
    public abstract class GeometryShapeParameterBase : ShapeParameterBase
    {
        public abstract ID2D1Geometry CreateGeometry(IGraphicsDevicesAndContext devices, int frame, int length, int fps, System.Drawing.Size screenSize);

        protected GeometryShapeParameterBase(SharedDataStore? sharedData = null) : base(sharedData)
        {
        }

        public virtual HashCode ToParameterHashCode(int frame, int totalFrame, int fps)
        {
            // Starts with the object's own hash code, so the result depends on the instance and on
            // its values.
            var code = new HashCode();
            code.Add(this);
            // Only Animation items are hashed, in the order GetAnimatables yields them. Other
            // state, such as a bool, has to be added by an override.
            foreach (var item in GetAnimatables().OfType<Animation>())
            {
                code.Add(item.GetValue(frame, totalFrame, fps));
            }
            return code;
        }

        public override IShapeSource CreateShapeSource(IGraphicsDevicesAndContext devices)
        {
            // Subclasses can replace this generic source, as the fan shape does with
            // FanShapeSource.
            return new GeometryShapeParameterSource(devices, this);
        }
    }
}
