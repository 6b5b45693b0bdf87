/*
 * Holds a named list of effects that can be applied again later. Effects are JSON-cloned both when
 * the template is built and when CreateEffects hands them out, so the template never shares
 * instances with the timeline; an effect whose clone is null is dropped by OfType. File and
 * resource queries forward to the effects that implement IFileItem or are TimelineResource.
 */
using System.Collections.ObjectModel;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Json;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Settings
{
    public class EffectTemplate<T> : ValidatableBindable, IFileItem, IResourceItem where T : class
    {
        string name;
        public string Name { get => name; set => Set(ref name, value); }

        public ObservableCollection<T> Effects { get; } = new ObservableCollection<T>();

        string[] categories = [];
        /// <summary>
        /// The categories (as category keys) the user gave the template; empty lists it under the
        /// template group only.
        /// </summary>
        public string[] Categories { get => categories; set => Set(ref categories, value); }

        public EffectTemplate()
        {

        }

        public EffectTemplate(string name, IEnumerable<T> effects)
        {
            Name = name;
            foreach (var effect in effects.Select(effect => Json.Json.GetClone(effect)).OfType<T>())
                Effects.Add(effect);
        }

        public IEnumerable<T> CreateEffects()
        {
            // ToList makes the clones once, so enumerating the result twice returns the same
            // instances.
            return Effects.Select(effect => Json.Json.GetClone(effect)).OfType<T>().ToList();
        }

        public IEnumerable<string> GetFiles()
        {
            return Effects.OfType<IFileItem>().SelectMany(x => x.GetFiles());
        }

        public void ReplaceFile(string from, string to)
        {
            foreach (var item in Effects.OfType<IFileItem>())
            {
                item.ReplaceFile(from, to);
            }
        }

        public IEnumerable<TimelineResource> GetResources()
        {
            return Effects.OfType<TimelineResource>().ToList();
        }
    }
}
