/*
 * An object edited in a session opened by BeginEdit and closed asynchronously by EndEditAsync.
 */
using System.Threading.Tasks;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.ItemEditor;

public interface IEditable
{
    void BeginEdit();
    ValueTask EndEditAsync();
}
