/*
 * Lists the resources used by the current scenes and lets the user export them as a CSV file or as
 * a text list of content IDs. SetTimelineToolInfo stores the timeline context and rebuilds a
 * TimelineResourceList, whose item changes call UpdateVM. UpdateVM syncs Resources incrementally:
 * it keeps existing item view models, removes those whose resource is gone and inserts new ones at
 * their place in Name order.
 */
using Microsoft.Win32;
using System.Collections.Immutable;
using System.IO;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.ViewModels
{
    internal class ResourceListViewModel : Bindable, IDisposable, ITimelineToolViewModel
    {
        public ImmutableList<ResourceListItemViewModel> Resources
        {
            get => resources;
            set => Set(ref resources, value);
        }

        public ICommand SaveResourceListCommand { get; }
        public ICommand SaveContentIdListCommand { get; }

        private ImmutableList<ResourceListItemViewModel> resources = ImmutableList.Create<ResourceListItemViewModel>();
        public SaveFileDialogViewModel SaveFileDialogViewModel { get; } = new SaveFileDialogViewModel();

        Timeline? timeline;
        Scenes? scenes;
        UndoRedoManager? undoRedoManager;
        TimelineResourceList? list;
        public ResourceListViewModel()
        {
            // Both commands are always enabled; an empty or blank path from the dialog means it
            // was cancelled, and nothing is written.
            SaveResourceListCommand = new ActionCommand(_ => true, _ =>
            {
                string path = SaveFileDialogViewModel.Show("CSV|*.csv;");
                if (string.IsNullOrWhiteSpace(path)) return;

                list.SaveResourceList(path);
            });
            
            SaveContentIdListCommand = new ActionCommand(_ => true, _ =>
            {
                string path = SaveFileDialogViewModel.Show("txt|*.txt;");
                if (string.IsNullOrWhiteSpace(path)) return;

                list.SaveContentIdList(path);
            });
        }

        public void SetTimelineToolInfo(TimelineToolInfo info)
        {
            timeline = info.Timeline;
            scenes = info.Scenes;
            undoRedoManager = info.UndoRedoManager;
            UpdateList();
        }

        /// <summary>
        /// The old list is unsubscribed and disposed before it is replaced, so its events no longer
        /// reach UpdateVM; when any of the three context values is null, no list is made and
        /// Resources is emptied.
        /// </summary>
        private void UpdateList()
        {
            //イベント解除・リソースリスト破棄
            if (list is not null)
            {
                list.Items.CollectionChanged -= Items_CollectionChanged;
                list.Dispose();
                list = null;
            }

            //リソースリスト作成
            if (undoRedoManager is not null && timeline is not null && scenes is not null)
            {
                list = new TimelineResourceList(scenes, undoRedoManager);
                list.Items.CollectionChanged += Items_CollectionChanged;
            }

            //VM更新
            UpdateVM();
        }

        private void Items_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateVM();
        }

        /// <summary>
        /// VM更新
        /// </summary>
        private void UpdateVM()
        {
            if(list is null)
            {
                Resources = ImmutableList.Create<ResourceListItemViewModel>();
                return;
            }

            // Starts from the current Resources rather than a fresh list, so view models of
            // unchanged resources are kept as the same objects.
            ImmutableList<ResourceListItemViewModel>.Builder builder = Resources.ToBuilder();
            //Resourceに入っているのにリストにないものを削除
            foreach(ResourceListItemViewModel item in builder.Where(x => !list.Items.Contains(x.Resource))
                .Where(x => x != null)
                .ToArray())
            {
                builder.Remove(item);
            }

            //listに一つずつ見て、Resourceに入っていなかったら入れる
            foreach(TimelineResourceListItem resource in list.Items
                .Where(x => !builder.Any(y => x == y.Resource))
                .Where(x => x != null)
                .ToArray())
            {
                ResourceListItemViewModel item = new ResourceListItemViewModel(resource);
                // Finds where the new item falls in Name order. With builder names [A, C] and a
                // new B, the sorted sequence is [A, B, C], so B goes in at index 1. OrderBy is
                // stable and the new item comes last, so it lands after existing items with an
                // equal name.
                int index = builder.Concat([item])
                        .OrderBy(x => x.Name)
                        .ToList()
                        .IndexOf(item);
                builder.Insert(index, item);
            }

            Resources = builder.ToImmutableList();
        }

        /// <summary>
        /// The disposedValue flag makes repeated calls do nothing; only the explicit path
        /// (disposing true) detaches the event handler and disposes the list.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (list is not null)
                    {
                        list.Items.CollectionChanged -= Items_CollectionChanged;
                        list.Dispose();
                        list = null;
                    }
                }
                disposedValue = true;
            }
        }

        bool disposedValue;
        // 'Dispose' の実装
        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
