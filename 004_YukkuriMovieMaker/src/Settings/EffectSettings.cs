/*
 * Stores effect templates, favorites, recent effects, per-type default effects and first-seen
 * times of effect ids, for video and audio alike. Defaults are keyed by "FullTypeName,
 * AssemblyName"; SaveAsDefault stores a JSON clone, and the Create methods hand out a fresh clone
 * of it or a new instance when no usable default exists, so a stored default never reaches a live
 * effect. Initialize rewrites keys saved under older type names or with assembly version parts
 * into that same key form.
 */
using System.Collections.ObjectModel;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Json;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    public class EffectSettings : SettingsBase<EffectSettings>
    {
        public override SettingsCategory Category => SettingsCategory.None;

        public override string Name => Texts.EffectSettingsName;

        public override bool HasSettingView => false;

        public override object SettingView => throw new NotImplementedException();

        public ObservableCollection<EffectTemplate<IVideoEffect>> EffectTemplate { get; }
            = new ObservableCollection<EffectTemplate<IVideoEffect>>();
        public ObservableCollection<EffectTemplate<IAudioEffect>> AudioEffectTemplate { get; }
            = new ObservableCollection<EffectTemplate<IAudioEffect>>();


        public List<string> FavoriteEffects { get; } = new List<string>();
        public Dictionary<string, IVideoEffect> DefaultVideoEffects { get; } = new Dictionary<string, IVideoEffect>();
        public Dictionary<string, IAudioEffect> DefaultAudioEffects { get; } = new Dictionary<string, IAudioEffect>();

        public override void Initialize()
        {
            // ToList snapshots the entries because keys are removed and added inside the loop. A
            // key like "Ns.Fx, Asm, Version=…, Culture=…" becomes "Ns.Fx, Asm"; if that key
            // already exists, the renamed entry overwrites its value.
            foreach (var key in DefaultVideoEffects.ToList())
            {
                var typeName = key.Key;
                var resolvedTypeName = RenamedTypeResolver.ResolveTypeName(typeName);
                resolvedTypeName = RemoveAssemblyVersion(resolvedTypeName);
                if (resolvedTypeName != typeName)
                {
                    DefaultVideoEffects.Remove(typeName);
                    DefaultVideoEffects[resolvedTypeName] = key.Value;
                }
            }
            foreach (var key in DefaultAudioEffects.ToList())
            {
                var typeName = key.Key;
                var resolvedTypeName = RenamedTypeResolver.ResolveTypeName(typeName);
                resolvedTypeName = RemoveAssemblyVersion(resolvedTypeName);
                if (resolvedTypeName != typeName)
                {
                    DefaultAudioEffects.Remove(typeName);
                    DefaultAudioEffects[resolvedTypeName] = key.Value;
                }
            }
        }

        public List<string> RecentVideoEffects { get; } = new List<string>();

        public List<string> RecentAudioEffects { get; } = new List<string>();

        /// <summary>
        /// When each effect id was first seen; ids present at the first update (a fresh settings
        /// file) are stamped with the minimum date, so they never count as new.
        /// </summary>
        public Dictionary<string, DateTime> KnownVideoEffects { get; } = new Dictionary<string, DateTime>();

        public Dictionary<string, DateTime> KnownAudioEffects { get; } = new Dictionary<string, DateTime>();

        static readonly TimeSpan NewEffectPeriod = TimeSpan.FromDays(14);

        public void UpdateKnownVideoEffects(IEnumerable<string> ids) => UpdateKnown(KnownVideoEffects, ids);

        public void UpdateKnownAudioEffects(IEnumerable<string> ids) => UpdateKnown(KnownAudioEffects, ids);

        /// <summary>
        /// An effect is new for two weeks after an update first saw it.
        /// </summary>
        public bool IsNewVideoEffect(string id) => IsNew(KnownVideoEffects, id);

        public bool IsNewAudioEffect(string id) => IsNew(KnownAudioEffects, id);

        /// <summary>
        /// On the first update the dictionary is empty, so every id then passed is stamped with the
        /// minimum date; later updates stamp only ids not yet stored with the current time, and
        /// TryAdd keeps the first stamp of known ids. If the first call passes no ids, the
        /// dictionary stays empty and the next call is again treated as the first.
        /// </summary>
        static void UpdateKnown(Dictionary<string, DateTime> known, IEnumerable<string> ids)
        {
            var firstSeen = known.Count == 0 ? DateTime.MinValue : DateTime.Now;
            foreach (var id in ids)
                known.TryAdd(id, firstSeen);
        }

        /// <summary>
        /// Unknown ids are not new; an id stamped 3 days ago is new, one stamped 14 days ago is
        /// not, and minimum-date stamps never are.
        /// </summary>
        static bool IsNew(Dictionary<string, DateTime> known, string id) =>
            known.TryGetValue(id, out var firstSeen) && DateTime.Now - firstSeen < NewEffectPeriod;

        /// <summary>
        /// Moves the name to the front, dropping any earlier copy, and trims the list to the 50
        /// most recent; the audio version below does the same.
        /// </summary>
        public void AddRecentVideoEffect(string effectName)
        {
            RecentVideoEffects.Remove(effectName);
            RecentVideoEffects.Insert(0, effectName);
            while (RecentVideoEffects.Count > 50)
                RecentVideoEffects.RemoveAt(RecentVideoEffects.Count - 1);
        }

        public void AddRecentAudioEffect(string effectName)
        {
            RecentAudioEffects.Remove(effectName);
            RecentAudioEffects.Insert(0, effectName);
            while (RecentAudioEffects.Count > 50)
                RecentAudioEffects.RemoveAt(RecentAudioEffects.Count - 1);
        }

        /// <summary>
        /// The clone detaches the stored default from the live effect, so later edits to that
        /// effect don't change the default; a null clone leaves any earlier default in place.
        /// </summary>
        public void SaveAsDefault(IVideoEffect effect)
        {
            var typeName = GetTypeName(effect.GetType());

            var clone = Json.Json.GetClone(effect);
            if (clone != null)
                DefaultVideoEffects[typeName] = clone;
        }

        public void SaveAsDefault(IAudioEffect effect)
        {
            var typeName = GetTypeName(effect.GetType());

            var clone = Json.Json.GetClone(effect);
            if (clone != null)
                DefaultAudioEffects[typeName] = clone;
        }

        /// <summary>
        /// Cloning on every call gives each new effect its own instance rather than the stored
        /// default; without a default, or when cloning yields null, the type needs a public
        /// parameterless constructor, and a failed cast to IVideoEffect throws.
        /// </summary>
        public IVideoEffect CreateVideoEffect(Type type)
        {
            var typeName = GetTypeName(type);

            if (DefaultVideoEffects.TryGetValue(typeName, out var effect))
            {
                var clone = Json.Json.GetClone(effect);
                if (clone != null)
                    return clone;
            }
            return Activator.CreateInstance(type) as IVideoEffect ?? throw new NullReferenceException($"Failed to create an instance of {type}");
        }


        public IAudioEffect CreateAudioEffect(Type type)
        {
            var typeName = GetTypeName(type);

            if (DefaultAudioEffects.TryGetValue(typeName, out var effect))
            {
                var clone = Json.Json.GetClone(effect);
                if (clone != null)
                    return clone;
            }
            return Activator.CreateInstance(type) as IAudioEffect ?? throw new NullReferenceException($"Failed to create an instance of {type}");
        }

        /// <summary>
        /// Yields the same "FullName, AssemblyName" form that RemoveAssemblyVersion leaves, so keys
        /// written here match keys normalized at load.
        /// </summary>
        private static string GetTypeName(Type type)
        {
            return type.FullName + ", " + type.Assembly.GetName().Name;
        }

        private static string RemoveAssemblyVersion(string assemblyQualifiedName)
        {
            // Keeps only the first two comma-separated parts, trimmed and rejoined with ", "; a
            // name with no comma comes back trimmed.
            return assemblyQualifiedName.Split(',').Take(2).Select(x => x.Trim()).DefaultIfEmpty().Aggregate((a, b) => a + ", " + b) ?? assemblyQualifiedName;
        }
    }
}
