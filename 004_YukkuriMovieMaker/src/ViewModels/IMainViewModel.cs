/*
 * Read-only view of the main view model, exposing only Index.
 */
namespace YukkuriMovieMaker.ViewModels
{
    public interface IMainViewModel
    {
        /// <summary>
        /// プロジェクト内の最新のアイテムの順番(開始時間順)
        /// </summary>
        int Index { get; }
    }
}
