/*
 * Lists four SAPI5 voice types; AnyCPUCom is 0, the default.
 */
namespace YukkuriMovieMaker.Voice
{
    enum SAPI5Type
    {
        AnyCPUCom,
        Win32Com,
        Win32Net,
        OneCoreCom,
    }
}
