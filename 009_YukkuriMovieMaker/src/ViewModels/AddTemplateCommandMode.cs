/*
 * Lists the four ways an add-template command can be carried out.
 */
namespace YukkuriMovieMaker.ViewModels
{
    public enum AddTemplateCommandMode
    {
        Directory,
        Add,
        Register,
        OpenEditor,
    }
}
