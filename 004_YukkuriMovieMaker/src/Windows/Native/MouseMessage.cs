/*
 * Mouse message codes that match the Win32 mouse message constants, for example Move = 0x0200.
 */
namespace YukkuriMovieMaker.Windows.Native
{
    public enum MouseMessage
    {
        Move = 0x0200,
        LDown = 0x0201,
        LUp = 0x0202,
        RDown = 0x0204,
        RUp = 0x0205,
        MDown = 0x0207,
        MUp = 0x0208,
        Wheel = 0x020A,
        XDown = 0x020B,
        XUp = 0x020C,
    }
}
