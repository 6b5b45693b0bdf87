/*
 * Stores the file path for one face and defines the editor attribute used for face pickers.
 * FaceParameter reports its file to the host and reports the file's containing folder as a
 * resource. FileSelectorForTachieFaceAttribute builds a file selector whose folder is bound to the
 * character's Directory and whose value is bound to the edited property. CharacterParameter must
 * be set on the attribute before SetBindings, or the folder binding has no source.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Windows;
using System.Windows.Data;

namespace YukkuriMovieMaker.Plugin.Tachie.SimpleTachie
{
    class FaceParameter : Animatable, ITachieFaceParameter, IEditable
    {
        [Display(Name = nameof(Texts.FaceParameterFaceName), Description = nameof(Texts.FaceParameterFaceDesc), Order = 1, ResourceType = typeof(Texts))]
        [FileSelectorForTachieFace]
        public string Face
        {
            get => face;
            set => Set(ref face, value);
        }
        private string face;

        public IEnumerable<string> GetFiles()
        {
            yield return Face;
        }

        public void ReplaceFile(string from, string to)
        {
            if (Face == from) Face = to;
        }

        public IEnumerable<TimelineResource> GetResources()
        {
            // The resource is the face file's parent folder, not the file itself. For example,
            // C:\chara\smile.png gives C:\chara.
            if (TimelineResource.TryParseFromPath(Path.GetDirectoryName(Face), TimelineResourceType.Directory, out var resource))
            {
                yield return resource;
            }
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => Array.Empty<IAnimatable>();
    }

    class FileSelectorForTachieFaceAttribute : PropertyEditorAttribute, IPropertyEditorForTachieParameterAttribute
    {
        public FileSelectorForTachieFaceAttribute()
        {
        }
        /// <summary>
        /// Set from outside the class. Only a CharacterParameter instance gives the directory
        /// binding a source.
        /// </summary>
        private object? characterParameter;
        public object? CharacterParameter { get => characterParameter; set => Set(ref characterParameter, value); }
        public override FrameworkElement Create()
        {
            return new Controls.FileSelector();
        }
        public override void SetBindings(FrameworkElement control, object item, object propertyOwner, PropertyInfo propertyInfo)
        {
            var c = (Controls.FileSelector)control;
            var cp = CharacterParameter as CharacterParameter;
            c.FileType = Settings.FileType.Video | Settings.FileType.Image;
            c.ShowThumbnail = true;
            // The selector's folder is fixed to the character's folder, so faces can only be
            // picked from inside it.
            c.IsDirectoryPathLocked = true;
            c.SetBinding(Controls.FileSelector.DirectoryPathProperty, new Binding(nameof(SimpleTachie.CharacterParameter.Directory)) { Source = cp });
            c.SetBinding(Controls.FileSelector.ValueProperty, new Binding(propertyInfo.Name) { Source = propertyOwner });
        }
        public override void ClearBindings(FrameworkElement control)
        {
            // Removes both bindings that SetBindings created, so the control no longer follows the
            // old owner.
            BindingOperations.ClearBinding(control, Controls.FileSelector.ValueProperty);
            BindingOperations.ClearBinding(control, Controls.FileSelector.DirectoryPathProperty);
        }
    }
}
