/*
 * Handler signature for hooked mouse events; the sender may be null.
 */
using YukkuriMovieMaker.Windows.Native;

namespace YukkuriMovieMaker.Windows
{
    public delegate void MouseHookedEventHandler(object? sender, MouseHookedEventArgs e);
}
