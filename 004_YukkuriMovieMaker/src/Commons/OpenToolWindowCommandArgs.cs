/*
 * Carries the view-model type of a tool window to open, plus an optional view-model instance.
 */
namespace YukkuriMovieMaker.Commons
{
    public class OpenToolWindowCommandArgs
    {
        public Type ViewModelType { get; }
        public object? ViewModel { get; set; }
        public OpenToolWindowCommandArgs(Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

    }
}
