/*
 * Separator entry for the AquesTalk menu, passing null for both base arguments.
 */
namespace YukkuriMovieMaker.ItemEditor.PropertyEditors.AquesTalkVoicePronounceEditor
{
    // メニューの区切り線用のViewModel
    class AquesTalkSeparatorMenuItemViewModel : AquesTalkMenuItemViewModel
    {
        public AquesTalkSeparatorMenuItemViewModel() : base(null, null) { }
    }
}
