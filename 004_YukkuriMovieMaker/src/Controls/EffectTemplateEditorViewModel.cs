/*
 * Holds the state of a dialog that names an effect template and can give it a category text.
 * Typing the name of an existing template copies that template's category into Category, unless
 * the user has already edited Category directly. Moving off a match clears a copied category
 * again. Running SubmitCommand copies Name and Category into Result and ResultCategoryText for the
 * caller to read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using static YukkuriMovieMaker.Resources.Localization.Texts;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    partial class EffectTemplateEditorViewModel : Bindable
    {
        public string PlaceHolder { get; }

        public string CategoryPlaceHolder { get; }

        string name = "";
        public string Name
        {
            get => name;
            set
            {
                // Set returns false when the value is unchanged, so nothing below runs and an
                // inherited category stays as it is.
                if (!Set(ref name, value, nameof(Name), nameof(SubmitCommand), nameof(SubmitCommandIsEnabled)))
                {
                    return;
                }

                SubmitCommand?.RaiseCanExecuteChanged();
                // Example: with a template "Fade" whose category is "Basic", typing "Fade" sets
                // Category to "Basic". Typing "Fade2" then clears it back to empty, unless the
                // user typed a category in between.
                if (templateCategoryTexts.TryGetValue(value ?? string.Empty, out string? inheritedCategory))
                {
                    if (!isCategoryEditedByUser)
                    {
                        SetInheritedCategory(inheritedCategory);
                        isCategoryInherited = true;
                    }
                }
                else if (isCategoryInherited)
                {
                    SetInheritedCategory(string.Empty);
                    isCategoryInherited = false;
                }
            }
        }
        string category = "";
        public string Category
        {
            get => category;
            set
            {
                if (Set(ref category, value, nameof(Category)))
                {
                    isCategoryInherited = false;
                    isCategoryEditedByUser = true;
                }
            }
        }
        /// <summary>
        /// Writes the field through Set rather than the Category setter, so a category copied from
        /// a template is not recorded as a user edit.
        /// </summary>
        void SetInheritedCategory(string value)
        {
            Set(ref category, value, nameof(Category));
        }

        public IEnumerable<string> TemplateNames { get; }
        public IEnumerable<string> CategoryCandidates { get; }

        public string Result { get; private set; } = "";
        public string ResultCategoryText { get; private set; } = "";

        public ActionCommand SubmitCommand { get; }

        public bool SubmitCommandIsEnabled => SubmitCommand.CanExecute(null);

        public bool IsCategoryEditable { get; }

        /// <summary>
        /// A null template name is stored under the empty string, and a later duplicate name
        /// overwrites the earlier entry.
        /// </summary>
        readonly Dictionary<string, string> templateCategoryTexts = [];
        bool isCategoryInherited = false;
        bool isCategoryEditedByUser = false;

        public EffectTemplateEditorViewModel(string placeHolder, IEnumerable<string> templateNames)
            : this(placeHolder, string.Empty, templateNames.Select(x => (x, string.Empty)), Array.Empty<string>())
        {
            // The chained constructor's body has already set this to true, so it is overridden
            // here.
            IsCategoryEditable = false;
        }

        public EffectTemplateEditorViewModel(
            string placeHolder,
            string categoryPlaceHolder,
            IEnumerable<(string Name, string CategoryText)> templates,
            IEnumerable<string> categoryCandidates)
        {
            PlaceHolder = placeHolder;
            CategoryPlaceHolder = categoryPlaceHolder;
            IsCategoryEditable = true;
            var templateList = templates.ToList();
            TemplateNames = [.. templateList.Select(x => x.Name)];
            CategoryCandidates = [.. categoryCandidates];

            foreach (var (name, categoryText) in templateList)
            {
                templateCategoryTexts[name ?? string.Empty] = categoryText ?? string.Empty;
            }

            // The regex strips everything up to the last slash. "folder/" leaves "" and stays
            // disabled, while "folder/abc" leaves "abc" and is enabled.
            SubmitCommand = new(_ => Name != null && !string.IsNullOrWhiteSpace(PathDirectoryParts().Replace(Name, "")), x =>
            {
                Result = Name;
                ResultCategoryText = Category;
            });
        }

        [GeneratedRegex(".*/")]
        private static partial Regex PathDirectoryParts();
    }
}
