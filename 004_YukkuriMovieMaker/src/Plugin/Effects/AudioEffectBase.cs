/*
 * Gives audio effects an enabled flag, a remark and Label change notices. The constructor hooks
 * every animatable that GetAnimatables returns. Both Set overloads move the hook from the replaced
 * value to the new one whenever an IUndoRedoable value is swapped. GetResources lists the content
 * ids parsed from Remark and, for a plug-in type, the plug-in itself as an audio effect resource.
 * File listing and file replacement do nothing unless a subclass overrides them.
 */
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Plugin.Effects
{
    /// <summary>
    /// Base for audio effects (the twin of VideoEffectBase). Every animatable child and every IUndoRedoable property value
    /// forwards its undo/redo commands as a Label change, so anything bound to Label refreshes when
    /// a nested value is edited.
    /// </summary>
    public abstract class AudioEffectBase : Animatable, IAudioEffect
    {
        private bool isEnabled = true;
        private string remark = string.Empty;

        [JsonIgnore]
        public abstract string Label { get; }
        public bool IsEnabled
        {
            get => isEnabled;
            set => Set(ref isEnabled, value);
        }
        public string Remark
        {
            get => remark;
            set => Set(ref remark, value);
        }

        /// <summary>
        /// Derived field initializers have already run at this point, but the derived constructor
        /// body has not, so only what GetAnimatables returns now gets hooked here; values assigned
        /// later are hooked only when they go through Set.
        /// </summary>
        public AudioEffectBase()
        {
            foreach (var animatable in GetAnimatables())
            {
                animatable.UndoRedoCommandCreated += Animation_UndoRedoCommandCreated;
            }
        }

        private void Animation_UndoRedoCommandCreated(object? sender, UndoRedoEventArgs e)
        {
            OnPropertyChanged(nameof(Label));
        }

        protected override bool Set<T>(ref T storage, T value, [CallerMemberName] string name = "", params string[] etcChangedPropertyNames)
        {
            // Captured before base.Set overwrites storage, so the handler can still be removed
            // from the value being replaced.
            var old = storage;
            var result = base.Set(ref storage, value, name, etcChangedPropertyNames);

            // Subscriptions move only when base.Set returns true.
            if (result)
            {
                SubscribeUndoredoCommandCreatedEvent(old, value);
            }

            return result;
        }
        protected override bool Set<T>(Expression<Func<T>> propertySelector, T value, [CallerMemberName] string name = "", params string[] etcChangedPropertyNames)
        {
            // Compiling and invoking the selector reads the current value before base.Set replaces
            // it; the expression is compiled again on every call.
            var old = propertySelector.Compile().Invoke();
            var result = base.Set(propertySelector, value, name, etcChangedPropertyNames);
            if (result)
            {
                SubscribeUndoredoCommandCreatedEvent(old, value);
            }

            return result;
        }

        /// <summary>
        /// Unhooks before hooking, so if the old and new values are the same object the handler
        /// ends up attached once; values that are not IUndoRedoable, null included, are skipped.
        /// </summary>
        private void SubscribeUndoredoCommandCreatedEvent<T>(T oldValue, T value)
        {
            if (oldValue is IUndoRedoable undoRedoable)
            {
                undoRedoable.UndoRedoCommandCreated -= Animation_UndoRedoCommandCreated;
            }

            if (value is IUndoRedoable undoRedoable2)
            {
                undoRedoable2.UndoRedoCommandCreated += Animation_UndoRedoCommandCreated;
            }
        }

        public abstract IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription);
        public abstract IAudioEffectProcessor CreateAudioEffect(TimeSpan duration);
        public virtual IEnumerable<TimelineResource> GetResources()
        {
            // Each content id parsed from Remark becomes an Other resource whose name is the id
            // itself.
            if (ContentId.TryParses(Remark, out var contentIds))
            {
                foreach (var item in contentIds)
                {
                    yield return TimelineResource.CreateFromContentId(item);
                }
            }
            // Only types outside the SDK's assembly pass; the plug-in resource is re-made as
            // AudioEffect, keeping its name and content id.
            if (TimelineResource.TryCreateFromPlugin(GetType(), out var pluginResource))
            {
                yield return new TimelineResource(TimelineResourceType.AudioEffect, pluginResource.Name, pluginResource.ContentId);
            }
        }
        /// <summary>
        /// Empty by default; an effect that reads files overrides this together with ReplaceFile.
        /// </summary>
        public virtual IEnumerable<string> GetFiles()
        {
            yield break;
        }
        public virtual void ReplaceFile(string from, string to)
        {
        }
    }
}
