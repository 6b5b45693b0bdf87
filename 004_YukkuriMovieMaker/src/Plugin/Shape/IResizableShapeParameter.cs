/*
 * A shape parameter that Resize can scale separately along x and y.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Plugin.Shape;

public interface IResizableShapeParameter : IShapeParameter
{
    void Resize(double xScale, double yScale);
}
