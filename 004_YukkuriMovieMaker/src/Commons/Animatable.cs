/*
 * Base class for undoable objects whose animatable children share one key-frame set, animation
 * length and FPS. Property setters pass the current key frames and parameters to any newly
 * assigned IAnimatable value, or to the IAnimatable items of an assigned collection, and clear
 * them on the value being replaced. SetKeyFrames and SetAnimationParameters store values and push
 * them down to every non-null child. BeginEdit snapshots the children so EndEditAsync can tell
 * which were added during the edit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Commons
{
    public abstract class Animatable : UndoRedoable, IAnimatable
    {
        private KeyFrames keyFrames = null;
        private int animationLength = 0;
        protected int videoFPS;
        protected abstract IEnumerable<IAnimatable> GetAnimatables();
        private readonly List<IAnimatable> editingAnimatables = new List<IAnimatable>();

        public Animatable()
        {
            // Child undo/redo tracking is subscribed from whatever GetAnimatables returns at
            // construction time.
            SubscribeChildUndoRedoable(GetAnimatables());
        }

        protected override bool Set<T>(ref T storage, T value, [CallerMemberName] string name = "", params string[] etcChangedPropertyNames)
        {
            // The old value is read before base.Set overwrites storage, so the replaced child can
            // be detached afterwards.
            var oldValue = storage;
            var ret = base.Set(ref storage, value, name, etcChangedPropertyNames);
            if (ret)
            {
                SetKeyFrameChild(oldValue, value);
            }
            return ret;
        }

        protected override bool Set<T>(System.Linq.Expressions.Expression<Func<T>> propertySelector, T value, [CallerMemberName] string name = "", params string[] etcChangedPropertyNames)
        {
            // The selector is compiled and invoked to read the current value before the
            // assignment.
            var oldValue = propertySelector.Compile()();
            var ret = base.Set(propertySelector, value, name, etcChangedPropertyNames);
            if (ret)
            {
                SetKeyFrameChild(oldValue, value);
            }
            return ret;
        }

        /// <summary>
        /// Detaching runs before attaching, so an item present in both old and new values ends up
        /// holding the current key frames. A collection that is itself IAnimatable is handled as
        /// one object, not item by item.
        /// </summary>
        private void SetKeyFrameChild<T>(T oldValue, T newValue)
        {
            if (oldValue is IAnimatable oldIAnimatable)
            {
                oldIAnimatable.SetKeyFrames(null);
            }
            if(newValue is IAnimatable newIAnimatable)
            {
                newIAnimatable.SetKeyFrames(keyFrames);
                newIAnimatable.SetAnimationParameters(animationLength, videoFPS);
            }
            if(oldValue is IEnumerable old && old is not IAnimatable)
            {
                foreach(var item in old.OfType<IAnimatable>())
                {
                    item.SetKeyFrames(null);
                }
            }
            if(newValue is IEnumerable newEnumerable && newEnumerable is not IAnimatable)
            {
                foreach (var item in newEnumerable.OfType<IAnimatable>())
                {
                    item.SetKeyFrames(keyFrames);
                    item.SetAnimationParameters(animationLength, videoFPS);
                }
            }
        }

        public void SetAnimationParameters(int animationLength, int videoFPS)
        {
            this.animationLength = animationLength;
            this.videoFPS = videoFPS;
            foreach (var animatable in GetAnimatables())
            {
                // Null children are skipped.
                animatable?.SetAnimationParameters(animationLength, videoFPS);
            }
        }
        public void SetKeyFrames(KeyFrames keyFrames)
        {
            this.keyFrames = keyFrames;
            foreach (var animatable in GetAnimatables())
            {
                animatable?.SetKeyFrames(keyFrames);
            }
        }

        public virtual void BeginEdit()
        {
            editingAnimatables.Clear();
            // The list is copied, so later changes to GetAnimatables do not alter the snapshot.
            editingAnimatables.AddRange(GetAnimatables());
            foreach (var animatable in editingAnimatables)
            {
                animatable?.BeginEdit();
            }
        }

        public virtual async ValueTask EndEditAsync()
        {
            // Children absent from the snapshot were added mid-edit, so each gets BeginEdit before
            // EndEditAsync to keep calls paired.
            var recentAnimatables = GetAnimatables().Except(editingAnimatables).Where(x => x is not null);
            foreach(var animatable in recentAnimatables)
            {
                animatable!.BeginEdit();
                await animatable!.EndEditAsync();
            }

            // Snapshot children, including any removed during the edit, are ended one at a time,
            // after the new ones.
            foreach (var animatable in editingAnimatables.Where(x => x is not null))
            {
                await animatable!.EndEditAsync();
            }
        }

    }
}
