/*
 * Holds the template sequence given at construction and a settable SelectedTemplates sequence,
 * both untyped, for binding.
 */
using System.Collections;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.ViewModels
{
    class SelectEffectTemplateViewModel : Bindable
    {
        public SelectEffectTemplateViewModel(IEnumerable templates)
        {
            Templates = templates;
        }

        public IEnumerable Templates { get; }
        public IEnumerable SelectedTemplates { get; set; }
    }
}
