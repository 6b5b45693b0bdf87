/*
 * Keeps a process-wide map from each registered Scenes object to its current timelines. Any
 * timeline property change is republished as TimelinePropertyChanged, carrying the timeline ID and
 * the property name. SetScenes and RemoveScenes subscribe and unsubscribe, and a change to a
 * Scenes object's Timelines property rebuilds its list and subscriptions. Lookups by scene or
 * timeline ID search all registered Scenes under a lock on the dictionary.
 */
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Project
{
    internal class GlobalSceneInfo
    {
        /// <summary>
        /// A single shared instance serves lookups across all registered scenes.
        /// </summary>
        public static GlobalSceneInfo Default { get; } = new GlobalSceneInfo();

        private readonly Dictionary<Scenes, List<Timeline>> dic = [];

        public event EventHandler<TimelinePropertyChangedArgs>? TimelinePropertyChanged;

        public void SetScenes(Scenes scenes)
        {
            lock (dic)
            {
                dic[scenes] = [];
                scenes.PropertyChanged += Scenes_PropertyChanged;
                foreach (var timeline in scenes.Timelines)
                {
                    timeline.PropertyChanged += Timeline_PropertyChanged;
                    dic[scenes].Add(timeline);
                }
            }
        }

        public void RemoveScenes(Scenes scenes)
        {
            lock (dic)
            {
                dic.Remove(scenes);
                scenes.PropertyChanged -= Scenes_PropertyChanged;
                foreach (var timeline in scenes.Timelines)
                {
                    timeline.PropertyChanged -= Timeline_PropertyChanged;
                }
            }
        }

        public ISceneInfo? GetScenes(Guid sceneId)
        {
            lock (dic)
            {
                // Searches AllScenes of every registered Scenes object and returns the first match
                // for the ID, or null if there is none.
                return dic.Select(x => x.Key).SelectMany(x => x.AllScenes).FirstOrDefault(x => x.ID == sceneId);
            }
        }

        public T? GetValue<T>(Guid id, Func<Timeline, T> func)
        {
            // Reads the dictionary under the lock, like the other members.
            Timeline? timeline;
            lock (dic)
            {
                timeline = dic.SelectMany(x => x.Value).Where(x => x.ID == id).FirstOrDefault();
            }
            if (timeline == null)
            {
                return default;
            }
            // func runs after the lock is released, so other threads are not held up while it
            // runs.
            return func(timeline);
        }

        public Scenes[] GetAllScenes()
        {
            lock (dic)
            {
                return dic.Select(x => x.Key).ToArray();
            }
        }

        private void Scenes_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Scenes.Timelines))
            {
                lock (dic)
                {
                    var scenes = (Scenes)sender!;
                    // Handlers on the old timelines come off before the rebuild. A timeline
                    // dropped from the scenes then stops raising TimelinePropertyChanged, and one
                    // that is kept is not subscribed twice.
                    foreach (var timeline in dic[scenes])
                    {
                        timeline.PropertyChanged -= Timeline_PropertyChanged;
                    }
                    dic[scenes].Clear();
                    foreach (var timeline in scenes.Timelines)
                    {
                        timeline.PropertyChanged += Timeline_PropertyChanged;
                        dic[scenes].Add(timeline);
                    }
                }
            }
        }

        private void Timeline_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var timeline = (Timeline)sender!;
            // Forwards on whatever thread raised the change, without taking the lock.
            TimelinePropertyChanged?.Invoke(this, new TimelinePropertyChangedArgs(timeline.ID, e.PropertyName!));
        }
    }
}
